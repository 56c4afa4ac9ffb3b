/*
 * Routes one game's battle traffic. Incoming packets are sorted into command packets and session
 * packets and fanned out to their subscribers. Outgoing packets of both kinds go out on a
 * per-player topic. SetGameId sets these topics and must run before sending, and before
 * NetworkChannels registers the channel for receiving.
 */
using System;
using Apocalypse.View.Entity;
using Zenject;

namespace Apocalypse.Services.Network.Channels
{
    public class BattleSessionChannel : NetworkChannel
    {
        /// <summary>
        /// Both handlers start as empty lambdas, so invoking them with no subscriber does nothing.
        /// Because += and -= make them multicast, every subscriber gets each packet.
        /// </summary>
        private Action<BattleCommandPacket> _onReceivePlayerCommand = x => { };
        private Action<BattleSessionPacket> _onReceiveSessionPacket = x => { };

        public BattleSessionChannel(ServerMessenger serverMessenger) : base(serverMessenger)
        {
        }

        public void SubscribeOnReceiveCommandPacket(Action<BattleCommandPacket> onReceivePlayerCommand)
        {
            _onReceivePlayerCommand += onReceivePlayerCommand;
        }

        public void UnsubscribeOnReceiveCommandPacket(Action<BattleCommandPacket> onReceivePlayerCommand)
        {
            _onReceivePlayerCommand -= onReceivePlayerCommand;
        }
        
        public void SubscribeOnReceiveSessionPacket(Action<BattleSessionPacket> onReceiveSessionPacket)
        {
            _onReceiveSessionPacket += onReceiveSessionPacket;
        }

        public void UnsubscribeOnReceiveSessionPacket(Action<BattleSessionPacket> onReceiveSessionPacket)
        {
            _onReceiveSessionPacket -= onReceiveSessionPacket;
        }

        public void SendBattleCommandPacket(BattleCommandPacket commandPacket)
        {
            DebugData.IsMainThread();
            SendPacket(commandPacket);
        }

        public void SendBattleSessionPacket(BattleSessionPacket battleSessionPacket)
        {
            DebugData.IsMainThread();
            SendPacket(battleSessionPacket);
        }

        public override void OnReceivePacket(NetworkPacket packet)
        {
            // The command packet check comes first, and a packet of neither kind is ignored.
            if (packet is BattleCommandPacket)
            {
                _onReceivePlayerCommand((BattleCommandPacket)packet);
            }
            else if (packet is BattleSessionPacket)
            {
                _onReceiveSessionPacket((BattleSessionPacket)packet);
            }
        }

        public override void SetGameId(Guid gameId)
        {
            // Sending uses a topic derived from this base and the local player's id, while
            // receiving listens on the base topic itself.
            string channelTopicBase = Apocalypse.NetClient.Channels.ServerGameBattleChannel(gameId);
            SetSendTopic(channelTopicBase);
            SetRecvTopics(channelTopicBase);
        }

        public class Factory : Factory<BattleSessionChannel>
        {
        }
    }
}
