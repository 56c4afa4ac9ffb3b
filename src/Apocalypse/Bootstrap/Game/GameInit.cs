/*
 * Builds the battle scene by resolving every model, service and view from the Zenject container
 * once the component wakes. Awake runs three steps in a fixed order: game data and settings first,
 * then the camera, canvas and UI panels, and last the services, view roots and the battle
 * controller. Each step goes through EnsureCreated, which only asks the container for a type, so
 * objects come from the container's bindings. The UI and view steps arrange what they get: they
 * parent panels under the canvas, hide some panels at start and order the view roots among their
 * siblings.
 */
using Apocalypse.Model;
using Apocalypse.Model.Spatial;
using Apocalypse.Services;
using Apocalypse.Services.Enemy;
using Apocalypse.Services.Events;
using Apocalypse.Services.LevelGen.Generators;
using Apocalypse.Services.LevelInit;
using Apocalypse.Services.UI;
using Apocalypse.Setup.Settings;
using Apocalypse.View.DebugView;
using Apocalypse.View.Effects;
using Apocalypse.View.Entity;
using Apocalypse.View.Lightning;
using Apocalypse.View.Profiler;
using Apocalypse.View.Spatial;
using Apocalypse.View.UI;
using UnityEngine;
using Zenject;

namespace Apocalypse.Bootstrap.Game
{
    // This class is responsible for creating all necessary models and views
    // required by the game and layout them in the scene view.
    // To carry all these dependences it utilizes Zenject library.
    public class GameInit : ProfiledMonoBehaviour
    {
        /// <summary>
        /// Set by the injected Construct method and read by every EnsureCreated call, so it must be
        /// set before Awake runs.
        /// </summary>
        private DiContainer _container;

        /// <summary>
        /// Zenject calls methods marked [Inject] and passes in the container that the bindings live
        /// in.
        /// </summary>
        [Inject]
        public void Construct(DiContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// Data comes first so that later resolutions can depend on the world, player info and
        /// settings, and the battle controller is resolved last, after everything it may use.
        /// </summary>
        public void Awake()
        {
            InitGameData();
            InitUi();
            ValidateInstalled();
        }

        private void ValidateInstalled()
        {
            EnsureCreated<EnemyRobotManager>();
            EnsureCreated<LightView>();
            EnsureCreated<AlertHandler>();

            var entityRoot = EnsureCreated<EntityRootView>();
            var effectRoot = EnsureCreated<EffectRootView>();
            var globalPool = EnsureCreated<GlobalPoolRootView>();
            // Sibling order decides drawing order, since later siblings draw over earlier ones:
            // entities at 0, effects at 1 above them, the global pool at 2.
            entityRoot.transform.SetSiblingIndex(0); // must be behind fog and everything
            effectRoot.transform.SetSiblingIndex(1);
            globalPool.transform.SetSiblingIndex(2); // must under ui
            
            EnsureCreated<WorldEntityLoader>();
            EnsureCreated<WorldManager>();
            EnsureCreated<BattleCommandSetStarter>();
            EnsureCreated<GameOverProcessor>();
            EnsureCreated<PlayerScoreCalculator>();

            EnsureCreated<LevelView>();
            EnsureCreated<FovPlane>();

            EnsureCreated<EntityViewPool>();
            EnsureCreated<EntityViewController>();
            EnsureCreated<NavView>();

            EnsureCreated<UIActionVisualizer>();
            EnsureCreated<UISkillAreaVisualizer>();
            EnsureCreated<EventBridge>();

            // The canvas is resolved again here only to parent the screen blocker under it.
            // Whether this is the instance from InitUi depends on how it is bound.
            var canvas = EnsureCreated<Canvas>();
            var blocker = EnsureCreated<ScreenBlocker>().transform;
            blocker.SetParent(canvas.transform, false);

            // Resolved last, after every other service and view has been created.
            EnsureCreated<BattleGameController>();
        }

        /// <summary>
        /// These are pure data and settings, with no scene layout.
        /// </summary>
        private void InitGameData()
        {
            EnsureCreated<World>();
            EnsureCreated<PlayerInfo>();
            EnsureCreated<GameViewport>();

            // Setup settings.
            EnsureCreated<GestureSettings>();
            EnsureCreated<ViewSettings>();

            // Initialize context.
            EnsureCreated<LevelGeneratorContext>();
        }

        private void InitUi()
        {
            // The canvas is given the camera it renders through before any panel is attached to
            // it.
            var camera = EnsureCreated<Camera>();
            var canvas = EnsureCreated<Canvas>();
            canvas.worldCamera = camera;

            var uiResourceList = EnsureCreated<UIResourceList>().transform;
            // Passing false keeps the panel's local position, rotation and scale relative to the
            // canvas instead of its former world pose.
            uiResourceList.SetParent(canvas.transform, false);
            // Panels like this one start hidden, while managers such as progress bars, popups and
            // main controls stay active.
            uiResourceList.gameObject.SetActive(false);

            var uiWarnSign = EnsureCreated<UIWarnSign>().transform;
            uiWarnSign.SetParent(canvas.transform, false);
            uiWarnSign.gameObject.SetActive(false);

            var uiCropContainer = EnsureCreated<UICropContainer>().transform;
            uiCropContainer.SetParent(canvas.transform, false);
            uiCropContainer.gameObject.SetActive(false);

            var uiPlayerUnit = EnsureCreated<UIPlayerUnit>().transform;
            uiPlayerUnit.SetParent(canvas.transform, false);
            uiPlayerUnit.gameObject.SetActive(false);

            var uiEnemyInfo = EnsureCreated<UIEnemyInfo>().transform;
            uiEnemyInfo.SetParent(canvas.transform, false);
            uiEnemyInfo.gameObject.SetActive(false);

            var progressBarManager = EnsureCreated<ProgressBarManager>().transform;
            progressBarManager.SetParent(canvas.transform, false);

            var textPopupManager = EnsureCreated<TextPopupManager>().transform;
            textPopupManager.SetParent(canvas.transform, false);

            var mainControls = EnsureCreated<MainUIControls>().transform;
            mainControls.SetParent(canvas.transform, false);
                
            var mobAlert = EnsureCreated<MobAlertView>().transform;
            mobAlert.SetParent(canvas.transform, false);
            mobAlert.gameObject.SetActive(false);

            // The options view is bound by interface, so it is cast to MonoBehaviour to reach its
            // transform. The cast throws if the bound object is not a MonoBehaviour.
            var optionsView = (MonoBehaviour) EnsureCreated<IOptionsView>();
            optionsView.transform.SetParent(canvas.transform, false);

            var gameOverView = EnsureCreated<UIGameOver>().transform;
            gameOverView.SetParent(canvas.transform, false);
            gameOverView.gameObject.SetActive(false);

            var sessionView = EnsureCreated<UIEndBattleSession>().transform;
            sessionView.SetParent(canvas.transform, false);
            sessionView.gameObject.SetActive(false);

            var notification = EnsureCreated<UINotificationButton>().transform;
            notification.SetParent(canvas.transform, false);
            notification.gameObject.SetActive(false);

            var eventView = EnsureCreated<UIEventVisualizer>().transform;
            eventView.SetParent(canvas.transform, false);
                
        }

        /// <summary>
        /// Zenject builds lazy bindings on first resolve, so resolving forces each object to exist.
        /// Resolve throws if the type has no binding.
        /// </summary>
        private T EnsureCreated<T>()
        {
            return _container.Resolve<T>();
        }
    }
}
