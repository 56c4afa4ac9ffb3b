/*
 * Owns the set of channels used with the server and manages their registration. Initialize creates
 * one channel of each kind through its factory. SetGameId then points every channel at the given
 * game's topics and registers their receive topics with the session handler, and Unsubscribe
 * removes that registration. GetChannel looks a channel up by type for the services that use it.
 * Initialize must run before SetGameId or GetChannel, since both read the list it builds.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Services.Network.Channels;

namespace Apocalypse.Services.Network
{
    public class NetworkChannels
    {
        private readonly NetworkSessionHandler _sessionHandler;
        private readonly MatchmakingChannel.Factory _matchmakingChannelFactory;
        private readonly BattleSessionChannel.Factory _battleSessionChannelFactory;
        private readonly DumpStateChannel.Factory _dumpStateChannelFactory;
        private readonly SynchronizedBattleStartChannel.Factory _synchronizedStartBattleChannelFactory;
        private readonly GameTickChannel.Factory _tickChannelFactory;
        private readonly BattleInvitationsChannel.Factory _battleInvitationsChannelFactory;

        private List<NetworkChannel> _channels;
        /// <summary>
        /// True only between SetGameId and Unsubscribe. It keeps Unsubscribe from removing topics
        /// that were never registered, so a second Unsubscribe does nothing.
        /// </summary>
        private bool _areChannelsRegistered = false;

        public NetworkChannels(
            NetworkSessionHandler sessionHandler,
            MatchmakingChannel.Factory matchmakingChannelFactory,
            BattleSessionChannel.Factory battleSessionChannelFactory,
            DumpStateChannel.Factory dumpStateChannelFactory,
            BattleInvitationsChannel.Factory battleInvitationsChannelFactory,
            GameTickChannel.Factory tickChannelFactory,
            SynchronizedBattleStartChannel.Factory synchronizedStartBattleChannelFactory
        )
        {
            _sessionHandler = sessionHandler;
            _matchmakingChannelFactory = matchmakingChannelFactory;
            _battleSessionChannelFactory = battleSessionChannelFactory;
            _dumpStateChannelFactory = dumpStateChannelFactory;
            _battleInvitationsChannelFactory = battleInvitationsChannelFactory;
            _tickChannelFactory = tickChannelFactory;
            _synchronizedStartBattleChannelFactory = synchronizedStartBattleChannelFactory;
        }

        public void Unsubscribe()
        {
            if (_areChannelsRegistered)
            {
                _sessionHandler.UnregisterTopics(_channels);
                _areChannelsRegistered = false;    
            }
        }
        
        public void Initialize()
        {
            _channels = CreateChannels();
        }

        public void SetGameId(Guid gameId)
        {
            // Every channel gets its topics before registration, because RegisterChannels reads
            // RecvTopics, which stays null until SetGameId fills it.
            for (int i = 0; i < _channels.Count; i++)
            {
                _channels[i].SetGameId(gameId);
            }
            
            _sessionHandler.RegisterChannels(_channels);
            _areChannelsRegistered = true;
        }

        private List<NetworkChannel> CreateChannels()
        {
            var battleSessionChannel = _battleSessionChannelFactory.Create();
            var matchmakingChannel = _matchmakingChannelFactory.Create();
            var battleInvChannel = _battleInvitationsChannelFactory.Create();
            var tickChannel = _tickChannelFactory.Create();
            var syncBattleStartChannel = _synchronizedStartBattleChannelFactory.Create();
            var dumpChannel = _dumpStateChannelFactory.Create();
            
            // The list holds one instance per channel type, in this order. GetChannel returns the
            // first match, so GetChannel<NetworkChannel>() would return the matchmaking channel.
            var channels = new List<NetworkChannel>
            {
                matchmakingChannel,
                battleSessionChannel,
                battleInvChannel,
                tickChannel,
                syncBattleStartChannel,
                dumpChannel
            };

            return channels;
        }

        public T GetChannel<T>() where T : class
        {
            // Find tests each channel with "is T" in list order and yields null when none match,
            // so a type not in the list gives null.
            var channel = _channels.Find(x => x is T);
            return channel as T;
        }
    }
}
