/*
 * Authenticates the player and then downloads the game's remote configuration, binding each
 * received config into the container for later consumers. Construct starts either an immediate
 * Authorize coroutine or a delayed one that leaves time for a server chooser, and
 * NotifyServerSelected can cut that delay short. Authorize verifies the stored profile or
 * registers a new one, and only if that succeeds opens the server connection and sends one
 * multi-config request. The request's callbacks only store the result or raise a failure flag.
 * OnUpdate then resends after a failure once connected, or binds and announces the received
 * non-null configs once before setting IsComplete.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.NetClient;
using Apocalypse.NetClient.Api.Configuration;
using Apocalypse.NetClient.Models.Game;
using Apocalypse.NetClient.Network;
using Apocalypse.Reports;
using Apocalypse.Services;
using Apocalypse.Services.Network;
using Apocalypse.Setup.Settings;
using Apocalypse.Settings;
using Apocalypse.Signals;
using Apocalypse.Utils;
using Apocalypse.View.Entity;
using Apocalypse.View.Profiler;
using Apocalypse.WebApi;
using UnityEngine;
using Zenject;
using Formatter = Apocalypse.NetClient.Utils.Formatter;
using Logger = Apocalypse.Utils.Logger;

namespace Apocalypse.Bootstrap.Core
{
	public class RemoteConfigLoader : ProfiledMonoBehaviour
	{
		/// <summary>
		/// Real-time seconds to wait before authorization starts on its own while the server
		/// chooser is shown; WaitForSecondsRealtime ignores time scale. Editable in the inspector.
		/// </summary>
		[SerializeField]
		private float _secondsToShowServerChooser = 5.0f;
		
		/// <summary>
		/// Passed as the timeout of every multi-config request, including retries.
		/// </summary>
		private const int ConfigApiTimeout = 10000;

		private CommSettings _commSettings;
		private List<System.Type> _itemsToLoad;
		private Logger _logger;
		private ConfigLoadedSignal.Trigger _configLoadedTrigger;
		private IPlayerIdentifier _playerIdentifier;
		private AuthApi _authApi;
		private ServerConnector _serverConnector;
		private IBinder _binder;

		/// <summary>
		/// Filled by the request's success callback; its keys are type full names that OnUpdate
		/// matches against _itemsToLoad, and null means no response has arrived yet.
		/// </summary>
		private Dictionary<string, ATransportObject> _loadedConfigs;
		/// <summary>
		/// Volatile because the failure callback sets it while OnUpdate reads and clears it.
		/// </summary>
		private volatile bool _isConfigRequestFailed;
		/// <summary>
		/// Kept so NotifyServerSelected can stop the pending delayed start.
		/// </summary>
		private IEnumerator _waitAndAuthorizeCoroutine;
		private ShowGameBlockingMessageSignal.Trigger _showGameBlockingMessageTrigger;
		/// <summary>
		/// Set by CheckPlayerProfile; a non-null value stops Authorize before any config is
		/// requested.
		/// </summary>
		private WwwError _authError;
		/// <summary>
		/// Registration can return this even when it otherwise succeeds; it is shown to the player
		/// but does not stop config loading.
		/// </summary>
		private ClientNotSupportedError _tempBlockingError;
		private IBusinessEventReporter _businessEventReporter;

		/// <summary>
		/// Turns true only after OnUpdate has processed a received config set, so later frames skip
		/// the binding step.
		/// </summary>
		public bool IsComplete { get; private set; }
		
		/// <summary>
		/// Set at the start of Authorize and never cleared, so authorization runs at most once per
		/// instance.
		/// </summary>
		public bool IsStartedAuthorization { get; private set; }

		[Inject]
		private void Construct(
				IBinder binder,
				CommSettings commSettings,
				[InjectOptional] DebugSettings debugSettings,
				AuthApi authApi,
				IPlayerIdentifier playerIdentifier,
				ServerConnector serverConnector,
				PlayerSettings playerSettings,
				Logger logger,
				ConfigLoadedSignal.Trigger configLoadedTrigger,
				ShowGameBlockingMessageSignal.Trigger showGameBlockingMessageTrigger,
				IBusinessEventReporter businessEventReporter)
		{
			_binder = binder;
			_commSettings = commSettings;
			_serverConnector = serverConnector;
			_authApi = authApi;
			_playerIdentifier = playerIdentifier;
			_logger = logger;
			_configLoadedTrigger = configLoadedTrigger;
			_showGameBlockingMessageTrigger = showGameBlockingMessageTrigger;
			_businessEventReporter = businessEventReporter;
			
			// The chooser delay applies only when technical debug mode is on, debug settings are
			// absent or don't skip the chooser screen, and this is not a test chunk; every other
			// combination authorizes at once.
			var isTechnicalDebugMode = playerSettings.GetOrDefault(PlayerSettingKey.TechnicalDebugMode, false);
			if (isTechnicalDebugMode)
			{
				if (debugSettings == null || !debugSettings.GetIsToSkipChooseServerScreen())
				{
					if (!DebugData.IsTestChunk)
					{
						_waitAndAuthorizeCoroutine = WaitAndAuthorize();
					}
					else
					{
						_waitAndAuthorizeCoroutine = Authorize();
					}
				}
				else
				{
					_waitAndAuthorizeCoroutine = Authorize();
				}
			}
			else
			{
			    _waitAndAuthorizeCoroutine = Authorize();
			}
			
			// Assigns OnUpdate to the inherited Update member so the result polling below runs
			// through it.
			Update = OnUpdate;

			StartCoroutine(_waitAndAuthorizeCoroutine);
		}

		/// <summary>
		/// Called once a server is picked; drops the remaining wait and authorizes straight away,
		/// and does nothing if authorization has already begun.
		/// </summary>
		public void NotifyServerSelected()
		{
			if (IsStartedAuthorization)
			{
				return;
			}
			
			StopCoroutine(_waitAndAuthorizeCoroutine);
			StartCoroutine(Authorize());
		}

		private IEnumerator WaitAndAuthorize()
		{
			yield return new WaitForSecondsRealtime(_secondsToShowServerChooser);
			yield return Authorize();
		}

		private IEnumerator Authorize()
		{
			// The flag is set before the first yield, so a second Authorize started while
			// verification is still in flight returns here.
			if (IsStartedAuthorization)
			{
				yield break;
			}
			
			IsStartedAuthorization = true;
			_authError = null;
			// Fills _authError and _tempBlockingError; _authError is cleared first so only this
			// run's outcome counts.
			yield return CheckPlayerProfile();

			if (_authError != null)
			{
				_showGameBlockingMessageTrigger.Fire(new ShowGameBlockingMessageSignal.Data
				{
					Text = _authError.Msg,
					Url = _authError.Url
				});
				
				yield break;
			}

			// The temporary blocking message is shown after loading has started, so configs keep
			// loading while the player sees it.
			LoadConfigs();
			if (_tempBlockingError != null)
			{
				_showGameBlockingMessageTrigger.Fire(new ShowGameBlockingMessageSignal.Data
				{
					Text = _tempBlockingError.Msg,
					Url = _tempBlockingError.Url
				});
			}
		}

		/// <summary>
		/// A stored profile whose token verifies ends here; a missing profile or a failed
		/// verification both fall through to registering a fresh profile named "Player1", and a
		/// successful registration updates the identifier that LoadConfigs reads.
		/// </summary>
		private IEnumerator CheckPlayerProfile()
		{
			_playerIdentifier.Initialize();
			if (_playerIdentifier.Profile != null)
			{
				_businessEventReporter.ReportEvent("[Login] Verify player credentials started");
				var result = new AuthResult();
				yield return _authApi.Verify(_playerIdentifier.PlayerId, _playerIdentifier.Profile.AccessToken, result);
				if (string.IsNullOrEmpty(result.Error))
				{
					_businessEventReporter.ReportEvent("[Login] Verify player credentials completed");
					yield break;
				}
				_businessEventReporter.ReportEvent("[Login] Verify player credentials error");
			}

			_logger.Warning("Player profile missing, performing new registration...");
			_businessEventReporter.ReportEvent("[Login] Player registration started");
			var registerResult = new RegisterProfileResult();
			var playerProfile = new PlayerProfile
			{
				Name = "Player1"
			};

			yield return _authApi.Register(playerProfile, registerResult);

			// Recorded before the error check so a temporary block is kept even when registration
			// fails.
			_tempBlockingError = registerResult.TempProfileError;
			if (_tempBlockingError != null)
			{
				_businessEventReporter.ReportEvent("[Login] Block client error " + _tempBlockingError.Msg);
			}
			_authError = registerResult.Error;
			if (_authError != null)
			{
				_businessEventReporter.ReportEvent("[Login] Player registration error");
				yield break;
			}

			_logger.Info(string.Concat("New user profile: ", registerResult.Profile));
			_playerIdentifier.Update(registerResult.Profile);
		}

		private void LoadConfigs()
		{
			GameLog.Write(GameLog.Category.System, _commSettings.MqttServerAddress, "Server");
			_businessEventReporter.ReportEvent("[Login] Server configs download started");

			// Setup must come before Connect, and Connect before the request, which goes through
			// the connector's Client. Profile is non-null here because Authorize only calls this
			// after CheckPlayerProfile reported no error.
			_serverConnector.SetupConnection(
					_commSettings.MqttServerAddress,
					_playerIdentifier.PlayerId,
					_playerIdentifier.Profile.AccessToken,
					reconnectionDelay: 1.0f
					);

			// Subscribes to this player's event channel with at-least-once delivery.
			_serverConnector.Connect(
					new CommChannel(
							Channels.PlayerEventsChannel(_playerIdentifier.PlayerId),
							QosLevel.AtLeastOnce),
					new NetClient.Api.Client.ClientResetEvent());

			LoadRemoteConfiguration(_serverConnector.Client);
		}

		private void LoadRemoteConfiguration(NetClient.Network.ICommClient client)
		{
			// Nine settings types and fourteen registry types, 23 in all, so the log below reports
			// 23 items. Rebuilt on every retry, and OnUpdate maps response keys back through this
			// list.
			_itemsToLoad = new List<System.Type>
			{
				typeof(NetClient.Models.Settings.CameraSettings),
				typeof(NetClient.Models.Settings.EnemyRobotSpawnSettings),
				typeof(NetClient.Models.Settings.GameSettings),
				typeof(NetClient.Models.Settings.LevelGeneratorSettings),
				typeof(NetClient.Models.Settings.LevelGeometrySettings),
				typeof(NetClient.Models.Settings.NetworkSettings),
				typeof(NetClient.Models.Settings.PracticeModeSettings),
				typeof(NetClient.Models.Settings.TutorialSettings),
				typeof(NetClient.Models.Settings.ActiveBotSettings),


				typeof(NetClient.Models.Registry.ArmorConfigRegistry),
				typeof(NetClient.Models.Registry.EnemyWaveConfigRegistry),
				typeof(NetClient.Models.Registry.EntityUpgradeConfigRegistry),
				typeof(NetClient.Models.Registry.EventConfigRegistry),
				typeof(NetClient.Models.Registry.FocusPointConfigRegistry),
				typeof(NetClient.Models.Registry.HumanUnitConfigRegistry),
				typeof(NetClient.Models.Registry.InventoryConfigRegistry),
				typeof(NetClient.Models.Registry.ModificationConfigRegistry),
				typeof(NetClient.Models.Registry.PowerupConfigRegistry),
				typeof(NetClient.Models.Registry.RobotUnitConfigRegistry),
				typeof(NetClient.Models.Registry.SkillConfigRegistry),
				typeof(NetClient.Models.Registry.SkillEffectConfigRegistry),
				typeof(NetClient.Models.Registry.StructureConfigRegistry),
				typeof(NetClient.Models.Registry.WeaponConfigRegistry),
			};

			_logger.Info($"Attempting to load {_itemsToLoad.Count} items from remote configuration...");

			// The callbacks only record state; all binding and signalling happens later in
			// OnUpdate.
			ConfigurationApi.GetMultiConfig(
				client,
				_itemsToLoad,
				response =>
				{
					_loadedConfigs = response.Configs;
				},
				exception =>
				{
					_logger.Exception(exception);
					_isConfigRequestFailed = true;
				},
				ConfigApiTimeout
			);
		}

		private void OnUpdate()
		{
			// A failed config request is sent again from the main thread once the connector has
			// the link back, so an outage does not resend it every frame.
			if (_isConfigRequestFailed && _serverConnector.Client.IsConnected)
			{
				_isConfigRequestFailed = false;
				LoadRemoteConfiguration(_serverConnector.Client);
				return;
			}

			// IsComplete keeps a set of configs from being bound and announced twice.
			if (_loadedConfigs == null || IsComplete)
			{
				return;
			}

			_logger.Info($"Configuration data loaded: {Formatter.ToString(_loadedConfigs)}");
			_businessEventReporter.ReportEvent("[Login] Server configs download complete");
		
			foreach (var pair in _loadedConfigs)
			{
				var configType = pair.Key;
				var config = pair.Value;

				// A missing config is logged and neither bound nor announced, yet IsComplete is
				// still set after the loop.
				if (config == null)
				{
					_logger.Info($"Configuration data is missing for: {configType}");

					continue;
				}

				// Maps the key, a type's full name, back to the requested Type; Single throws if
				// no requested type has that name.
				var type = _itemsToLoad.Single(x => x.FullName.Equals(configType));

				// Binds the instance under its exact type so it can be resolved later; the signal
				// then tells listeners it has arrived.
				_binder
					.Bind(new[] { type })
					.FromInstance(config);

				_configLoadedTrigger.Fire(new ConfigLoadedSignal.Data
				{
					Config = config
				});
			}

			IsComplete = true;
		}
	}
}
