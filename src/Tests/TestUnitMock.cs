/*
 * Builds a single HumanUnit with its own signals, GameTime and PlayerUnitManager, wires them into
 * a UIUnitHud, the unit's skin and a TextPopupManager, then lets the user drive the unit by mouse
 * and an on-screen button bar. Start must run first, since it creates the unit and the signal
 * wrappers before the Init helpers inject them into the HUD's child indicators. Each frame, Update
 * walks the unit toward a clicked ground point, copies the transform into the model position and
 * recharges energy. Right clicks and the OnGUI buttons fire the same signals the HUD and popups
 * listen to: hits, dodges, reloads, warmup, buffs and state effects. Nested classes supply the
 * factories, popup pool and visibility checks those views need.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse;
using Apocalypse.Bootstrap.Global;
using Apocalypse.Data;
using Apocalypse.Data.Geometry;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.Model.Spatial;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Navigation;
using Apocalypse.Services;
using Apocalypse.Services.Entity;
using Apocalypse.Setup.Settings;
using Apocalypse.Signals;
using Apocalypse.Utils;
using Apocalypse.View.Effects;
using Apocalypse.View.Entity;
using Apocalypse.View.UI;
using Apocalypse.View.Utils;
using UniRx;
using UnityEngine;
using Zenject;
using Data = Apocalypse.Signals.WeaponWarmupChangedSignal.Data;
using Object = UnityEngine.Object;
using Unit = Apocalypse.Model.Entity.Unit;

namespace Tests
{
	public class TestUnitMock
		: MonoBehaviour
	{
		/// <summary>
		/// Also the amount the Heal button passes to DamageOrHeal.
		/// </summary>
		private const int MaxUnitHealth = 2250;
		/// <summary>
		/// Energy recharged per second in Update, also reused as the Amount of the speedup powerup.
		/// </summary>
		private const float UnitEnergyRecharge = 10f;
		/// <summary>
		/// Upper bound of a random hit: damage is Random.value times this, so it falls in [0, 200].
		/// </summary>
		private const float UnitDamageAmount = 200f;
		/// <summary>
		/// Also used as the 100-pixel width of most OnGUI buttons.
		/// </summary>
		private const float UnitEnergyUseAmount = 100f;

		[SerializeField] public string PlayerId;
		[SerializeField] public UIUnitHud UnitHud;
		[SerializeField] public Transform UnitTransform;
		[SerializeField] public float MoveSpeed = 0.75f;
		[SerializeField] public UITextPopup GenericPopupPrefab;
		[SerializeField] public UITextPopup DamagePopupPrefab;
		[SerializeField] public UITextPopup DamageCritPopupPrefab;
		/// <summary>
		/// Registered under the "HealTextPopup" resource id.
		/// </summary>
		[SerializeField] public UITextPopup HeatlPopupPrefab;
		[SerializeField] public UITextPopup DodgeSkinPrefab;
		[SerializeField] public UxFollowEffectView DamageEffectPrefab;

		[SerializeField] public LegacySettingsInstaller LegacySettings;

		private bool _blindnessActive;
		/// <summary>
		/// Source of every simulated hit; ShootAtUnit moves it to the clicked point so damage
		/// effects point away from it.
		/// </summary>
		private HumanUnit _dummyAttacker;
		private GameTime _gameTime;
		private SignalWrapper<IsGettingHitSignal, IsGettingHitSignal.Trigger, IsGettingHitSignal.SignalData> _isGettingHitSignal;
		private PlayerUnitManager _playerUnitManager;
		private SignalWrapper<PowerupActivatedSignal, PowerupActivatedSignal.Trigger, PowerupActivatedSignal.Data> _powerupActivatedSignal;
		private SignalWrapper<ReloadWeaponStartedSignal, ReloadWeaponStartedSignal.Trigger, ReloadWeaponStartedSignal.Data> _reloadWeaponSignal;
		private bool _shieldActive;
		private bool _slowdownActive;
		private SignalWrapper<EntityStateEffectAddedSignal, EntityStateEffectAddedSignal.Trigger, StateEffectStorage.Data> _stateEffectAdded;
		private SignalWrapper<EntityStateEffectRemovedSignal, EntityStateEffectRemovedSignal.Trigger, StateEffectStorage.Data> _stateEffectRemoved;
		private HumanUnit _unit;
		private SignalWrapper<UnitBuffUpdatedSignal, UnitBuffUpdatedSignal.Trigger, UnitBuffUpdatedSignal.Data> _unitBuffUpdatedSignal;
		private SignalWrapper<WeaponWarmupChangedSignal, WeaponWarmupChangedSignal.Trigger, Data> _weaponWarmupSignal;
		private SignalWrapper<IsDodgedSignal, IsDodgedSignal.Trigger, IsDodgedSignal.SignalData> _isDodgedSignal;
		private HumanUnitSkin2 _humanUnitSkin;
		private UIUnitHud.DisplayType _displayType = UIUnitHud.DisplayType.OwnUnit;
		/// <summary>
		/// Target of the current walk; null means the unit is standing still.
		/// </summary>
		private Vector3? _movePoint;
		/// <summary>
		/// Horizontal plane at y = 0 that mouse rays are intersected with in GetWorldPoint.
		/// </summary>
		private UnityEngine.Plane _groundPlane = new UnityEngine.Plane(Vector3.up, 0f);
		private bool _attackUnit;


		protected void Start()
		{
			var navigationSettings = new NavigationSettings();

			_unit = new HumanUnit(navigationSettings, new HumanUnitConfig
			{
				HitPoints = MaxUnitHealth,
				Id = PlayerId
			});

			// The weapon needs a StartReloadWeaponTick property because the reload buttons set and
			// clear it.
			_unit.Weapon.Value = new Weapon
			{
				StartReloadWeaponTick = new ReactiveProperty<int?>()
			};
			_unit.ActiveSkills = new UnitSkill[0];
			_dummyAttacker = new HumanUnit(navigationSettings, new HumanUnitConfig());
			_gameTime = new GameTime(new NetworkSettings {ServerTickTime = 0.06f, ServerTickModifier = 3});

			_playerUnitManager = new PlayerUnitManager();
			_playerUnitManager.RegisterPlayerUnit(_unit, true, Guid.NewGuid());

			_reloadWeaponSignal = new SignalWrapper<ReloadWeaponStartedSignal, ReloadWeaponStartedSignal.Trigger, ReloadWeaponStartedSignal.Data>(
				new ReloadWeaponStartedSignal(), new ReloadWeaponStartedSignal.Trigger());
			_isGettingHitSignal = new SignalWrapper<IsGettingHitSignal, IsGettingHitSignal.Trigger, IsGettingHitSignal.SignalData>(
				new IsGettingHitSignal(), new IsGettingHitSignal.Trigger());
			_isDodgedSignal = new SignalWrapper<IsDodgedSignal, IsDodgedSignal.Trigger, IsDodgedSignal.SignalData>(
				new IsDodgedSignal(), new IsDodgedSignal.Trigger());

			// The camera controller gets a separate PlayerUnitManager instance, not the one that
			// holds _unit.
			var cameraController = new CameraController(Camera.main, new ZoomSignal(), new ObserveSceneSignal(), new GameViewport(null),
				new CameraSettings(), new GestureSettings(), new PlayerUnitManager(), new DebugSettings {IsDebugSettingsEnabled = true});

			// Initialize takes the scene's canvas and camera before Init binds the unit model and
			// signals.
			UnitHud.Initialize(FindObjectOfType<Canvas>(), FindObjectOfType<Camera>());
			UnitHud.Init(_unit, _playerUnitManager, cameraController,
				_isGettingHitSignal.Signal, new PlayerUnitSelectedSignal(), LegacySettings.TextPopupSettings, new GameSessionData());
			UnitHud.SetDisplayType(_displayType);
			UnitHud.ReloadingBar.Inject(_reloadWeaponSignal.Signal, _gameTime);

			// These must run here, because the warmup, buff, state-effect and powerup wrappers
			// they create are fired later from OnGUI.
			InitUnit();
			InitTextPopup();
			InitDefenceBuffs();
			InitPowerupSpeedup();
			InitStateEffects();
			InitWarmup();
		}
		
		private void InitUnit()
		{
			// Only active children are searched, so the skin must be on an active object under
			// UnitTransform.
			_humanUnitSkin = UnitTransform.GetComponentInChildren<HumanUnitSkin2>(false);
			_humanUnitSkin.Construct(_isGettingHitSignal.Signal, new IsHarpoonedSignal(), _gameTime);
			_humanUnitSkin.Init(string.Empty, _unit);
		}

		private void InitTextPopup()
		{
			var canvas = FindObjectOfType<Canvas>();
			// HideAndDontSave keeps the manager out of the hierarchy view and out of saved scenes.
			var textPopupManager = new GameObject("TextPopupManager").AddComponent<TextPopupManager>();
			textPopupManager.hideFlags = HideFlags.HideAndDontSave;
			textPopupManager.transform.SetParent(canvas.transform, false);

			// Anchors span the whole canvas; an offsetMax of (1,1) pushes the top-right corner one
			// unit past it.
			var manager = textPopupManager.gameObject.AddComponent<RectTransform>();
			manager.anchorMin = Vector2.zero;
			manager.anchorMax = Vector2.one;
			manager.offsetMin = Vector2.zero;
			manager.offsetMax = Vector2.one;

			// Keys are the resource ids TextPopupPoolMock.Create looks up; a request for any other
			// id gets null.
			var prefabs = new Dictionary<string, IFactory<UIDynamicObject>>
			{
				{"GenericTextPopup", new UIDynamicObjectFactory<UIDynamicObject>(GenericPopupPrefab, canvas, Camera.main)},
				{"DamageTextPopup", new UIDynamicObjectFactory<UIDynamicObject>(DamagePopupPrefab, canvas, Camera.main)},
				{"DamageCritTextPopup", new UIDynamicObjectFactory<UIDynamicObject>(DamageCritPopupPrefab, canvas, Camera.main)},
				{"HealTextPopup", new UIDynamicObjectFactory<UIDynamicObject>(HeatlPopupPrefab, canvas, Camera.main)},
				{"DodgeTextPopup", new UIDynamicObjectFactory<UIDynamicObject>(DodgeSkinPrefab, canvas, Camera.main)},
			};

			var textPopupPool = new TextPopupPoolMock(prefabs);

			// The World exists only to feed the FovObserverCollection passed to the popup manager
			// below.
			var world = new World(_gameTime, new Level(new Apocalypse.Model.Spatial.Page.Factory()), new GameSettings(), _playerUnitManager);
			
			// Of the signals passed in, only the hit and dodge ones are kept in fields and fired
			// by this class.
			textPopupManager.Construct(
				LegacySettings.TextPopupSettings,
				new HitPointsChanged(),
				_isGettingHitSignal.Signal,
				new WeaponChangedSignal(),
				_isDodgedSignal.Signal,
				new EnemyWaveSpawnedSignal(),
				new ActivatingContainerProgressSignal(),
				new ContainerActivatedSignal(),
				new PowerupActivatedSignal(),
				new PowerupDeactivatedSignal(),
				textPopupPool,
				new VisibilityProviderMock(),
				_gameTime,
				new FovObserverCollection(world, new GameSessionData(), new UnitAlianceManager(), _playerUnitManager, new KillUnitSignal(), _gameTime, new GameSettings()));
		}

		private void InitWarmup()
		{
			_weaponWarmupSignal = new SignalWrapper<WeaponWarmupChangedSignal, WeaponWarmupChangedSignal.Trigger, Data>(
				new WeaponWarmupChangedSignal(), new WeaponWarmupChangedSignal.Trigger());
			// Inactive children are included; if there is no indicator, the wrapper still exists
			// so the warmup buttons can fire it.
			var indicator = UnitHud.IconGroup.GetComponentInChildren<UIWarmupIndicator>(true);
			if (indicator != null)
			{
				indicator.Inject(_weaponWarmupSignal.Signal, _gameTime);
			}
		}

		private void InitStateEffects()
		{
			_stateEffectAdded = new SignalWrapper<EntityStateEffectAddedSignal, EntityStateEffectAddedSignal.Trigger, StateEffectStorage.Data>(
				new EntityStateEffectAddedSignal(), new EntityStateEffectAddedSignal.Trigger());
			_stateEffectRemoved = new SignalWrapper<EntityStateEffectRemovedSignal, EntityStateEffectRemovedSignal.Trigger, StateEffectStorage.Data>(
				new EntityStateEffectRemovedSignal(), new EntityStateEffectRemovedSignal.Trigger());

			// Every state-effect indicator receives the same added/removed pair, so each toggle
			// reaches all of them.
			var indicators = UnitHud.IconGroup.GetComponentsInChildren<UIStateEffectIndicator>(true);
			foreach (var indicator in indicators)
			{
				indicator.Inject(_stateEffectAdded.Signal, _stateEffectRemoved.Signal);
			}
		}

		private void InitPowerupSpeedup()
		{
			// Creates the signal that the "Speedup 5s" button fires.
			_powerupActivatedSignal = new SignalWrapper<PowerupActivatedSignal, PowerupActivatedSignal.Trigger, PowerupActivatedSignal.Data>(
				new PowerupActivatedSignal(), new PowerupActivatedSignal.Trigger());
			UnitHud.IconGroup.GetComponentInChildren<UISpeedIndicator>(true);
		}

		private void InitDefenceBuffs()
		{
			_unitBuffUpdatedSignal = new SignalWrapper<UnitBuffUpdatedSignal, UnitBuffUpdatedSignal.Trigger, UnitBuffUpdatedSignal.Data>(
				new UnitBuffUpdatedSignal(), new UnitBuffUpdatedSignal.Trigger());
			// The indicator reads buffs from a UnitBuffStorage built on the same trigger the
			// shield toggle fires.
			var indicator = UnitHud.IconGroup.GetComponentInChildren<UIDefenceBuffIndicator>(true);
			if (indicator != null)
			{
				indicator.Inject(new UnitBuffStorage(_unitBuffUpdatedSignal.Trigger), _unitBuffUpdatedSignal.Signal);
			}
		}
		
		/// <summary>
		/// Instantiates a fresh clone of the prefab on each Create call, with no parent or pooling.
		/// </summary>
		private class GameObjectFactory<TObject> : IFactory<TObject> where TObject : MonoBehaviour
		{
			private readonly TObject _prefab;

			public GameObjectFactory(TObject prefab)
			{
				_prefab = prefab;
			}

			public virtual TObject Create()
			{
				var go = Object.Instantiate(_prefab);
				return go;
			}
		}

		/// <summary>
		/// After cloning, initializes the object with the canvas and camera it was given, so popups
		/// can place themselves on screen.
		/// </summary>
		private class UIDynamicObjectFactory<TConcrete> : GameObjectFactory<TConcrete> where TConcrete : UIDynamicObject
		{
			private readonly Canvas _canvas;
			private readonly Camera _camera;

			public UIDynamicObjectFactory(TConcrete prefab, Canvas canvas, Camera camera)
				: base(prefab)
			{
				_canvas = canvas;
				_camera = camera;
			}

			public override TConcrete Create()
			{
				var dynamicObject = base.Create();
				dynamicObject.Initialize(_canvas, _camera);
				return dynamicObject;
			}
		}

		/// <summary>
		/// Pool without reuse: Create always instantiates a new popup through the factory for its
		/// id, and Free destroys it.
		/// </summary>
		private class TextPopupPoolMock 
			: IResourcePool<UITextPopup, UITextPopup.Params>
		{
			private readonly Dictionary<string, IFactory<UIDynamicObject>> _prefabs;

			public TextPopupPoolMock(Dictionary<string, IFactory<UIDynamicObject>> prefabs)
			{
				_prefabs = prefabs;
			}

			public UITextPopup Create(string resourceId, UITextPopup.Params model)
			{
				if (!_prefabs.ContainsKey(resourceId))
				{
					return null;
				}

				var factory = _prefabs[resourceId];
				var skinObject = factory.Create();
				// The factory returns a UIDynamicObject, so the UITextPopup component is fetched
				// from the same game object before Init.
				var skin = skinObject.GetComponent<UITextPopup>();
				skin.Init(resourceId, model);
				return skin;
			}

			public void Free(UITextPopup skin)
			{
				Destroy(skin.gameObject);
			}
		}

		/// <summary>
		/// Reports a zero view size and WorldRect.One whatever the screen.
		/// </summary>
		private class GameViewportSizeResolverMock : IGameViewportSizeResolver
		{
			public IntVector2 GetViewSize()
			{
				return IntVector2.Zero;
			}

			public WorldRect GetWorldRect()
			{
				return WorldRect.One;
			}
		}

		/// <summary>
		/// Answers true to both line-of-sight and observer checks, so popups are never held back by
		/// visibility.
		/// </summary>
		private class VisibilityProviderMock : IVisibilityProvider
		{
			public bool IsLineOfSight(WorldPosition from, WorldPosition to, NavPointFlags filterFlags)
			{
				return true;
			}

			public bool IsPointVisibleToObservers(WorldPosition position, List<FovObserverCollection.Observer> observers)
			{
				return true;
			}
		}

		/// <summary>
		/// Walk step, e.g. from (0,0,0) toward (3,0,4): the magnitude is 5 and the direction
		/// (0.6,0,0.8); at MoveSpeed 0.75 and a 0.02 s frame the unit moves 0.015. ClampMagnitude
		/// caps the step at the remaining distance, so it cannot overshoot.
		/// </summary>
		protected void Update()
		{
			if (_movePoint != null)
			{
				var pos = UnitTransform.localPosition;
				var delta = _movePoint.Value - pos;

				var magnitude = delta.magnitude;
				delta /= magnitude;

				var distance = Vector3.ClampMagnitude(delta * MoveSpeed * Time.smoothDeltaTime, magnitude);
				UnitTransform.localPosition = pos + distance;

				// The test uses the distance measured before this frame's step, so arrival is
				// detected on the frame after the unit reaches the point.
				if (magnitude <= 0.01f)
				{
					_movePoint = null;
					_unit.IsMoving.Value = false;
				}
				else
				{
					_unit.HeadingView.Value = delta.GetHeading();
					_unit.IsMoving.Value = true;
				}
			}

			// Runs every frame, moving or not, so the model position always matches the transform.
			_unit.Position.Value = WorldPosition.FromVector3(UnitTransform.localPosition);
			_unit.RechargeEnergy(UnitEnergyRecharge * Time.deltaTime);

			if (Input.GetMouseButtonDown(0))
			{
				// Mouse y counts from the bottom, so clicks in the top 70 pixels, where the
				// 50-pixel OnGUI button bar sits, do not set a walk target.
				if (Input.mousePosition.y < Screen.height - 70)
				{
					_movePoint = GetWorldPoint(Input.mousePosition);
				}
			}

			if (Input.GetMouseButtonDown(1))
			{
				var shootPoint = GetWorldPoint(Input.mousePosition);
				ShootAtUnit(_unit, shootPoint);
			}
		}

		/// <summary>
		/// Draws a red arrow from the click to the unit, raised 0.5 units and shown for 2 seconds,
		/// then applies a random hit from that point.
		/// </summary>
		private void ShootAtUnit(HumanUnit unit, Vector3 shootPoint)
		{
			var debugDiff = new Vector3(0, 0.5f, 0);
			GizmosUtility.DebugDrawArrow3D(shootPoint + debugDiff, unit.Position.Value.ToVector3() + debugDiff, Vector3.up, Color.red, 2f);
			_dummyAttacker.Position.Value = WorldPosition.FromVector3(shootPoint);
			DamageOrHeal(unit, -UnityEngine.Random.value * UnitDamageAmount);
		}

		/// <summary>
		/// A negative deltaHp is damage and anything else is a heal; a zero roll from a shot lands
		/// in the heal branch as Heal(0).
		/// </summary>
		private void DamageOrHeal(HumanUnit unit, float deltaHp)
		{
			if (deltaHp < 0)
			{
				// About 10% of hits are dodged: only the dodge signal fires, and HP is left
				// unchanged.
				var isDodged = UnityEngine.Random.value > 0.9;
				if (isDodged)
				{
					_isDodgedSignal.Fire(new IsDodgedSignal.SignalData
					{
						Attacker = _dummyAttacker,
						Target = _unit
					});
				}
				else
				{
					unit.ApplyDamage(-deltaHp);
					_isGettingHitSignal.Trigger.Fire(new IsGettingHitSignal.SignalData
					{
						Attacker = _dummyAttacker,
						Damage = new Damage
						{
							DamageValue = -deltaHp,
							IsCrit = Mathf.Abs(deltaHp) > 180f,
							IsDodged = false
						},
						Victim = unit
					});

					// The effect follows the unit's position, faces away from the attacker, fades
					// over the configured time and destroys itself once hidden.
					var effect = Object.Instantiate(DamageEffectPrefab);
					effect.Init(string.Empty, _unit.Position);
					effect.transform.position = _unit.Position.Value.ToVector3();
					effect.SetHeading(Vector3.Normalize(_unit.Position.Value.ToVector3() - _dummyAttacker.Position.Value.ToVector3()).GetHeading());
					effect.FadeOut(LegacySettings.TextPopupSettings.DamageCircleFadeoutTime);
					effect.OnHideAsObservable().ProfiledSubscribe<UxFollowEffectView>(x => Destroy(x.gameObject), "TestUnitMock");
				}
			}
			else
			{
				unit.Heal(deltaHp);
				_isGettingHitSignal.Trigger.Fire(new IsGettingHitSignal.SignalData
				{
					Attacker = _dummyAttacker,
					Damage = new Damage
					{
						DamageValue = deltaHp,
						IsCrit = false,
						IsDodged = false
					},
					Victim = unit
				});
			}
		}

		private Vector3 GetWorldPoint(Vector3 screenPoint)
		{
			// The camera must look down at the y = 0 plane for clicks to map to ground points.
			var ray = Camera.main.ScreenPointToRay(screenPoint);
			float distance;
			_groundPlane.Raycast(ray, out distance);
			return ray.GetPoint(distance);
		}

		protected void OnGUI()
		{
			// Everything between BeginHorizontal and EndHorizontal is laid out as one
			// 50-pixel-high row across the screen.
			GUILayout.BeginHorizontal(GUILayout.Height(50), GUILayout.Width(Screen.width));
			{
				_attackUnit = GUILayout.Toggle(_attackUnit, "Attack Unit", "button", GUILayout.Width(UnitEnergyUseAmount));
				if (GUILayout.Button(_displayType.ToString(), GUILayout.Width(150)))
				{
					// Cycles through the enum in declaration order; index + 1 modulo the count
					// wraps the last value back to the first.
					var values = Enum.GetValues(typeof(UIUnitHud.DisplayType));
					var index = Array.IndexOf(values, _displayType);
					index = (index + 1)%values.Length;
					_displayType = (UIUnitHud.DisplayType) values.GetValue(index);
					UnitHud.SetDisplayType(_displayType);
				}

				if (GUILayout.Button("Reload 3s", GUILayout.Width(UnitEnergyUseAmount)))
				{
					// Setting a start tick marks the weapon as reloading; ReloadTicks converts 3
					// seconds into ticks and rounds to the nearest tick.
					_unit.Weapon.Value.StartReloadWeaponTick.Value = 100;
					_reloadWeaponSignal.Fire(new ReloadWeaponStartedSignal.Data
					{
						Unit = _unit,
						Weapon = _unit.Weapon.Value,
						ReloadTicks = Mathf.RoundToInt(3f/_gameTime.ConstantTickTime)
					});
				}

				if (GUILayout.Button("Reload P-up", GUILayout.Width(UnitEnergyUseAmount)))
				{
					// Clearing the start tick ends the reload state on the weapon model.
					_unit.Weapon.Value.StartReloadWeaponTick.Value = null;
				}

				if (GUILayout.Button("Warmup 3s", GUILayout.Width(UnitEnergyUseAmount)))
				{
					// Warmup and Cooldown differ only in State; both use the 3-second tick count.
					_weaponWarmupSignal.Trigger.Fire(new Data
					{
						State = WeaponWarmupChangedSignal.WarmupState.StartedWarmup,
						Ticks = Mathf.RoundToInt(3f / _gameTime.ConstantTickTime),
						Unit = _unit
					});
				}

				if (GUILayout.Button("Cooldown 3s", GUILayout.Width(UnitEnergyUseAmount)))
				{
					_weaponWarmupSignal.Trigger.Fire(new Data
					{
						State = WeaponWarmupChangedSignal.WarmupState.StartedCooldown,
						Ticks = Mathf.RoundToInt(3f / _gameTime.ConstantTickTime),
						Unit = _unit
					});
				}

				if (GUILayout.Button("Damage Unit", GUILayout.Width(UnitEnergyUseAmount)))
				{
					DamageOrHeal(_unit, -UnityEngine.Random.value*UnitDamageAmount);
				}

				if (GUILayout.Button("Heal", GUILayout.Width(UnitEnergyUseAmount)))
				{
					// A positive value always takes the heal branch, so this asks to heal by the
					// full MaxUnitHealth.
					DamageOrHeal(_unit, MaxUnitHealth);
				}

				if (GUILayout.Button("Energy", GUILayout.Width(UnitEnergyUseAmount)))
				{
					// Drains a random amount in [0, 100]; Update then recharges it at 10 per
					// second.
					_unit.Energy.Value -= UnityEngine.Random.value*UnitEnergyUseAmount;
				}

				// OnGUI can run several times per frame, so the signal fires only when the
				// toggle's state actually changes.
				var shieldActive = GUILayout.Toggle(_shieldActive, "Add Shield", "button", GUILayout.Width(UnitEnergyUseAmount));
				if (shieldActive != _shieldActive)
				{
					_shieldActive = shieldActive;
					var shieldBuff = new UnitBuffUpdatedSignal.Data
					{
						Unit = _unit,
						ObstacleBuffs =	_shieldActive ? new List<IBuffProvider>{new BuffProviderMock()} : new List<IBuffProvider>()
					};
					_unitBuffUpdatedSignal.Fire(shieldBuff);
				}

				if (GUILayout.Button("Speedup 5s", GUILayout.Width(UnitEnergyUseAmount)))
				{
					// A 5-unit-long UnitSpeed buff; its Amount reuses UnitEnergyRecharge.
					var speedup = new PowerupActivatedSignal.Data
					{
						Unit = _unit,
						Powerup = new BuffPowerup(new PowerupConfig
						{
							Amount = 1f,
							Duration = 5,
							BuffProperty = BuffPropertyType.UnitSpeed
						}, new PropertySetterFactory(null)),
						Amount = UnitEnergyRecharge
					};
					_powerupActivatedSignal.Fire(speedup);
				}

				var slowdownActive = GUILayout.Toggle(_slowdownActive, "Slowdown", "button", GUILayout.Width(UnitEnergyUseAmount));
				if (slowdownActive != _slowdownActive)
				{
					_slowdownActive = slowdownActive;
					// A new PropertyModificatorMock is built both when the slowdown is added and
					// when it is removed.
					var slowdown = new StateEffectStorage.Data
					{
						Entity = _unit,
						Effect = new PropertyModificatorMock(AffectedProperty.UnitSpeed)
					};

					if (slowdownActive)
					{
						_stateEffectAdded.Fire(slowdown);
					}
					else
					{
						_stateEffectRemoved.Fire(slowdown);
					}
				}

				var blindnessActive = GUILayout.Toggle(_blindnessActive, "Blindness", "button", GUILayout.Width(UnitEnergyUseAmount));
				if (blindnessActive != _blindnessActive)
				{
					_blindnessActive = blindnessActive;
					// Same add/remove pattern as slowdown, but the mock affects VisibleRange.
					var blindness = new StateEffectStorage.Data
					{
						Entity = _unit,
						Effect = new PropertyModificatorMock(AffectedProperty.VisibleRange)
					};

					if (blindnessActive)
					{
						_stateEffectAdded.Fire(blindness);
					}
					else
					{
						_stateEffectRemoved.Fire(blindness);
					}
				}
			}
			GUILayout.EndHorizontal();
		}

		/// <summary>
		/// Green unit-radius circle at the unit, plus yellow and blue arrows for the two headings
		/// in LimitDamageAngle, turned into direction vectors.
		/// </summary>
		protected void OnDrawGizmos()
		{
			GizmosUtility.DrawCircle(UnitTransform.position, 1f, Color.green);
			GizmosUtility.DrawArrow(UnitTransform.position, UnitTransform.position + LegacySettings.TextPopupSettings.LimitDamageAngle.x.FromHeading(), Color.yellow);
			GizmosUtility.DrawArrow(UnitTransform.position, UnitTransform.position + LegacySettings.TextPopupSettings.LimitDamageAngle.y.FromHeading(), Color.blue);
		}
	}
}
