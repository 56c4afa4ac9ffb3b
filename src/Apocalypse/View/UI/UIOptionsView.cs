/*
 * Drives the in-battle options panel. On the first frame it loads four toggles, three from stored
 * player settings (falling back to game-setting defaults) and one from the sound manager. Each
 * toggle is wired so a change is saved, applied and reported, and the three buttons are hooked to
 * showing, hiding and leaving the battle. The same per-frame callback then samples the rendered
 * frame count about once a second and reports it as an FPS counter. _isShown is the single record
 * of panel state shared by show, hide and toggle, so repeated clicks never report twice.
 */
namespace Apocalypse.View.UI
{
	using System;
	using Assets.Scripts.Services.Input;
	using Bootstrap;
	using NetClient.Models.Settings;
	using Reports;
	using Services;
	using Settings;
	using UniRx;
	using UnityEngine;
	using UnityEngine.UI;
	using Utils;
	using View.Profiler;
	using Zenject;

	public class UIOptionsView : ProfiledMonoBehaviour, IOptionsView
	{
		[SerializeField] private GameObject _debugWindow;
		[SerializeField] private Toggle _playMusicToggle;
		[SerializeField] private Toggle _uiLeftSideUnitAvatarsToggle;
		[SerializeField] private Toggle _applySkillInSingleClick;
		[SerializeField] private Toggle _autoCameraToggle;
		[SerializeField] private Button _optionsButton;
		[SerializeField] private Button _exitToMenuButton;
		[SerializeField] private Button _closeButton;
		[SerializeField] private Animator _animator;
		[SerializeField] private string _showAnimation;
		[SerializeField] private string _hideAnimation;

		private MainUIControls _mainUIControls;
		private SoundManager _soundManager;

		private IPlayerSettings _settings;
		private ISceneLoader _sceneLoader;

		/// <summary>
		/// _lastFpsCheckTime and _lastFrameCount mark the start of the current FPS sample window;
		/// both are reset each time a sample is reported.
		/// </summary>
		private float _lastFpsCheckTime;
		private int _lastFrameCount;

		private IBusinessEventReporter _businessEventReporter;
		private bool _isInitialized;
		private ExperimentalAutoSkillTargeting _autoSkillTargeting;
		private CameraAutopilotSelector _cameraSelector;
		private GameSettings _gameSettings;
		private bool _isShown;

		/// <summary>
		/// Dependencies are only stored here; all use of them is deferred to Initialize on the
		/// first OnUpdate.
		/// </summary>
		[Inject]
		public void Construct(
			IPlayerSettings settings,
			MainUIControls mainUIControls,
			ISceneLoader sceneLoader,
			CameraAutopilotSelector cameraSelector,
			SoundManager soundManager,
			IBusinessEventReporter businessEventReporter,
			ExperimentalAutoSkillTargeting autoSkillTargeting,
			GameSettings gameSettings)
		{
			_gameSettings = gameSettings;
			_cameraSelector = cameraSelector;
			_businessEventReporter = businessEventReporter;
			_sceneLoader = sceneLoader;
			_settings = settings;
			_mainUIControls = mainUIControls;
			_soundManager = soundManager;
			_autoSkillTargeting = autoSkillTargeting;
		}

		protected void Awake()
		{
			// Assigns OnUpdate to the inherited Update member, so all per-frame work, including
			// the one-time Initialize, runs through OnUpdate.
			Update = OnUpdate;
		}

		private void OnUpdate()
		{
			// Initialization is lazy: it runs on the first frame, and the FPS window starts from
			// that moment rather than from scene load.
			if (!_isInitialized)
			{
				Initialize();
				_lastFpsCheckTime = Time.realtimeSinceStartup;
				_lastFrameCount = Time.renderedFrameCount;
				_isInitialized = true;
			}

			float timeDelta = Time.realtimeSinceStartup - _lastFpsCheckTime;
			// Reports only once more than a second of real time has passed; e.g. 120 frames over
			// 1.5 s gives (int)(120 / 1.5) = 80. Real time is used so the rate is not affected by
			// the time scale.
			if (timeDelta > 1.0f)
			{
				int frameCount = Time.renderedFrameCount;
				int fps = (int)((frameCount - _lastFrameCount) / timeDelta);
				_lastFrameCount = frameCount;
				_lastFpsCheckTime = Time.realtimeSinceStartup;
				TechnicalMetrics.ReportCounter(TechnicalCounter.Fps, fps);
			}
		}

		private void Initialize()
		{
			// Each toggle gets its isOn before any of its subscriptions exist, so loading the
			// stored value does not itself count as a change.
			InitApplySkillInSingleClickToggle();
			InitUiLeftSideUnitAvatarsToggle();
			InitPlayMusicToggle(_soundManager);
			InitializeCameraSettings();

			// The panel starts hidden, matching _isShown starting as false.
			_debugWindow.SetActive(false);

			if (_animator != null)
			{
				_animator = GetComponent<Animator>();
			}

			// AddTo ties these subscriptions to this component, so they end when it is destroyed.
			_exitToMenuButton.OnClickAsObservable().ProfiledSubscribe(_ => { ReloadScene(); }, "UIOptionsView.ExitToMenuButton.OnClick").AddTo(this);
			_optionsButton.OnClickAsObservable().ProfiledSubscribe(_ => { ShowHideDebugWindow(); }, "UIOptionsView.OptionsButton.OnClick").AddTo(this);
			_closeButton.OnClickAsObservable().ProfiledSubscribe(_ => { HideDebugWindow(); }, "UIOptionsView.CloseButton.OnClick").AddTo(this);
		}

		private void InitializeCameraSettings()
		{
			_autoCameraToggle.isOn = _settings.GetOrDefault(PlayerSettingKey.IsAutoCamera, _gameSettings.IsAutoCamera);
			// OnValueChangedAsObservable emits the current value on subscribe; Skip(1) drops it,
			// so the camera is switched and the setting written only on a real user change.
			_autoCameraToggle.OnValueChangedAsObservable().Skip(1).ProfiledSubscribe(value =>
			{
				_cameraSelector.SelectCamera(value);
				_settings.Set(PlayerSettingKey.IsAutoCamera, value);
			}, "UIOptionsView.CameraToggle.OnChange").AddTo(this);
		}

		private void InitApplySkillInSingleClickToggle()
		{
			_applySkillInSingleClick.isOn = _settings.GetOrDefault(PlayerSettingKey.IsSingleClickSkills, _gameSettings.UseSingleClickToApplySkillByDefault);

			// Not skipped: the initial emission writes the loaded value back to settings and
			// notifies auto targeting once at start-up, so a default taken from GameSettings
			// becomes stored.
			_applySkillInSingleClick.OnValueChangedAsObservable().ProfiledSubscribe(isEnable =>
			{
				_settings.Set(PlayerSettingKey.IsSingleClickSkills, isEnable);
				_autoSkillTargeting.NotifyPlayerSettingsUpdated();
			}, "UIDebugView.InitApplySkillInSingleClickToggle").AddTo(this);

			// A second subscription with Skip(1) reports only user-made switches, not the initial
			// state.
			_applySkillInSingleClick.OnValueChangedAsObservable().Skip(1).ProfiledSubscribe(isEnable =>
			{
				ReportOptionSwtitch(isEnable, "Single-click skills");
			}, "UIDebugView.InitApplySkillInSingleClickToggle").AddTo(this);
		}

		private void ReportOptionSwtitch(bool isEnable, string option)
		{
			// Builds messages such as "ON Single-click skills" or "OFF Music".
			string stateText = isEnable ? "ON " : "OFF ";
			_businessEventReporter.ReportEvent(stateText + option);
		}

		private void InitUiLeftSideUnitAvatarsToggle()
		{
			_uiLeftSideUnitAvatarsToggle.isOn = _settings.GetOrDefault(PlayerSettingKey.IsPlaceUIUnitAvatarsOnLeft, _gameSettings.PlaceAvatarsOnLeft);

			// The unskipped initial emission also places the unit panel left or right according to
			// the loaded value.
			_uiLeftSideUnitAvatarsToggle.OnValueChangedAsObservable().ProfiledSubscribe(isEnable =>
			{
				_settings.Set(PlayerSettingKey.IsPlaceUIUnitAvatarsOnLeft, isEnable);
				_mainUIControls.PlaceUnitPanelOnLeft(isEnable);
			}, "UIDebugView.InitUiLeftSideUnitAvatarsToggle").AddTo(this);

			_uiLeftSideUnitAvatarsToggle.OnValueChangedAsObservable().Skip(1).ProfiledSubscribe(isEnable =>
			{
				ReportOptionSwtitch(isEnable, "Place unit avatars left");
			}, "UIDebugView.InitUiLeftSideUnitAvatarsToggle").AddTo(this);
		}

		private void InitPlayMusicToggle(SoundManager soundManager)
		{
			// The music toggle is optional; when assigned, it mirrors and writes the sound
			// manager's IsMusicOn property instead of player settings.
			if (_playMusicToggle != null)
			{
				_playMusicToggle.isOn = soundManager.IsMusicOn.Value;
				_playMusicToggle.OnValueChangedAsObservable().ProfiledSubscribe(isOn =>
				{
					soundManager.IsMusicOn.Value = isOn;
				}, "UIDebugView.InitPLayMusicToggle");
				_playMusicToggle.OnValueChangedAsObservable().Skip(1).ProfiledSubscribe(isOn =>
				{
					ReportOptionSwtitch(isOn, "Music");

				}, "UIDebugView.InitPLayMusicToggle");
			}
		}

		private void ShowDebugWindow()
		{
			// Makes the call a no-op when already shown, so "Click Options" is reported only on an
			// actual transition.
			if (_isShown)
			{
				return;
			}

			_businessEventReporter.ReportEvent("Click Options");

			_isShown = true;
			
			// Without an animator the window is activated directly; with one, the named show state
			// is played and visibility is left to that animation.
			if (_animator == null)
			{
				_debugWindow.SetActive(true);
			}
			else
			{
				_animator.Play(_showAnimation);	
			}
		}

		/// <summary>
		/// Mirror of ShowDebugWindow: ignores the call when already hidden and reports "Exit
		/// Options" only on a real transition.
		/// </summary>
		private void HideDebugWindow()
		{
			if (!_isShown)
			{
				return;
			}

			_businessEventReporter.ReportEvent("Exit Options");

			_isShown = false;
			
			if (_animator == null)
			{
				_debugWindow.SetActive(false);
			}
			else
			{
				_animator.Play(_hideAnimation);	
			}
		}

		/// <summary>
		/// Lets the options button both open and close the panel, while the close button only hides
		/// it.
		/// </summary>
		private void ShowHideDebugWindow()
		{
			if (_isShown)
			{
				HideDebugWindow();
			}
			else
			{
				ShowDebugWindow();
			}
		}

		/// <summary>
		/// Hack to reload scene
		/// </summary>
		public void ReloadScene()
		{
			_businessEventReporter.ReportMetaEventAndSquad("BattleInterrupt");
			_sceneLoader.Load(Scene.GameLobby);
		}

		/// <summary>
		/// Moves the options button to the top-left or top-right corner by setting both anchors and
		/// the pivot to that corner. The horizontal offset keeps its size, with its sign flipped to
		/// point inward, and the vertical offset is kept: an anchoredPosition of (-20, -10) becomes
		/// (20, -10) for left and stays (-20, -10) for right.
		/// </summary>
		public void PlaceLeft(bool isToPlaceOnLeft)
		{
			var optionsButtonRectRr = _optionsButton.GetComponent<RectTransform>();
			var originalAnchoredPosition = optionsButtonRectRr.anchoredPosition;

			if (isToPlaceOnLeft)
			{
				optionsButtonRectRr.anchorMin = new Vector2(0, 1);
				optionsButtonRectRr.anchorMax = new Vector2(0, 1);
				optionsButtonRectRr.pivot = new Vector2(0, 1);
				optionsButtonRectRr.anchoredPosition = new Vector2(Mathf.Abs(originalAnchoredPosition.x), originalAnchoredPosition.y);
			}
			else
			{
				optionsButtonRectRr.anchorMin = new Vector2(1, 1);
				optionsButtonRectRr.anchorMax = new Vector2(1, 1);
				optionsButtonRectRr.pivot = new Vector2(1, 1);
				optionsButtonRectRr.anchoredPosition = new Vector2(-Mathf.Abs(originalAnchoredPosition.x), originalAnchoredPosition.y);
			}
		}
	}
}
