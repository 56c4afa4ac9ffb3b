/*
 * Routes packets between the communication client and per-topic handlers. Incoming TickPacket and
 * BattleCommandPacket messages go to their topic's callback at once, on whatever thread raises
 * MessageReceived; every other packet is queued per topic and delivered later from
 * ProfiledFixedTick. CommunicateTo must come first, since PlayerId, subscribing and sending all
 * use the client it sets. _sync guards both dictionaries, and each queue also has its own lock,
 * which is never held while waiting for _sync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.NetClient.Api.Client;
using Apocalypse.NetClient.Network;
using Apocalypse.Services;
using UnityEngine;

namespace Apocalypse.Services.Network
{
    public class ServerMessenger : ProfiledFixedTickable, IDisposable
    {
        private const QosLevel Level = QosLevel.AtLeastOnce;
        private const bool RetainFlag = false;

        private readonly LogSettings _logSettings;
        private ICommClient _client;
        /// <summary>
        /// Holds one callback per topic. A callback stays here after Unsubscribe and is replaced
        /// when its topic is subscribed again.
        /// </summary>
        private readonly Dictionary<string, Action<NetworkPacket>> _callbacksOnReceive = new Dictionary<string, Action<NetworkPacket>>();
        /// <summary>
        /// Holds one queue per topic for packets delivered on the fixed tick. When a topic has no
        /// queue, its non-immediate packets are logged and dropped.
        /// </summary>
        private readonly Dictionary<string, Queue<NetworkPacket>> _messagesFromServer = new Dictionary<string, Queue<NetworkPacket>>();
        private readonly object _sync = new object();

        public ServerMessenger(LogSettings logSettings)
        {
            _logSettings = logSettings;
        }

        public Guid PlayerId
        {
            get { return _client.PlayerId; }
        }

        public void Dispose()
        {
            if (_client != null)
            {
                _client.MessageReceived -= OnMessageReceived;
            }
        }

        protected override void ProfiledFixedTick()
        {
            CheckReceivedMessages();
        }

        public void CommunicateTo(ICommClient client)
        {
            _client = client;
            // Removing the handler before adding it keeps a repeat call with the same client from
            // attaching it twice.
            _client.MessageReceived -= OnMessageReceived;
            _client.MessageReceived += OnMessageReceived;
        }

        /// <summary>
        /// topics and callbacks are parallel arrays matched by index; a callbacks array shorter
        /// than topics throws part way, after the earlier topics are already registered here.
        /// Re-subscribing a topic replaces its callback but keeps its queue and any packets still
        /// waiting in it. The client subscription is sent after the lock is released.
        /// </summary>
        public void SubscribeToTopics(string[] topics, Action<NetworkPacket>[] callbacks)
        {
            var commChannels = new List<CommChannel>();

            lock (_sync)
            for (int i = 0; i < topics.Length; i++)
            {
                var topic = topics[i];
                _callbacksOnReceive[topic] = callbacks[i];
                if (!_messagesFromServer.ContainsKey(topic))
                {
                    _messagesFromServer.Add(topic, new Queue<NetworkPacket>());
                }
                commChannels.Add(new CommChannel(topic, QosLevel.AtLeastOnce));
            }

            _client.Subscribe(commChannels);
        }

        public void Unsubscribe(IEnumerable<string> topics)
        {
            var topicList = topics.ToList();
            // Packets that are queued but not yet delivered on these topics are discarded along
            // with their queues.
            _client.Unsubscribe(topicList);
            lock (_sync)
            {
                foreach (var topic in topicList)
                {
                    _messagesFromServer.Remove(topic);
                }
            }
        }

        public void NotifyDisconnectedClient()
        {
            if (_client != null)
            {
                ClientApi.Reset(_client);
            }
        }

        public void SendPacket(string topic, NetworkPacket packet)
        {
            if (_logSettings.IsToLogNetworkPackets)
            {
                // IsSpamPacket only suppresses logging; those packets are still sent.
                bool isSpam = IsSpamPacket(packet);
                if (!isSpam)
                {
                    string log = "Send: " + topic + " / " + packet;
                    GameLog.Write(GameLog.Category.Network, log);
                }
            }
            _client.Send(new CommChannel(topic, QosLevel.AtLeastOnce), packet, false);
        }

        private static bool IsSpamPacket(ATransportObject packet)
        {
            return packet is TickPacket || packet is DumpBattleStatePacket || packet is DumpBattleRaycastPacket;
        }

        private void OnMessageReceived(object sender, MessageReceivedEventArgs e)
        {
            string topic = e.Channel.Name;
            ATransportObject networkPacket = e.Message;

            if (_logSettings.IsToLogNetworkPackets)
            {
                bool isSpam = IsSpamPacket(e.Message);
                if (!isSpam)
                {
                    GameLog.Write(GameLog.Category.Network, "Received: " + topic + " / " + networkPacket);
                }
            }
            // Tick and battle command packets skip the queue. The dictionary indexer throws
            // KeyNotFoundException when the topic has no callback, and the callback itself runs
            // outside _sync.
            if (networkPacket is TickPacket || networkPacket is BattleCommandPacket)
            {
                Action<NetworkPacket> callback;
                lock (_sync)
                {
                    callback = _callbacksOnReceive[topic];
                }
                callback.Invoke((NetworkPacket) networkPacket);    
                return;
            }

            Queue<NetworkPacket> queue;
            lock (_sync)
            {
                if (!_messagesFromServer.TryGetValue(topic, out queue))
                {
                    Debug.LogError("received message with no subscription. topic: " + topic + " . Message " + networkPacket);
                    return;
                }
            }
            lock (queue)
            {
                queue.Enqueue((NetworkPacket)networkPacket);
            }
            
        }

        private void CheckReceivedMessages()
        {
            // Early exit when no topic is registered.
            if (_messagesFromServer.Count < 1)
                return;

            // Handlers run while _sync and the queue's lock are held, and packets of one topic are
            // handled in arrival order. A handler must not subscribe to a new topic or
            // unsubscribe, because that would change _messagesFromServer during enumeration.
            lock (_sync)
            foreach (var pair in _messagesFromServer)
            {
                var queue = pair.Value;
                if (queue.Count < 1)
                    continue;

                var topic = pair.Key;
                var handler = _callbacksOnReceive[topic];
                lock (queue)
                {
                    while (queue.Count > 0)
                    {
                        var message = queue.Dequeue();
                        handler(message);
                    }
                }
            }
        }
    }
}
