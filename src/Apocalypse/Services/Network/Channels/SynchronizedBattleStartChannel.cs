/*
 * Sends and receives battle-start sync packets for one game. SetGameId points both the send topic
 * and the receive topics at that game's sync topic. Incoming packets reach a single stored
 * handler.
 */
using System;
using Zenject;

namespace Apocalypse.Services.Network.Channels
{
    /// <summary>
    /// Exchanges SynchronizeBattleStartPacket on the game's sync topic.
    /// </summary>
    public class SynchronizedBattleStartChannel : NetworkChannel
    {
        /// <summary>
        /// Starts as a no-op so OnReceivePacket can invoke it without a null check.
        /// </summary>
        private Action<SynchronizeBattleStartPacket> _onReceivePacket = x => { };

        public SynchronizedBattleStartChannel(ServerMessenger serverMessenger) : base(serverMessenger)
        {
        }
        
        public void SubscribeOnReceive(Action<SynchronizeBattleStartPacket> onReceiveSessionPacket)
        {
            // Replaces any earlier handler. Removing that handler restores the empty default.
            _onReceivePacket = onReceiveSessionPacket;
        }

        public void UnsubscribeOnReceive(Action<SynchronizeBattleStartPacket> onReceiveSessionPacket)
        {
            // Removing the only handler leaves null, so the no-op is put back; passing a different
            // handler leaves the field unchanged.
            _onReceivePacket -= onReceiveSessionPacket;
            if (_onReceivePacket == null)
            {
                _onReceivePacket = x => { };
            }
        }

        public void Send(SynchronizeBattleStartPacket packet)
        {
            SendPacket(packet);
        }

        public override void OnReceivePacket(NetworkPacket packet)
        {
            // Packets of any other type arriving on this topic are silently ignored.
            if (packet is SynchronizeBattleStartPacket battleStartPacket)
            {
                _onReceivePacket(battleStartPacket);
            }
        }

        public override void SetGameId(Guid gameId)
        {
            string channelTopicBase = Apocalypse.NetClient.Channels.ServerGameSyncChannel(gameId);
            SetSendTopic(channelTopicBase);
            SetRecvTopics(channelTopicBase);
        }

        public class Factory : Factory<SynchronizedBattleStartChannel>
        {
        }
    }
}
