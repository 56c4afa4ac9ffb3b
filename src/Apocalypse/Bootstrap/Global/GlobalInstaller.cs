/*
 * Sets up the application-wide container. After recording the main thread and keeping the screen
 * awake, it registers logging and reporting, shared data, social, network, signal, HTTP, audio and
 * tutorial services. Most services become one shared instance, reachable through their own type
 * and every interface they implement. The reporting types are built eagerly instead. Network
 * channels and audio sources come from factories that make a new object on each call. The Install
 * steps only declare bindings, so their order does not decide when the instances are built.
 */
using Apocalypse.Reports;
using Apocalypse.Services;
using Apocalypse.Services.Common;
using Apocalypse.Services.Network;
using Apocalypse.Services.Network.Channels;
using Apocalypse.Signals;
using Apocalypse.Utils;
using Apocalypse.View.Entity;
using Apocalypse.View.Utils;
using Apocalypse.WebApi;
using Zenject;
using Service = Apocalypse.GameMenu.Service;

namespace Apocalypse.Bootstrap.Global
{
    public class GlobalInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            DebugData.SaveMainThreadReference();

            SetupGlobalSettings();
            InitLogs();
            InstallCommonData();
            InstallSocialServices();
            InstallNetwork();
            InstallSignals();
            InstallHttpApi();
            InstallAudio();

            ToSingleWithAllInterfaces<TutorialController>();
            ToSingleWithAllInterfaces<TutorialRequirements>();
            ToSingleWithAllInterfaces<PlayerExperienceRequirements>();
        }

        private void InstallAudio()
        {
            ToSingleWithAllInterfaces<SoundManager>();
            ToSingleWithAllInterfaces<AudioSourcePool>();
            // Each factory call creates a new AudioSourceObject on its own GameObject, placed
            // under a group object named Sounds.
            Container
                .BindFactory<AudioSourcePool.AudioSourceObject,
                    Zenject.Factory<AudioSourcePool.AudioSourceObject>>()
                .FromGameObject()
                .UnderGameObjectGroup("Sounds");
        }

        private static void SetupGlobalSettings()
        {
            // Unity's NeverSleep value keeps the device from dimming and locking the screen while
            // the app runs.
            UnityEngine.Screen.sleepTimeout = (int)UnityEngine.SleepTimeout.NeverSleep;
        }

        private void InitLogs()
        {
            ToSingleWithAllInterfaces<LogSettings>();
            // These types use AsCached plus NonLazy. The container builds each one at startup even
            // if nothing injects it, and one instance serves every interface it is bound under.
            ToCachedNonLazyWithInterfaces<ErrorReporter>();
            ToCachedNonLazyWithInterfaces<ApplicationPauseDetector>();
            ToCachedNonLazyWithInterfaces<BusinessEventReporter>();
            ToCachedNonLazyWithInterfaces<TechnicalMetricsReporter>();
            ToCachedNonLazyWithInterfaces<GameLogForPlayer>();
            ToCachedNonLazyWithInterfaces<GameLog>();
            ToCachedNonLazyWithInterfaces<TooManyLogsChecker>();
            ToCachedNonLazyWithInterfaces<AmplitudeAnalyticsAdapter>();
            // The logger is constructed here and registered as that ready-made instance, not built
            // by the container.
            InjectionUtils.ToInstanceWithAllInterfaces(Container, new Logger());
        }

        private void InstallSocialServices()
        {
            ToSingleWithAllInterfaces<AuthService>();
            // Unlike its neighbours, the push service is marked NonLazy, so it is created when the
            // container starts rather than on first injection.
            InjectionUtils.ToSingleWithAllInterfaces<LocalPushService>(Container)
                .NonLazy();
            ToSingleWithAllInterfaces<LeaderboardController>();
            ToSingleWithAllInterfaces<PlayerIdentifierStorage>();
            ToSingleWithAllInterfaces<GooglePlayServiceInitializer>();
            ToSingleWithAllInterfaces<AchievementReporter>();
        }

        private void InstallCommonData()
        {
            ToSingleWithAllInterfaces<RandomImplementation>();
            ToSingleWithAllInterfaces<GameSessionData>();
            ToSingleWithAllInterfaces<SceneLoader>();
            ToSingleWithAllInterfaces<KvStorage>();
        }

        private void InstallNetwork()
        {
            ToSingleWithAllInterfaces<ServerConnector>();
            ToSingleWithAllInterfaces<ServerMessenger>();
            ToSingleWithAllInterfaces<NetworkChannels>();
            ToSingleWithAllInterfaces<NetworkSessionHandler>();
            // Service is the alias for Apocalypse.GameMenu.Service, a different namespace from the
            // Services.Network.Service used on the neighbouring lines.
            ToSingleWithAllInterfaces<Service.NetworkInitializer>();
            ToSingleWithAllInterfaces<Services.Network.Service.RandomValueSynchronizer>();
            // Channels are bound as factories, so each Create produces a fresh channel instead of
            // sharing one.
            Container.BindFactory<MatchmakingChannel, MatchmakingChannel.Factory>();
            Container.BindFactory<GameTickChannel, GameTickChannel.Factory>();
            Container.BindFactory<DumpStateChannel, DumpStateChannel.Factory>();
            Container.BindFactory<SynchronizedBattleStartChannel, SynchronizedBattleStartChannel.Factory>();
            Container.BindFactory<BattleSessionChannel, BattleSessionChannel.Factory>();
            Container.BindFactory<BattleInvitationsChannel, BattleInvitationsChannel.Factory>();
            // Every signal is paired with its Trigger binding; code injects the trigger to fire
            // the signal that subscribers listen to.
            Container.BindSignal<OnAllPlayersReadyToStart>();
            Container.BindTrigger<OnAllPlayersReadyToStart.Trigger>();
            Container.BindSignal<Service.RequestMatchmakingSignal>();
            Container.BindTrigger<Service.RequestMatchmakingSignal.Trigger>();
            Container.BindSignal<Service.CancelMatchmakingSignal>();
            Container.BindTrigger<Service.CancelMatchmakingSignal.Trigger>();
            Container.BindSignal<Service.SuccessfulMatchmakingSignal>();
            Container.BindTrigger<Service.SuccessfulMatchmakingSignal.Trigger>();
            Container.BindSignal<Service.MatchmakingProgressSignal>();
            Container.BindTrigger<Service.MatchmakingProgressSignal.Trigger>();
            Container.BindSignal<Service.ReceivedInvitationSignal>();
            Container.BindTrigger<Service.ReceivedInvitationSignal.Trigger>();

            ToSingleWithAllInterfaces<Services.Network.Service.SynchronizedStartController>();
            ToSingleWithAllInterfaces<Service.FriendInvitationService>();
            ToSingleWithAllInterfaces<Services.Network.Service.MatchmakingService>();
        }

        private void InstallSignals()
        {
            // These application-wide signals include the blocking-message signal that MenuLoader
            // subscribes to.
            Container.BindSignal<SceneChangedSignal>();
            Container.BindTrigger<SceneChangedSignal.Trigger>();
            Container.BindSignal<ConfigLoadedSignal>();
            Container.BindTrigger<ConfigLoadedSignal.Trigger>();
            Container.BindSignal<NotifyOnDisposeSignal>();
            Container.BindTrigger<NotifyOnDisposeSignal.Trigger>();
            Container.BindSignal<Service.MenuStartGameSignal>();
            Container.BindTrigger<Service.MenuStartGameSignal.Trigger>();
            Container.BindSignal<ShowGameBlockingMessageSignal>();
            Container.BindTrigger<ShowGameBlockingMessageSignal.Trigger>();
        }

        private void InstallHttpApi()
        {
            ToSingleWithAllInterfaces<AuthApi>();
        }

        private void ToCachedNonLazyWithInterfaces<T>()
        {
            // AsCached keeps one instance per binding statement. The type and its interfaces share
            // this one statement, so they all resolve to the same object.
            Container.BindAllInterfacesAndSelf<T>().To<T>().AsCached().NonLazy();
        }

        private void ToSingleWithAllInterfaces<T>()
        {
            // The binder returned by InjectionUtils is dropped here, so callers of this helper
            // cannot add NonLazy.
            InjectionUtils.ToSingleWithAllInterfaces<T>(Container);
        }
    }
}
