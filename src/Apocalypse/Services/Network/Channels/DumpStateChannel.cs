/*
 * Passes every packet received on a game's dump topic to one public callback, and sends packets
 * out on the per-player form of the same topic.
 */
using System;
using Zenject;

namespace Apocalypse.Services.Network.Channels
{
    public class DumpStateChannel : NetworkChannel
    {
        /// <summary>
        /// Assigning the field replaces the current callback. It starts as a no-op, so packets that
        /// arrive before anyone assigns it are dropped.
        /// </summary>
        public Action<NetworkPacket> OnReceive = x => { };

        public DumpStateChannel(ServerMessenger serverMessenger) : base(serverMessenger)
        {
        }

        public override void OnReceivePacket(NetworkPacket packet)
        {
            OnReceive(packet);
        }
        
        public void SendMessage(NetworkPacket packet)
        {
            SendPacket(packet);
        }

        public override void SetGameId(Guid gameId)
        {
            string channelTopicBase = Apocalypse.NetClient.Channels.ServerGameDumpChannel(gameId);
            SetSendTopic(channelTopicBase);
            SetRecvTopics(channelTopicBase);
        }
        
        public class Factory : Factory<DumpStateChannel>
        {
        }
    }
}
