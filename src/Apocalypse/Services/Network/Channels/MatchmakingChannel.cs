/*
 * Receives matchmaking results and game session state updates for a game. Each packet is logged,
 * then dispatched by type to one of two handlers. The channel only listens, since SetGameId sets
 * two receive topics and no send topic. A packet of any other type raises
 * InvalidOperationException out of OnReceivePacket.
 */
using System;
using Apocalypse.NetClient.Messages.Game;
using UnityEngine;
using Zenject;

namespace Apocalypse.Services.Network.Channels
{
    public class MatchmakingChannel : NetworkChannel
    {
        public MatchmakingChannel(ServerMessenger serverMessenger) : base(serverMessenger)
        {
        }
        
        private Action<SuccessfulMatchmakingPacket> _onSuccessfulMatchmakingPacket = x => { };
        private Action<GameSessionStatePacket> _onGameSessionStateUpdate = x => { };

        /// <summary>
        /// Assignment replaces the handler, including the initial no-op, and the matching
        /// unsubscribe removes it with -=.
        /// </summary>
        public void OnReceiveMatchmakingResponse(Action<SuccessfulMatchmakingPacket> onSuccessfulMatchmakingPacket)
        {
            _onSuccessfulMatchmakingPacket = onSuccessfulMatchmakingPacket;
        }

        public void UnsubscribeOnReceiveMatchmakingResponse(
            Action<SuccessfulMatchmakingPacket> onSuccessfulMatchmakingPacket)
        {
            _onSuccessfulMatchmakingPacket -= onSuccessfulMatchmakingPacket;
        }

        public void OnGameSessionStateUpdate(Action<GameSessionStatePacket> onGameSessionStateUpdate)
        {
            _onGameSessionStateUpdate = onGameSessionStateUpdate;
        }

        public void UnsubscribeOnGameSessionStateUpdate(Action<GameSessionStatePacket> onGameSessionStateUpdate)
        {
            _onGameSessionStateUpdate -= onGameSessionStateUpdate;
        }

        public override void OnReceivePacket(NetworkPacket packet)
        {
            Debug.Log($"Received \"{packet}\"");
            
            // Each match returns early, so the throw below is reached only for packets of neither
            // type.
            if (packet is SuccessfulMatchmakingPacket matchmakingPacket)
            {
                _onSuccessfulMatchmakingPacket(matchmakingPacket);
                return;
            }

            if (packet is GameSessionStatePacket gameSessionChangePacket)
            {
                _onGameSessionStateUpdate(gameSessionChangePacket);
                return;
            }

            throw new InvalidOperationException($"Unhandled message: {packet}");
        }

        public override void SetGameId(Guid gameId)
        {
            // Packets from both topics reach the same OnReceivePacket, so dispatch depends only on
            // the packet's type, not on which topic it came from.
            SetRecvTopics(
                Apocalypse.NetClient.Channels.ServerGameSessionChannel(gameId), 
                Apocalypse.NetClient.Channels.ServerGameSessionInitChannel(gameId)
            );
        }
        
        public class Factory : Factory<MatchmakingChannel>
        {
        }
    }
}
