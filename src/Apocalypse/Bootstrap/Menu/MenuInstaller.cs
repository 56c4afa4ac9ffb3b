/*
 * Declares the menu scene's bindings in groups: repositories, services, view factories, views,
 * signals and the ActionTracker inputs, followed by GameSessionSetup. InstallBindings calls each
 * group in a fixed order. Most bindings go through the private helpers at the end, which pass this
 * installer's Container to InjectionUtils. Prefab-backed singletons declared here are resolved,
 * and so created, by MenuInit in Awake, which also wires the camera and canvas together.
 */
using Apocalypse.Commands;
using Apocalypse.Commands.UnitAction;
using Apocalypse.GameMenu.Service;
using Apocalypse.GameMenu.Service.Storage;
using Apocalypse.GameMenu.UI.Notifications;
using Apocalypse.NetClient;
using Apocalypse.NetClient.Models.Game;
using Apocalypse.Services;
using Apocalypse.Services.Input;
using Apocalypse.Services.LevelInit;
using Apocalypse.Services.UI;
using Apocalypse.Setup.Settings;
using Apocalypse.Signals;
using Apocalypse.View;
using Apocalypse.View.Effects;
using Apocalypse.View.Entity;
using Apocalypse.View.Profiler;
using Apocalypse.View.UI;
using static Apocalypse.View.UI.UIObjectOutline;
using Apocalypse.View.Utils;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Apocalypse.Bootstrap.Menu
{
	/// <summary>
	/// Binds the menu scene's services, views, factories and signals. Prefab fields must be
	/// assigned in the inspector, because each is dereferenced during binding.
	/// </summary>
	public class MenuInstaller : MonoInstaller
	{
		/// <summary>
		/// MenuInit resolves the camera built from this prefab and sets it as the canvas's
		/// worldCamera.
		/// </summary>
		public Camera CameraPrefab;

		public Canvas CanvasPrefab;
		
		public CropContainerView CropContainerViewPrefab;
		
		public RobotView RobotViewPrefab;
		
		public EntityRootView EntityRootViewPrefab;
		
		public Light LightPrefab;

		public HumanUnitView HumanUnitViewPrefab;

		/// <summary>
		/// Named like its type; MenuInit resolves the instance made from it, parents it under the
		/// canvas and deactivates it.
		/// </summary>
		public UIPlayerUnit UIPlayerUnit;

		/// <summary>
		/// Each group below only declares bindings on Container. The singletons are built when
		/// something resolves them, except for the one marked NonLazy.
		/// </summary>
		public override void InstallBindings()
        {
			InitRegistries();
			InstallServices();
            InstallEntityFactories();
			InstallViews();
            InstallSignalProcessing();
            InstallControlls();

            // GameSessionSetup is bound outside the groups, as the last call after all of them.
            ToSingleWithAllInterfaces<GameSessionSetup>();
        }

		private void InitRegistries()
		{
			// Each call here forwards to InjectionUtils.ToSingleWithAllInterfaces with this
			// installer's Container. The same applies to every ToSingleWithAllInterfaces call in
			// this class.
			ToSingleWithAllInterfaces<WeaponRepository>();
			ToSingleWithAllInterfaces<InventoryRepository>();
			ToSingleWithAllInterfaces<EntityUpgradeRepository>();
			ToSingleWithAllInterfaces<ModificationRepository>();
			ToSingleWithAllInterfaces<ViewEffectBindingRepository>();
			ToSingleWithAllInterfaces<ViewToModelBindingRepository>();
			ToSingleWithAllInterfaces<ModificatorItemRepository>();
		}

		private void InstallServices()
		{
			// The EntityRootView singleton comes from the prefab. MenuInit resolves it in Awake,
			// which instantiates the prefab.
			ToSinglePrefab<EntityRootView>(EntityRootViewPrefab.gameObject);

			// NonLazy creates the controller at container start even if nothing injects it.
			InjectionUtils.ToSingleWithAllInterfaces<WindowSequenceController>(Container).NonLazy();

			ToSingleWithAllInterfaces<GameStarter>();
			ToSingleWithAllInterfaces<MatchmakingRequests>();
			ToSingleWithAllInterfaces<LobbyController>();
			ToSingleWithAllInterfaces<NotificationManager>();
			ToSingleWithAllInterfaces<NotificationWindowManager>();
			ToSingleWithAllInterfaces<PlayerUnitSelectionLoader>();
			ToSingleWithAllInterfaces<LockedUnitController>();
			ToSingleWithAllInterfaces<PlayerSelectedModificationsLoader>();
			ToSingleWithAllInterfaces<PlayerModificationsController>();

			// MenuInit resolves PlayerStateStorage and calls Initialize(true) on it right after
			// the UI is created.
			ToSingleWithAllInterfaces<PlayerStateStorage>();
			ToSingleWithAllInterfaces<PlayerModificationsStorage>();
			ToSingleWithAllInterfaces<PlayerInventoryStorage>();

			// This is the same type that MenuInit resolves as
			// Commands.UnitAction.ParametersCalculator, imported here through the
			// Commands.UnitAction using.
			ToSingleWithAllInterfaces<ParametersCalculator>();

			ToSingleWithAllInterfaces<AvailableGameModes>();
			ToSingleWithAllInterfaces<Model.GameTime>();
		}

		private void InstallEntityFactories()
		{
			// Each Factory<T> creates a new instance of its view prefab on every Create call,
			// unlike the ToSinglePrefab bindings.
			Container.BindFactory<RobotView, Factory<RobotView>>().FromPrefab(RobotViewPrefab);
			Container.BindFactory<HumanUnitView, Factory<HumanUnitView>>().FromPrefab(HumanUnitViewPrefab);
			Container.BindFactory<CropContainerView, Factory<CropContainerView>>().FromPrefab(CropContainerViewPrefab);

			// Bound on Container directly rather than through the helper, so only ViewFactory
			// itself is registered, as a single instance.
			Container.Bind<ViewFactory>().To<ViewFactory>().AsSingle();
			// With no To clause, the concrete Pool type is bound to itself as one shared instance.
			Container.Bind<View.UI.UIObjectOutline.Pool>().AsSingle();
		}

		private void InstallViews()
		{
			// MenuInit parents UI elements under this canvas with SetParent(canvas.transform,
			// false).
			ToSinglePrefab<Canvas>(CanvasPrefab.gameObject);

			ToSinglePrefab<Camera>(CameraPrefab.gameObject);

			ToSinglePrefab<Light>(LightPrefab.gameObject);

			ToSingleWithAllInterfaces<EntityViewPool>();

			// Bound from the serialized UIPlayerUnit field. That field must be assigned, because
			// .gameObject is read here.
			ToSinglePrefab<UIPlayerUnit>(UIPlayerUnit.gameObject);

			ToSingleWithAllInterfaces<ResourceSkinLoader>();
			// The two nested factory types are registered separately from their outer
			// ResourceSkinLoader.
			ToSingleWithAllInterfaces<ResourceSkinLoader.HumanSkinFactory>();
			ToSingleWithAllInterfaces<ResourceSkinLoader.ResourceSkinFactory>();

			ToSingleWithAllInterfaces<UxEffectFactory>();

			ToSingleWithAllInterfaces<MainMenuWindowFactories>();
			ToSingleWithAllInterfaces<WindowManager>();

			ToSingleWithAllInterfaces<SelectCharactersUx>();
			// Both variants are bound side by side; nothing in this installer chooses between
			// them.
			ToSingleWithAllInterfaces<SelectCharactersUxInTechnicalMode>();
		}

		private void InstallSignalProcessing()
		{
			// These two signals get no trigger binding here, unlike the others.
			Container.BindSignal<IsGettingHitSignal>();
			Container.BindSignal<IsHarpoonedSignal>();
			// From here on, each signal is paired with its Trigger binding, so senders can inject
			// the Trigger and fire the signal.
			Container.BindSignal<SelectGameModeSignal>();
			Container.BindTrigger<SelectGameModeSignal.Trigger>();
			Container.BindSignal<UnitsAreSelectedSignal>();
			Container.BindTrigger<UnitsAreSelectedSignal.Trigger>();
			Container.BindSignal<SelectModificationsSignal>();
			Container.BindTrigger<SelectModificationsSignal.Trigger>();
			Container.BindSignal<UpgradeEntitySignal>();
			Container.BindTrigger<UpgradeEntitySignal.Trigger>();
			Container.BindSignal<ClickedInventorySlotSignal>();
			Container.BindTrigger<ClickedInventorySlotSignal.Trigger>();
			Container.BindSignal<ClickedEntitySlotSignal>();
			Container.BindTrigger<ClickedEntitySlotSignal.Trigger>();
			Container.BindSignal<ClickedStartGameInLobbySignal>();
			Container.BindTrigger<ClickedStartGameInLobbySignal.Trigger>();
			Container.BindSignal<SendInvitationFromLobbySignal>();
			Container.BindTrigger<SendInvitationFromLobbySignal.Trigger>();
			Container.BindSignal<FriendAcceptedInvitationSignal>();
			Container.BindTrigger<FriendAcceptedInvitationSignal.Trigger>();
			Container.BindSignal<UpdateFriendAlianceInLobbySignal>();
			Container.BindTrigger<UpdateFriendAlianceInLobbySignal.Trigger>();
			Container.BindSignal<AcceptInvitationToBattleSignal>();
			Container.BindTrigger<AcceptInvitationToBattleSignal.Trigger>();
			Container.BindSignal<ShowHideNotificationIndicatorSignal>();
			Container.BindTrigger<ShowHideNotificationIndicatorSignal.Trigger>();
			Container.BindSignal<OnClickNotificationSignal>();
			Container.BindTrigger<OnClickNotificationSignal.Trigger>();
			Container.BindSignal<ShowActiveNotificationWindowSignal>();
			Container.BindTrigger<ShowActiveNotificationWindowSignal.Trigger>();
			Container.BindSignal<CloseActiveNotificationWindowSignal>();
			Container.BindTrigger<CloseActiveNotificationWindowSignal.Trigger>();
			Container.BindSignal<UpdatedPlayerStateSignal>();
			Container.BindTrigger<UpdatedPlayerStateSignal.Trigger>();
			Container.BindSignal<UICancelMatchmakingSignal>();
			Container.BindTrigger<UICancelMatchmakingSignal.Trigger>();
			Container.BindSignal<ShowPlayersFailedToStartSignal>();
			Container.BindTrigger<ShowPlayersFailedToStartSignal.Trigger>();
			Container.BindSignal<ShowSettingsWindowSignal>();
			Container.BindTrigger<ShowSettingsWindowSignal.Trigger>();
		}

		private void InstallControlls()
        {
			// These ids and values apply only when injecting into ActionTracker, so the bare int
			// bindings don't leak to other consumers.
			Container.Bind<int>().WithId("trackingInterval").FromInstance(60).WhenInjectedInto<ActionTracker>();
			Container.Bind<int>().WithId("periods").FromInstance(12).WhenInjectedInto<ActionTracker>();
			// ActionTracker is bound after the two id-tagged ints that are scoped to it.
			ToSingleWithAllInterfaces<ActionTracker>();
        }

		/// <summary>
		/// A thin wrapper, so that each call in the install methods needs only the type argument.
		/// </summary>
		private void ToSingleWithAllInterfaces<T>()
		{
			InjectionUtils.ToSingleWithAllInterfaces<T>(Container);
		}

		private void ToInstanceWithAllInterfaces<T>(T instance)
		{
			InjectionUtils.ToInstanceWithAllInterfaces<T>(Container, instance);
		}

		/// <summary>
		/// Callers pass the prefab's GameObject; T is the component type the binding exposes, for
		/// example Canvas or Camera.
		/// </summary>
		private void ToSinglePrefab<T>(Object prefab)
		{
			InjectionUtils.ToSinglePrefab<T>(Container, prefab);
		}

	}
}
