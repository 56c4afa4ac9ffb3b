// Stand-in for the M2Mqtt client library's MqttClient: hands the MQTT work on to the MQTTnet package.
using System;
using System.Buffers;
using System.Collections;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet;
using MQTTnet.Protocol;
using uPLibrary.Networking.M2Mqtt.Exceptions;
using uPLibrary.Networking.M2Mqtt.Internal;
using uPLibrary.Networking.M2Mqtt.Messages;
using uPLibrary.Networking.M2Mqtt.Utility;

namespace uPLibrary.Networking.M2Mqtt
{
    public delegate void MqttMsgPublishEventHandler(object sender, MqttMsgPublishEventArgs e);

    public delegate void ConnectionClosedEventHandler(object sender, EventArgs e);

    /// <summary>
    /// Blocking MQTT client. Received messages and the closing of the link are raised in order on a
    /// dispatcher thread of their own, so a handler may publish without stalling the link.
    /// </summary>
    public class MqttClient
    {
        private const int TimeoutMs = 10000;

        private readonly string _host;
        private readonly int _port;
        private readonly IMqttClient _client;
        private readonly Queue _events = new Queue();
        private int _lastMessageId;

        public event MqttMsgPublishEventHandler MqttMsgPublishReceived;

        public event ConnectionClosedEventHandler ConnectionClosed;

        public MqttClient(string brokerHostName, int brokerPort)
        {
            _host = brokerHostName;
            _port = brokerPort;
            _client = new MqttClientFactory().CreateMqttClient();
            _client.ApplicationMessageReceivedAsync += OnMessageReceived;
            _client.DisconnectedAsync += OnDisconnected;
        }

        public bool IsConnected
        {
            get { return _client.IsConnected; }
        }

        public string ClientId { get; private set; }

        /// <summary>
        /// Connects and waits for the broker's answer, a MqttMsgConnack return code.
        /// </summary>
        public byte Connect(string clientId, string username, string password, bool willRetain, byte willQosLevel,
            bool willFlag, string willTopic, byte[] willMessage, bool cleanSession, ushort keepAlivePeriod)
        {
            var options = new MqttClientOptionsBuilder()
                .WithTcpServer(_host, _port)
                .WithClientId(clientId)
                .WithCredentials(username, password)
                .WithCleanSession(cleanSession)
                .WithKeepAlivePeriod(TimeSpan.FromSeconds(keepAlivePeriod))
                .WithTimeout(TimeSpan.FromMilliseconds(TimeoutMs));
            if (willFlag)
            {
                options.WithWillTopic(willTopic).WithWillPayload(willMessage ?? new byte[0])
                    .WithWillQualityOfServiceLevel(ToQos(willQosLevel)).WithWillRetain(willRetain);
            }

            MqttClientConnectResult result;
            try
            {
                result = Wait(_client.ConnectAsync(options.Build(), CancellationToken.None));
            }
            catch (Exception ex)
            {
                throw new MqttConnectionException("Exception connecting to the broker", ex);
            }

            if (result.ResultCode != MqttClientConnectResultCode.Success)
            {
                return ToReturnCode(result.ResultCode);
            }

            ClientId = clientId;
            new Thread(DispatchEvents) { IsBackground = true, Name = "M2Mqtt dispatcher " + clientId }.Start();
            return MqttMsgConnack.CONN_ACCEPTED;
        }

        public void Disconnect()
        {
            Wait(_client.DisconnectAsync(new MqttClientDisconnectOptions(), CancellationToken.None));
        }

        /// <summary>
        /// Blocks until MQTTnet finishes the publish (for QoS 1 or 2, until the broker acknowledges
        /// it), for up to TimeoutMs. M2Mqtt instead queues the message, returns its id at once and
        /// reports completion later through its published event.
        /// </summary>
        public ushort Publish(string topic, byte[] message, byte qosLevel, bool retain)
        {
            if (topic.IndexOf('#') >= 0 || topic.IndexOf('+') >= 0)
            {
                throw new MqttClientException(MqttClientErrorCode.TopicWildcard);
            }

            var applicationMessage = new MqttApplicationMessageBuilder()
                .WithTopic(topic)
                .WithPayload(message)
                .WithQualityOfServiceLevel(ToQos(qosLevel))
                .WithRetainFlag(retain)
                .Build();
            Wait(_client.PublishAsync(applicationMessage, CancellationToken.None));
            return NextMessageId();
        }

        /// <summary>
        /// Like Publish, this waits for the broker's answer instead of queueing the request as
        /// M2Mqtt does, and the QoS levels the broker grants are not passed back to the caller.
        /// </summary>
        public ushort Subscribe(string[] topics, byte[] qosLevels)
        {
            if (topics.Length == 0 || topics.Length != qosLevels.Length)
            {
                throw new MqttClientException(MqttClientErrorCode.WrongNumberOfTopicsAndQoS);
            }

            var options = new MqttClientSubscribeOptionsBuilder();
            for (var i = 0; i < topics.Length; i++)
            {
                options.WithTopicFilter(topics[i], ToQos(qosLevels[i]), false, false, MqttRetainHandling.SendAtSubscribe);
            }

            Wait(_client.SubscribeAsync(options.Build(), CancellationToken.None));
            return NextMessageId();
        }

        public ushort Unsubscribe(string[] topics)
        {
            if (topics.Length == 0)
            {
                throw new MqttClientException(MqttClientErrorCode.TopicsEmpty);
            }

            var options = new MqttClientUnsubscribeOptionsBuilder();
            foreach (var topic in topics)
            {
                options.WithTopicFilter(topic);
            }

            Wait(_client.UnsubscribeAsync(options.Build(), CancellationToken.None));
            return NextMessageId();
        }

        private Task OnMessageReceived(MqttApplicationMessageReceivedEventArgs e)
        {
            var message = e.ApplicationMessage;
            Enqueue(new DispatchedEvent(new MqttMsgPublishEventArgs(message.Topic, message.Payload.ToArray(),
                message.Dup, (byte) message.QualityOfServiceLevel, message.Retain)));
            return Task.CompletedTask;
        }

        private Task OnDisconnected(MqttClientDisconnectedEventArgs e)
        {
            if (e.ClientWasConnected)
            {
                Enqueue(new DispatchedEvent(null));
            }

            return Task.CompletedTask;
        }

        private void Enqueue(DispatchedEvent dispatchedEvent)
        {
            lock (_events)
            {
                _events.Enqueue(dispatchedEvent);
                Monitor.Pulse(_events);
            }
        }

        /// <summary>
        /// Runs from a successful connect until the link closes.
        /// </summary>
        private void DispatchEvents()
        {
            while (true)
            {
                DispatchedEvent next;
                lock (_events)
                {
                    while (_events.Count == 0)
                    {
                        Monitor.Wait(_events);
                    }

                    next = (DispatchedEvent) _events.Dequeue();
                }

                try
                {
                    if (next.Publish == null)
                    {
                        ConnectionClosed?.Invoke(this, EventArgs.Empty);
                        return;
                    }

                    MqttMsgPublishReceived?.Invoke(this, next.Publish);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(TraceLevel.Error, "Exception in an event handler: {0}", ex);
                }
            }
        }

        /// <summary>
        /// The id is only a local counter and never the packet identifier MQTTnet sends, whereas
        /// M2Mqtt returns the id of the packet it sent. Counter values 1, 65534 and 65535 give 2,
        /// 65535 and 1 (65535 % 65535 + 1), so 0 is never returned.
        /// </summary>
        private ushort NextMessageId()
        {
            return (ushort) (Interlocked.Increment(ref _lastMessageId) % ushort.MaxValue + 1);
        }

        private static T Wait<T>(Task<T> task)
        {
            Wait((Task) task);
            return task.Result;
        }

        private static void Wait(Task task)
        {
            try
            {
                if (!task.Wait(TimeoutMs))
                {
                    throw new MqttTimeoutException();
                }
            }
            catch (AggregateException ex)
            {
                throw new MqttCommunicationException(ex.InnerException);
            }
        }

        private static MqttQualityOfServiceLevel ToQos(byte qosLevel)
        {
            if (qosLevel > MqttMsgBase.QOS_LEVEL_EXACTLY_ONCE)
            {
                throw new MqttClientException(MqttClientErrorCode.QosNotAllowed);
            }

            return (MqttQualityOfServiceLevel) qosLevel;
        }

        /// <summary>
        /// Any MQTTnet code without a case here becomes CONN_REFUSED_SERVER_UNAVAILABLE, while
        /// M2Mqtt returns the broker's CONNACK return code unchanged.
        /// </summary>
        private static byte ToReturnCode(MqttClientConnectResultCode code)
        {
            switch (code)
            {
                case MqttClientConnectResultCode.UnsupportedProtocolVersion:
                    return MqttMsgConnack.CONN_REFUSED_PROT_VERS;
                case MqttClientConnectResultCode.ClientIdentifierNotValid:
                    return MqttMsgConnack.CONN_REFUSED_IDENT_REJECTED;
                case MqttClientConnectResultCode.BadUserNameOrPassword:
                    return MqttMsgConnack.CONN_REFUSED_USERNAME_PASSWORD;
                case MqttClientConnectResultCode.NotAuthorized:
                    return MqttMsgConnack.CONN_REFUSED_NOT_AUTHORIZED;
                default:
                    return MqttMsgConnack.CONN_REFUSED_SERVER_UNAVAILABLE;
            }
        }

        /// <summary>
        /// A received message, or with none the closing of the link.
        /// </summary>
        private class DispatchedEvent : InternalEvent
        {
            public readonly MqttMsgPublishEventArgs Publish;

            public DispatchedEvent(MqttMsgPublishEventArgs publish)
            {
                Publish = publish;
            }
        }
    }
}
