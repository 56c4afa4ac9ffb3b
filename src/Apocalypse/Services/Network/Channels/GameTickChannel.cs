using System;
using Zenject;

namespace Apocalypse.Services.Network.Channels
{
    /// <summary>
    /// Extracts the tick index from tick packets received for a game and hands it to one stored
    /// handler. Other packet types are ignored.
    /// </summary>
    public class GameTickChannel : NetworkChannel
    {
        private Action<int> _onReceiveTick = x => { };
        
        protected GameTickChannel(ServerMessenger serverMessenger) : base(serverMessenger)
        {
        }

        /// <summary>
        /// Subscribing replaces the previous handler rather than adding to it.
        /// </summary>
        public void SubsribeOnReceiveTick(Action<int> onReceiveTick)
        {
            _onReceiveTick = onReceiveTick;
        }
        
        public void UnsubsribeOnReceiveTick(Action<int> onReceiveTick)
        {
            // The argument is not compared: any call resets the handler to a no-op, whichever
            // handler is current.
            _onReceiveTick = x => { };
        }

        public override void OnReceivePacket(NetworkPacket packet)
        {
            if (packet is TickPacket tickPacket)
            {
                _onReceiveTick(tickPacket.TickIndex);
            }
        }

        public override void SetGameId(Guid gameId)
        {
            string channelTopicBase = Apocalypse.NetClient.Channels.ServerGameGameTickChannel(gameId);
            SetSendTopic(channelTopicBase);
            SetRecvTopics(channelTopicBase);
        }

        public class Factory : Factory<GameTickChannel>
        {
        }
    }
}
