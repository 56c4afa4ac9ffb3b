/*
 * Ties the network services to the scene flow. Zenject calls Initialize once, which sets up the
 * channels. Each scene change then tears the matchmaking, invitation and synchronized-start
 * services down after a Battle scene and sets them up again on entering GameLobby. Dispose
 * unsubscribes and tears the services down one last time.
 */
using System;
using Apocalypse.Bootstrap;
using Apocalypse.Services.Network;
using Apocalypse.Services.Network.Channels;
using Apocalypse.Services.Network.Service;
using Apocalypse.Signals;
using Zenject;

namespace Apocalypse.GameMenu.Service
{
     public class NetworkInitializer : IInitializable, IDisposable
    {
        private readonly NetworkChannels _networkChannels;
        private readonly ServerMessenger _serverMessenger;
        private readonly SynchronizedStartController _synchronizedStartController;
        private readonly MatchmakingService _matchmakingService;
        private readonly FriendInvitationService _friendInvitationService;
        private readonly SceneChangedSignal _sceneChangedSignal;

        public NetworkInitializer(
            NetworkChannels networkChannels,
            ServerMessenger serverMessenger,
            SceneChangedSignal sceneChangedSignal,
            SynchronizedStartController synchronizedStartController,
            MatchmakingService matchmakingService,
            FriendInvitationService friendInvitationService)
        {
            _networkChannels = networkChannels;
            _serverMessenger = serverMessenger;
            _synchronizedStartController = synchronizedStartController;
            _matchmakingService = matchmakingService;
            _friendInvitationService = friendInvitationService;
            _sceneChangedSignal = sceneChangedSignal;

            // Detached in Dispose.
            _sceneChangedSignal.Event += OnSceneChangedSignal;
        }

        public void Dispose()
        {
            _sceneChangedSignal.Event -= OnSceneChangedSignal;

            DisposeServices();
        }

        /// <summary>
        /// Only the channels are set up here; the services wait for the GameLobby scene.
        /// </summary>
        public void Initialize()
        {
            _networkChannels.Initialize();
        }

        /// <summary>
        /// The two checks are independent and run in this order. Going from Battle to GameLobby
        /// first disposes and then initializes, so the services restart fresh. Going from Battle to
        /// any other scene only disposes them.
        /// </summary>
        private void OnSceneChangedSignal(SceneChangedSignal.Data data)
        {
            if (data.PreviousScene == Scene.Battle)
            {
                DisposeServices();
            }

            if (data.Scene == Scene.GameLobby)
            {
                InitializeServices();
            }
        }

        /// <summary>
        /// The server is told about the disconnect before the channels are unsubscribed and each
        /// service is disposed.
        /// </summary>
        private void DisposeServices()
        {
            _serverMessenger.NotifyDisconnectedClient();
            _networkChannels.Unsubscribe();
            _synchronizedStartController.Dispose();
            _matchmakingService.Dispose();
            _friendInvitationService.Dispose();
        }

        /// <summary>
        /// Each service gets the channel of its own type from NetworkChannels.
        /// </summary>
        private void InitializeServices()
        {
            var synchStartChannel = _networkChannels.GetChannel<SynchronizedBattleStartChannel>();
            var matchmakingChannel = _networkChannels.GetChannel<MatchmakingChannel>();
            var battleInvitationsChannel = _networkChannels.GetChannel<BattleInvitationsChannel>();

            _synchronizedStartController.Initialize(synchStartChannel);
            _matchmakingService.Initialize(matchmakingChannel);
            _friendInvitationService.Initialize(battleInvitationsChannel);
        }
    }
}
