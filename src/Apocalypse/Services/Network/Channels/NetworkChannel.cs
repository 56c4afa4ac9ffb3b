/*
 * Base for every channel. It holds the messenger, a per-player send topic and the receive topics,
 * and leaves packet handling and topic setup to subclasses through the two abstract methods.
 */
using System;
using Apocalypse.NetClient;

namespace Apocalypse.Services.Network.Channels
{
    public abstract class NetworkChannel
    {
        private readonly ServerMessenger _serverMessenger;
        private string _sendTopic;

        public abstract void OnReceivePacket(NetworkPacket packet);
        
        /// <summary>
        /// Null until a subclass calls SetRecvTopics. NetworkSessionHandler reads its Length when
        /// registering, so SetGameId must come first.
        /// </summary>
        public string[] RecvTopics { get; private set; }
        
        protected void SetSendTopic(string topicBase)
        {
            // The send topic combines the given base with the messenger's PlayerId, so each player
            // sends on its own topic.
            _sendTopic = Apocalypse.NetClient.Channels.GetCallingPlayerChannel(topicBase, _serverMessenger.PlayerId);
        }
        
        protected void SetRecvTopics(params string[] topics)
        {
            RecvTopics = topics;
        }

        protected void SendPacket(NetworkPacket packet)
        {
            _serverMessenger.SendPacket(_sendTopic, packet);
        }

        protected NetworkChannel(ServerMessenger serverMessenger)
        {
            _serverMessenger = serverMessenger;
        }

        public abstract void SetGameId(Guid gameId);
    }
}
