// Stand-in for the game's server: the MQTT broker that the game's CommClient connects to, on loopback.
using System.Net;
using System.Net.Sockets;
using MQTTnet.Server;

namespace Apocalypse.ServerStandIn
{
    /// <summary>
    /// An MQTT broker on 127.0.0.1. Port 0 picks a free port, which Port then tells.
    /// </summary>
    public class MqttBroker
    {
        private readonly MqttServer _server;

        public MqttBroker(int port)
        {
            Port = port == 0 ? FreeLoopbackPort() : port;
            var options = new MqttServerOptionsBuilder()
                .WithDefaultEndpoint()
                .WithDefaultEndpointBoundIPAddress(IPAddress.Loopback)
                .WithDefaultEndpointBoundIPV6Address(IPAddress.IPv6Loopback)
                .WithDefaultEndpointPort(Port)
                .Build();
            _server = new MqttServerFactory().CreateMqttServer(options);
            _server.ClientSubscribedTopicAsync += ResendRetained;
        }

        /// <summary>
        /// Hands a new subscriber the retained messages its filter matches once more: a message
        /// retained while the subscription was on its way reaches it neither live nor retained.
        /// </summary>
        private async System.Threading.Tasks.Task ResendRetained(ClientSubscribedTopicEventArgs e)
        {
            var retained = await _server.GetRetainedMessagesAsync();
            foreach (var session in await _server.GetSessionsAsync())
            {
                if (session.Id != e.ClientId)
                {
                    continue;
                }
                foreach (var message in retained)
                {
                    if (MQTTnet.MqttTopicFilterComparer.Compare(message.Topic, e.TopicFilter.Topic) == MQTTnet.MqttTopicFilterCompareResult.IsMatch)
                    {
                        session.TryEnqueueApplicationMessage(message, out _);
                    }
                }
            }
        }

        public int Port { get; private set; }

        /// <summary>
        /// Forgets the retained messages of a topic and of the topics below it: a retained message
        /// without payload takes the place of each, which the broker keeps as none.
        /// </summary>
        public void DropRetained(string topic)
        {
            foreach (var message in _server.GetRetainedMessagesAsync().GetAwaiter().GetResult())
            {
                if (MQTTnet.MqttTopicFilterComparer.Compare(message.Topic, topic + "/#") == MQTTnet.MqttTopicFilterCompareResult.IsMatch)
                {
                    _server.UpdateRetainedMessageAsync(new MQTTnet.MqttApplicationMessage { Topic = message.Topic, Retain = true }).GetAwaiter().GetResult();
                }
            }
        }

        public void Start()
        {
            _server.StartAsync().GetAwaiter().GetResult();
        }

        public void Stop()
        {
            _server.StopAsync(new MqttServerStopOptions()).GetAwaiter().GetResult();
        }

        public static int FreeLoopbackPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint) listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
