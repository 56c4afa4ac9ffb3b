/*
 * A debug and options panel for a running game session that shows a live FPS readout and exposes
 * developer switches and actions. Zenject injects its dependencies through Construct. On the first
 * frame, OnUpdate runs Initialize once, which binds every toggle and slider through UniRx
 * subscriptions tied to this component's lifetime with AddTo. After that, each frame only
 * refreshes the FPS figure. Public methods such as ShowHideDebugWindow, SpawnWave and
 * ProfileScripts are entry points for the panel's buttons, and several of them do nothing unless
 * DebugData.IsDebugCoreMode is set.
 */
using System;
using System.Linq;
using Apocalypse.Bootstrap;
using Apocalypse.Commands;
using Apocalypse.Commands.Misc;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.Reports;
using Apocalypse.Services;
using Apocalypse.Services.Common;
using Apocalypse.Services.Enemy;
using Apocalypse.Services.LevelGen.Generators;
using Apocalypse.Services.Metrics;
using Apocalypse.Settings;
using Apocalypse.Setup.Settings;
using Apocalypse.Signals;
using Apocalypse.Utils;
using Apocalypse.View.Effects;
using Apocalypse.View.Entity;
using Apocalypse.View.Profiler;
using Apocalypse.View.Spatial;
using Assets.Scripts.Services.Input;
using Fabric.Crashlytics;
using UniRx;
using UnityEngine;
using UnityEngine.Profiling;
using UnityEngine.UI;
using View.Debug;
using Zenject;

namespace Apocalypse.View.UI
{
    public class UIDebugView : ProfiledMonoBehaviour, IOptionsView
    {
        /// <summary>
        /// Root of the panel's contents; Initialize hides it, and while core debug mode is on,
        /// showing it pauses game time.
        /// </summary>
        [SerializeField]
        private GameObject _debugWindow;

        [SerializeField]
        private Toggle _playMusicToggle;

        [SerializeField]
        private Toggle _fovToggle;

        [SerializeField]
        private Toggle _shaderDebugToggle;

        [SerializeField]
        private Toggle _uiLeftSideUnitAvatarsToggle;

        [SerializeField]
        private Toggle _targetFpsToggle;

        [SerializeField]
        private Toggle _commandProcessorToggle;

        [SerializeField]
        private Toggle _navigationToggle;

        [SerializeField]
        private Toggle _aggregatedMetricsToggle;

        [SerializeField]
        private Text _worldSeed;

        [SerializeField]
        private Text _profileButtonText;

        /// <summary>
        /// Turns on tap-to-explode mode, where each double tap starts a burst of grenade effects;
        /// it only works in core debug mode.
        /// </summary>
        [SerializeField]
        private Toggle _exposiveMode;

        /// <summary>
        /// Prefab copied once per entry in the rendering processor's toggle list; each copy goes
        /// under _renderingLayerToggleGroup.
        /// </summary>
        [SerializeField]
        private Toggle _renderingLayerTogglePrefab;

        [SerializeField]
        private Transform _renderingLayerToggleGroup;

        [SerializeField]
        private Text _fpsCounter;

        [SerializeField]
        private Text _fpsCaption;

        [SerializeField]
        private Button _optionsButton;

        [SerializeField]
        private Toggle _animatedObjectsToggle;

        [SerializeField]
        private Toggle _staticBatchToggle;

        [SerializeField]
        private Toggle _videoRecordMode;

        [SerializeField]
        private Toggle _eventBusToggle;

        [SerializeField]
        private Toggle _fovMeshToggle;

        [SerializeField]
        private Toggle _applySkillInSingleClick;

        private CommandProcessor _commandProcessor;

        private EnemyDifficultyController _enemyDifficultyController;

        private IEnemyRobotSpawner _enemyRobotSpawner;

        private ExplosionCommand.Factory _explosionFactory;

        private Model.GameTime _gameTime;

        private Navigation.Light2DColliderProvider _lightColliderProvider;

        private SoundManager _soundManager;

        private IRandom _random;

        private IPlayerSettings _settings;

        private Model.Spatial.GameViewport _viewport;

        private Model.World _world;

        private WorldManager _worldManager;

        private Setup.Settings.ShaderSettings _shaderSettings;

        private LevelGeneratorContext _levelGeneratorContext;

        private Setup.Settings.DebugSettings _debugSettings;

        private NetClient.Models.Settings.GameSettings _gameSettings;

        private ISceneLoader _sceneLoader;

        private IProfileDataReporter _profileDataReporter;

        /// <summary>
        /// Whether the Unity profiler was already running when Initialize ran; ProfileScripts reads
        /// it once and then clears it.
        /// </summary>
        private bool _firstCheckIsUnityProfilerEnabled;

        private DoubleTapSignal _tapSignal;

        private EffectFactory _effectFactory;

        private RenderingLayersProcessor _renderingProcessor;

        private ExperimentalAutoSkillTargeting _autoSkillTargeting;

        /// <summary>
        /// Real time and rendered frame count at the last FPS sample; OnUpdate measures the next
        /// sample from these two values.
        /// </summary>
        private float _lastFpsCheckTime;

        private int _lastFrameCount;

        private IBusinessEventReporter _businessEventReporter;

        /// <summary>
        /// Set after the first OnUpdate has run Initialize, so the bindings are created only once.
        /// </summary>
        private bool _isInitialized;

        [Header("Camera Settings")]
        [SerializeField]
        private Text _cameraSpeedLabel;

        [SerializeField]
        private Slider _cameraSpeedSlider;

        [SerializeField]
        private Text _cameraMaxSpeedLabel;

        [SerializeField]
        private Slider _cameraMaxSpeedSlider;

        [SerializeField]
        private Toggle _cameraManualToggle;

        [SerializeField]
        private Toggle _cameraExpertToggle;

        private MainUIControls _mainUiControls;

        private Setup.Settings.GestureSettings _gestureSettings;

        private CameraController _cameraController;

        private CameraAutopilotSelector _cameraAutopilotSelector;

        public UIDebugView()
        {
        }

        /// <summary>
        /// Zenject injection point that only stores its arguments; Initialize depends on these
        /// fields being set before the first frame. debugSettings is optional and may be null,
        /// which ApplyDebugSettings checks. Game time is read from the world rather than injected
        /// on its own.
        /// </summary>
        [Inject]
        public void Construct(Model.World world, ExplosionCommand.Factory explosionFactory,
                              CommandProcessor commandProcessor,
                              IPlayerSettings settings, Navigation.Light2DColliderProvider lightColliderProvider,
                              IEnemyRobotSpawner enemyRobotSpawner, EnemyDifficultyController enemyDifficultyController,
                              ISceneLoader sceneLoader, Settings.PlayerSettings playerSettings, WorldManager worldManager, IRandom random,
                              Model.Spatial.GameViewport viewport, LevelGeneratorContext leveGeneratorContext,
                              SoundManager soundManager, ShaderSettings shaderSettings, [InjectOptional] DebugSettings debugSettings,
                              NetClient.Models.Settings.GameSettings gameSettings, IProfileDataReporter profileDataReporter, DoubleTapSignal tapSignal,
                              EffectFactory effectFactory, RenderingLayersProcessor renderingProcessor, IBusinessEventReporter businessEventReporter, MainUIControls mainUiControls, CameraController cameraController, GestureSettings gestureSettings, CameraAutopilotSelector cameraAutopilotSelector, ExperimentalAutoSkillTargeting autoSkillTargeting)
        {
            _cameraAutopilotSelector = cameraAutopilotSelector;
            _cameraController = cameraController;
            _gestureSettings = gestureSettings;
            _mainUiControls = mainUiControls;
            _autoSkillTargeting = autoSkillTargeting;
            _businessEventReporter = businessEventReporter;
            _renderingProcessor = renderingProcessor;
            _effectFactory = effectFactory;
            _tapSignal = tapSignal;
            _gameSettings = gameSettings;
            _sceneLoader = sceneLoader;
            _debugSettings = debugSettings;
            _shaderSettings = shaderSettings;

            _gameTime = world.GameTime;
            _explosionFactory = explosionFactory;
            _commandProcessor = commandProcessor;
            _world = world;
            _random = random;
            _settings = settings;
            _lightColliderProvider = lightColliderProvider;
            _enemyDifficultyController = enemyDifficultyController;
            _enemyRobotSpawner = enemyRobotSpawner;
            _viewport = viewport;

            _worldManager = worldManager;
            _soundManager = soundManager;
            _levelGeneratorContext = leveGeneratorContext;
            _profileDataReporter = profileDataReporter;
        }

        private void Awake()
        {
            // Sends the base class's Update member to OnUpdate, so the per-frame work below runs
            // through it.
            Update = OnUpdate;
        }

        protected override void OnDestroy()
        {
            // Removes the tap handler that InitExplosiveMode may have added; removing a handler
            // that was never added does nothing.
            _tapSignal.Event -= TapSignalOnEvent;
            base.OnDestroy();
        }

        private void OnUpdate()
        {
            // Setup is put off until the first frame rather than done in Awake. The FPS baseline
            // is taken right after it, so the first sample does not count Initialize's own cost.
            if (!_isInitialized)
            {
                Initialize();
                _lastFpsCheckTime = Time.realtimeSinceStartup;
                _lastFrameCount = Time.renderedFrameCount;
                _isInitialized = true;
            }

            var now = Time.realtimeSinceStartup;
            var duration = now - _lastFpsCheckTime;
            // Samples about once per second. For example, 75 frames over 1.25 s gives 60. The int
            // cast truncates, so 74 frames over 1.25 s (59.2) shows 59.
            if (duration > 1f)
            {
                var frames = Time.renderedFrameCount;
                var fps = (int) ((frames - _lastFrameCount) / duration);
                _fpsCounter.text = fps.ToString();

                _lastFrameCount = frames;
                // The baseline is read again after the text update instead of reusing now, so the
                // next interval starts after this frame's work.
                _lastFpsCheckTime = Time.realtimeSinceStartup;
                TechnicalMetrics.ReportCounter(TechnicalCounter.Fps, fps);
            }
        }

        private void Initialize()
        {
            // UniRx toggle observables emit the current value when subscribed, so each Init call
            // below runs its handler once straight away. Because of that, the order matters: the
            // shader debug toggle's first EnableFov call comes after the FOV toggle's, so it is
            // the one in effect at startup.
            InitUiLeftSideUnitAvatarsToggle();
            InitFovToggle();
            InitShaderDebugToggle();
            InitTargetFpsToggle();
            InitCommandProcessorToggle();
            InitNavigationToggle();
            InitAggregatedMetricsToggle();
            InitAnimatedObjectsToggle();
            InitStaticBatchToggle();
            InitPlayMusicToggle(_soundManager);
            InitExplosiveMode();
            ApplyDebugSettings();
            InitRenderingLayers();
            InitVideoModeToggle();
            InitEventBusToggle();
            InitFovMeshToggle();
            InitializeCameraSettings();
            InitApplySkillInSingleClickToggle();

            // Outside core debug mode, fog of war is forced on and its controls are locked.
            // Setting isOn here fires the FOV handler bound above whenever the value changes.
            if (!DebugData.IsDebugCoreMode)
            {
                _fovToggle.interactable = false;
                _shaderDebugToggle.interactable = false;
                _fovToggle.isOn = true;
                _exposiveMode.interactable = false;
            }

            // Hidden directly rather than through HideDebugWindow, so no unpause call is made
            // here.
            _debugWindow.SetActive(false);
            _firstCheckIsUnityProfilerEnabled = UnityEngine.Profiling.Profiler.enabled;
            _worldSeed.text = string.Format("World Seed : {0}, size: {1}x{2}", _levelGeneratorContext.Seed, _worldManager.ActiveArea.Value.SizeX, _worldManager.ActiveArea.Value.SizeY);
        }


        private void InitializeCameraSettings()
        {
            // Both sliders write straight into the shared gesture settings each time they move.
            SubscribeSliderWithLabel(_cameraSpeedSlider, _cameraSpeedLabel, "Camera Travel Time: {0:F2}",
                _gestureSettings.CameraTravelTime, value => { _gestureSettings.CameraTravelTime = value; });

            SubscribeSliderWithLabel(_cameraMaxSpeedSlider, _cameraMaxSpeedLabel, "Camera Max Speed: {0:F2}",
                _gestureSettings.CameraMaxSpeed, value => { _gestureSettings.CameraMaxSpeed = value; });

            // Skip(1) drops the value emitted on subscribe, so a camera is selected only when the
            // user changes a toggle. Where passes only switch-on events, so switching a toggle off
            // selects nothing.
            _cameraManualToggle.OnValueChangedAsObservable()
                .Skip(1).Where(value => value).ProfiledSubscribe(_ =>
                    {
                        _cameraAutopilotSelector.SelectCamera(CameraAutopilotSelector.CameraType.Manual);
                    }, "DebugCameraAutopilot.Manual")
                .AddTo(this);

            _cameraExpertToggle.OnValueChangedAsObservable()
                .Skip(1).Where(value => value).ProfiledSubscribe(_ =>
                    {
                        _cameraAutopilotSelector.SelectCamera(CameraAutopilotSelector.CameraType.AutoSimple);
                    }, "DebugCameraAutopilot.AutoSimple")
                .AddTo(this);
        }

        /// <summary>
        /// Sets the label and the slider first, then subscribes. The subscription emits the
        /// slider's current value at once, so updateAction runs at setup. Slider.value clamps to
        /// the slider's range: if the initial value is 5 and the maximum is 3, the label ends at
        /// 3.00 and 3 is written back.
        /// </summary>
        private void SubscribeSliderWithLabel(Slider slider, Text label, string labelFormat, float initialValue, Action<float> updateAction)
        {
            label.text = string.Format(labelFormat, initialValue);
            slider.value = initialValue;
            slider.OnValueChangedAsObservable().ProfiledSubscribe(value =>
            {
                label.text = string.Format(labelFormat, value);
                updateAction(value);
            }, "SubscribeSliderWithLabel.Update").AddTo(this);
        }

        private void InitApplySkillInSingleClickToggle()
        {
            // The saved player setting wins; the game settings default is used only when nothing
            // is saved.
            _applySkillInSingleClick.isOn = _settings.GetOrDefault(PlayerSettingKey.IsSingleClickSkills, _gameSettings.UseSingleClickToApplySkillByDefault);
            _applySkillInSingleClick.OnValueChangedAsObservable().ProfiledSubscribe(isEnable =>
            {
                _settings.Set(PlayerSettingKey.IsSingleClickSkills, isEnable);
                // Auto skill targeting is told after the setting is saved, so it can pick up the
                // new value.
                _autoSkillTargeting.NotifyPlayerSettingsUpdated();
            }, "UIDebugView.InitApplySkillInSingleClickToggle").AddTo(this);
        }

        private void InitRenderingLayers()
        {
            // Each entry's key becomes the label text, if the prefab has a Text child. The value
            // binds itself to the toggle and returns a subscription that is disposed with this
            // view.
            foreach (var toggles in _renderingProcessor.RenderingToggles)
            {
                var toggle = Instantiate(_renderingLayerTogglePrefab);
                var toggleText = toggle.GetComponentInChildren<Text>();
                if (toggleText != null)
                {
                    toggleText.text = toggles.Key;
                }
                toggles.Value.SubscribeToToggle(toggle).AddTo(this);
                // worldPositionStays is false, so the prefab's local layout is kept inside the
                // group.
                toggle.transform.SetParent(_renderingLayerToggleGroup, false);
            }
        }

        private void InitExplosiveMode()
        {
            if (!DebugData.IsDebugCoreMode)
            {
                return;
            }

            // The handler is removed before it is added again, so repeated or initial emissions
            // leave at most one tap subscription from this view.
            _exposiveMode.OnValueChangedAsObservable().ProfiledSubscribe(isOn =>
            {
                _tapSignal.Event -= TapSignalOnEvent;
                if (isOn)
                {
                    _tapSignal.Event += TapSignalOnEvent;
                }
            }, "_exposiveMode.OnValueChangedAsObservable").AddTo(this);
        }

        /// <summary>
        /// Each tap spawns 10 effects at 0.5 s intervals, about 5 seconds in all. Each effect is a
        /// Grenade or EMPGrenade with even odds, placed up to 0.3 units off the tap point on x and
        /// z. Further taps start bursts that overlap the running ones.
        /// </summary>
        private void TapSignalOnEvent(Vector3 position)
        {
            Observable.Interval(TimeSpan.FromSeconds(0.5))
                .Take(10)
                .ProfiledSubscribe(_ =>
                {
                    _effectFactory.CreateSkillEffect((UnityEngine.Random.value > 0.5f) ? "Grenade" : "EMPGrenade",
                        new SkillData
                        {
                            CastPoint = position + new Vector3(UnityEngine.Random.Range(-0.3f, 0.3f), 0, UnityEngine.Random.Range(-0.3f, 0.3f))
                        });
                }, "UIDebugView.TapSignalOnEvent")
                .AddTo(this);
        }

        /// <summary>
        /// Runs once from Initialize. It changes live objects, so its effects last for the session
        /// even if the settings change later.
        /// </summary>
        private void ApplyDebugSettings()
        {
            if (_debugSettings == null || !_debugSettings.IsDebugSettingsEnabled)
            {
                return;
            }

            // Cooldowns drop to 0.1 s for every skill of every human unit, including transformable
            // ones, and every energy cost entry drops to 0.01.
            if (_debugSettings.IsUltraFastSkills())
            {
                foreach (var skill in _world.HumanUnits.SelectMany(x => x.AllSkillsIncludeTransformable))
                {
                    skill.ConfigCooldownSeconds = 0.1f;
                }

                foreach (var energyReduceOnApplySkill in _gameSettings.EnergyCostOnApplySkill)
                {
                    energyReduceOnApplySkill.Cost = 0.01f;
                }
            }

            if (_debugSettings.IsUltraFastUnits())
            {
                foreach (var unit in _world.HumanUnits)
                {
                    // Base movement speed is multiplied by 4 for each human unit, for example 2.5
                    // becomes 10.
                    unit.MovementSpeed.BaseValue = unit.MovementSpeed.BaseValue * 4f;
                }
            }
        }

        private void InitUiLeftSideUnitAvatarsToggle()
        {
            _uiLeftSideUnitAvatarsToggle.isOn = _settings.GetOrDefault(PlayerSettingKey.IsPlaceUIUnitAvatarsOnLeft, _gameSettings.PlaceAvatarsOnLeft);

            _uiLeftSideUnitAvatarsToggle.OnValueChangedAsObservable().ProfiledSubscribe(isEnable =>
                {
                    _settings.Set(PlayerSettingKey.IsPlaceUIUnitAvatarsOnLeft, isEnable);
                    _mainUiControls.PlaceUnitPanelOnLeft(isEnable);
                }, "UIDebugView.InitUiLeftSideUnitAvatarsToggle")
                .AddTo(this);
        }

        private void InitFovToggle()
        {
            // Without a saved setting, the light collider provider's current Enabled state is the
            // default.
            _fovToggle.isOn = _settings.GetOrDefault(PlayerSettingKey.IsFogOfWarEnabled, _lightColliderProvider.Enabled);
            _fovToggle.OnValueChangedAsObservable().ProfiledSubscribe(isEnable =>
                {
                    _settings.Set(PlayerSettingKey.IsFogOfWarEnabled, isEnable);
                    _lightColliderProvider.Enabled = isEnable;
                    _shaderSettings.EnableFov(isEnable);
                    // Each FOV change closes the panel, which also unpauses the game in core debug
                    // mode. At setup, the first emission calls this too; it returns early when the
                    // window is not active.
                    HideDebugWindow();
                }, "UIDebugView.InitFovToggle")
                .AddTo(this);
        }

        private void InitShaderDebugToggle()
        {
            _shaderDebugToggle.OnValueChangedAsObservable()
                .ProfiledSubscribe(isEnable =>
                    {
                        _shaderSettings.EnableDebug(isEnable);
                        // Shader debug output and FOV rendering are mutually exclusive: turning
                        // debug on turns FOV off, and the reverse.
                        _shaderSettings.EnableFov(!isEnable);
                        HideDebugWindow();
                    }, "UIDebugView.InitShaderToggle")
                .AddTo(this);
        }

        private void InitTargetFpsToggle()
        {
            // 30 FPS cap when on; -1 lets the platform choose its default rate.
            _targetFpsToggle.OnValueChangedAsObservable()
                .ProfiledSubscribe(isEnable => Application.targetFrameRate = isEnable ? 30 : -1, "UIDebugView.TargetFpsToggle")
                .AddTo(this);
        }

        /// <summary>
        /// This binding and the three below only set static DebugData flags, which other systems
        /// read.
        /// </summary>
        private void InitCommandProcessorToggle()
        {
            _commandProcessorToggle.OnValueChangedAsObservable()
                .ProfiledSubscribe(isEnable =>
                {
                    DebugData.DisableCommandProcessor = isEnable;
                }, "UIDebugView.CommandProcessorToggle")
                .AddTo(this);
        }

        private void InitEventBusToggle()
        {
            _eventBusToggle.OnValueChangedAsObservable()
                .ProfiledSubscribe(isEnable =>
                {
                    DebugData.DisableEventBus = isEnable;
                }, "UIDebugView.CommandProcessorToggle")
                .AddTo(this);
        }

        private void InitFovMeshToggle()
        {
            _fovMeshToggle.OnValueChangedAsObservable()
                .ProfiledSubscribe(isEnable =>
                {
                    // Turning it on also builds a debug mesh for every DynamicLight in the scene
                    // at that moment; turning it off only clears the flag.
                    DebugData.DisableFovRaycast = isEnable;
                    if (isEnable)
                    {
                        foreach (var dynamicLight in FindObjectsOfType<DynamicLight>())
                        {
                            dynamicLight.GenerateDebugMesh();
                        }
                    }
                }, "UIDebugView.CommandProcessorToggle")
                .AddTo(this);
        }

        private void InitNavigationToggle()
        {
            _navigationToggle.OnValueChangedAsObservable()
                .ProfiledSubscribe(isEnable =>
                {
                    DebugData.DisableNavigation = isEnable;
                }, "UIDebugView.NavigationToggle")
                .AddTo(this);
        }

        private void InitAggregatedMetricsToggle()
        {
            _aggregatedMetricsToggle.OnValueChangedAsObservable()
                .ProfiledSubscribe(isEnable =>
                {
                    DebugData.DisableAggregatedMetrics = isEnable;
                }, "UIDebugView.AggregatedMetricsToggle")
                .AddTo(this);
        }

        /// <summary>
        /// One-way and permanent: the first switch-on disables the toggle and converts every
        /// StructureView's animated mesh to a static one. The change cannot be undone.
        /// </summary>
        private void InitAnimatedObjectsToggle()
        {
            _animatedObjectsToggle.OnValueChangedAsObservable()
                .Where(x => x)
                .ProfiledSubscribe(isEnable =>
                {
                    _animatedObjectsToggle.interactable = false;
                    foreach (var structureView in FindObjectsOfType<StructureView>())
                    {
                        var go = structureView.gameObject;
                        ConvertAnimatedObjectToStatic(go);
                    }
                }, "UIDebugView.InitAnimatedObjectsToggle")
                .AddTo(this);
        }

        /// <summary>
        /// One-way as well: statically batches the level view's hierarchy once and then locks the
        /// toggle.
        /// </summary>
        private void InitStaticBatchToggle()
        {
            _staticBatchToggle.OnValueChangedAsObservable()
                .Where(x => x)
                .ProfiledSubscribe(x =>
                {
                    _staticBatchToggle.interactable = false;
                    var levelView = FindObjectOfType<LevelView>();
                    StaticBatchingUtility.Combine(levelView.gameObject);
                }, "UIDebugView.InitStaticBatchToggle")
                .AddTo(this);
        }

        private void InitVideoModeToggle()
        {
            // Video mode hides the FPS readout, its caption, the main UI and the debug log button;
            // turning it off shows them again.
            _videoRecordMode.OnValueChangedAsObservable()
                .ProfiledSubscribe(isOn =>
                    {
                        LogPanelViewAdapter.ShowDebugLogButton(!isOn);
                        _fpsCounter.gameObject.SetActive(!isOn);
                        _fpsCaption.gameObject.SetActive(!isOn);
                        _mainUiControls.gameObject.SetActive(!isOn);
                    }, "UIDebugView.InitVideoModeToggle")
                .AddTo(this);
        }

        /// <summary>
        /// Leaves the object alone when it has no Animator or no SkinnedMeshRenderer under it. The
        /// new MeshRenderer and MeshFilter go on the skinned renderer's own object and copy its
        /// materials and bind-pose mesh, so the current animation pose is not kept. The old
        /// components are removed by Unity's deferred Destroy.
        /// </summary>
        private void ConvertAnimatedObjectToStatic(GameObject go)
        {
            var animator = go.GetComponentInChildren<Animator>();
            if (animator == null)
            {
                return;
            }

            var skinnedMeshRenderer = animator.GetComponentInChildren<SkinnedMeshRenderer>();
            if (skinnedMeshRenderer == null)
            {
                return;
            }

            var meshRenderer = skinnedMeshRenderer.gameObject.AddComponent<MeshRenderer>();
            var meshFilter = skinnedMeshRenderer.gameObject.AddComponent<MeshFilter>();
            meshRenderer.sharedMaterials = skinnedMeshRenderer.sharedMaterials;
            meshRenderer.transform.position = skinnedMeshRenderer.transform.position;
            meshRenderer.transform.rotation = skinnedMeshRenderer.transform.rotation;
            meshRenderer.transform.localScale = skinnedMeshRenderer.transform.localScale;
            meshFilter.sharedMesh = skinnedMeshRenderer.sharedMesh;
            Destroy(animator);
            Destroy(skinnedMeshRenderer);
            meshFilter.gameObject.isStatic = true;
            Debug.LogFormat("UIDebugView > converted object {0} to static, mesh = {1}", go, meshFilter.sharedMesh);
        }

        private void InitPlayMusicToggle(SoundManager soundManager)
        {
            // The music toggle is optional in the scene. When it is missing, nothing is bound and
            // the sound manager keeps its state.
            if (_playMusicToggle != null)
            {
                _playMusicToggle.isOn = soundManager.IsMusicOn.Value;
                _playMusicToggle.OnValueChangedAsObservable()
                    .ProfiledSubscribe(isOn => soundManager.IsMusicOn.Value = isOn, "UIDebugView.InitPLayMusicToggle")
                    .AddTo(this);
            }
        }

        /// <summary>
        /// Pauses only in core debug mode. The activeSelf guard keeps repeated calls from pausing
        /// twice.
        /// </summary>
        private void ShowDebugWindow()
        {
            if (_debugWindow.activeSelf)
            {
                return;
            }

            if (DebugData.IsDebugCoreMode)
            {
                _gameTime.SetPause(true);
            }

            _debugWindow.SetActive(true);
        }

        /// <summary>
        /// Mirrors ShowDebugWindow: unpauses only when the window was open and core debug mode is
        /// on.
        /// </summary>
        private void HideDebugWindow()
        {
            if (!_debugWindow.activeSelf)
            {
                return;
            }

            if (DebugData.IsDebugCoreMode)
            {
                _gameTime.SetPause(false);
            }

            _debugWindow.SetActive(false);
        }

        public void ShowHideDebugWindow()
        {
            if (_debugWindow.activeSelf)
            {
                HideDebugWindow();
            }
            else
            {
                ShowDebugWindow();
            }
        }

        public void SpawnWave()
        {
            if (!DebugData.IsDebugCoreMode)
            {
                return;
            }

            // Picks one configured wave power at random and falls back to 1 when the list is
            // empty.
            var wavePowers = _enemyDifficultyController.GetWavePowers();
            var power = wavePowers.Length > 0 ? wavePowers[_random.Range(0, wavePowers.Length)] : 1f;

            Debug.Log("Spawning wave with power: " + power);
            _enemyRobotSpawner.SpawnWave(power);
        }

        public void PlaceRandomBomb()
        {
            // Offsets the player core position by a random amount from _random.Range(-3, 3) on
            // each axis. The core-mode check is in PlaceBomb, so outside that mode nothing
            // happens.
            var point = _world.GetPlayerCore().Position.Value;
            point += new Model.WorldPosition(_random.Range(-3, 3), _random.Range(-3, 3));

            PlaceBomb(point, 2000);
        }

        private void PlaceBomb(Model.WorldPosition point, float damage)
        {
            if (!DebugData.IsDebugCoreMode)
            {
                return;
            }

            // The explosion is queued on the command processor rather than run directly, so it
            // goes through the normal command flow. Its curve runs linearly from 1 at 0 to 0 at 1,
            // which gives 0.5 at the midpoint.
            _commandProcessor.AddCommand(_explosionFactory.Create(point,
                new ExplosionData
                {
                    Damage = damage,
                    InterpolateDamage = true,
                    Radius = 3,
                    InterpolationCurve = AnimationCurve.Linear(0, 1, 1, 0)
                }));

            HideDebugWindow();
        }

        public void ReloadScene()
        {
            // The interrupt event is reported before the lobby loads.
            _businessEventReporter.ReportMetaEventAndSquad("BattleInterrupt");
            _sceneLoader.Load(Scene.GameLobby);
        }

        public void ProfileScripts()
        {
            // Reporter data is flushed on every press, whether profiling starts or stops.
            _profileDataReporter.FlushData(null);
            // Enables when the profiler was already on at Initialize (first press only) or is off
            // now; otherwise disables. If it was on at startup, the first press restarts it with a
            // new log file and the second stops it. The file name uses UTC day, hour, minute and
            // second, so names can repeat across months.
            var isToEnableProfiler = _firstCheckIsUnityProfilerEnabled || !UnityEngine.Profiling.Profiler.enabled;
            if (isToEnableProfiler)
            {
                var dateTimeNow = DateTime.UtcNow;
                var logFilePath = Application.persistentDataPath + "/"
                                  + $"profile_day_{dateTimeNow.Day}_time_{dateTimeNow.Hour}_{dateTimeNow.Minute}_{dateTimeNow.Second}";
                GameLog.Write(GameLog.Category.System, "profiler log file: " + logFilePath);
                UnityEngine.Profiling.Profiler.logFile = logFilePath;
                UnityEngine.Profiling.Profiler.enableBinaryLog = true;
                UnityEngine.Profiling.Profiler.enabled = true;
            }
            else
            {
                UnityEngine.Profiling.Profiler.enabled = false;
            }

            _profileButtonText.text = isToEnableProfiler ? "Stop profiling" : "Profile scripts";
            _firstCheckIsUnityProfilerEnabled = false;
        }

        /// <summary>
        /// Throws on purpose to test exception reporting; nothing here catches it.
        /// </summary>
        public void ThrowException()
        {
            throw new Exception("test debug exception");
        }

        public void TryCrash()
        {
            // Does nothing in the editor. On iPhone it calls itself with no exit, so it ends only
            // when the stack runs out. On Android it calls Crashlytics.Crash. On other platforms
            // it does nothing.
            if (Application.isEditor)
            {
                return;
            }

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                TryCrash();
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                Crashlytics.Crash();
            }
        }

        protected void OnGUI()
        {
            // Called for every IMGUI event, so the rendering processor draws its button each time.
            _renderingProcessor.ShowUIButton();
        }

        /// <summary>
        /// Anchors and pivots the options button to the top-left or top-right corner. The x offset
        /// keeps its size but flips its sign toward the inside: an x of -40 on the right becomes 40
        /// on the left. Because Mathf.Abs is used, calling it twice for the same side changes
        /// nothing.
        /// </summary>
        public void PlaceLeft(bool isToPlaceOnLeft)
        {
            var optionsButtonRectTransform = _optionsButton.GetComponent<RectTransform>();
            var position = optionsButtonRectTransform.anchoredPosition;
            if (isToPlaceOnLeft)
            {
                optionsButtonRectTransform.anchorMin = new Vector2(0, 1);
                optionsButtonRectTransform.anchorMax = new Vector2(0, 1);
                optionsButtonRectTransform.pivot = new Vector2(0, 1);
                optionsButtonRectTransform.anchoredPosition = new Vector2(Mathf.Abs(position.x), position.y);
            }
            else
            {
                optionsButtonRectTransform.anchorMin = new Vector2(1, 1);
                optionsButtonRectTransform.anchorMax = new Vector2(1, 1);
                optionsButtonRectTransform.pivot = new Vector2(1, 1);
                optionsButtonRectTransform.anchoredPosition = new Vector2(-Mathf.Abs(position.x), position.y);
            }
        }
    }
}
