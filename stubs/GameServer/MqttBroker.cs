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
        }

        public int Port { get; private set; }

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
