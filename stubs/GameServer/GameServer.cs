// Stand-in for the game's server: the broker, the HTTP endpoints and the game service, started and stopped together.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Apocalypse.NetClient.Network;
using Apocalypse.NetClient.Utils;
using Newtonsoft.Json.Linq;

namespace Apocalypse.ServerStandIn
{
    /// <summary>
    /// Settings, from "--Name value" arguments. A port of 0 picks a free one.
    /// </summary>
    public class GameServerSettings
    {
        public int MqttPort = 1883;
        public int HttpPort = 8080;
        public string ConfigsPath = Path.Combine(AppContext.BaseDirectory, "data", "configs.json");
        // Under the 30 s the game's client waits for the other players, so its verdict reaches a client still waiting.
        public int ReadyTimeoutSeconds = 20;
        // How long a battle lasts, in seconds; 0 keeps each game mode's own length.
        public int BattleSeconds;
        // The file the registered players are kept in across restarts; none keeps them in memory only.
        public string PlayersPath;

        public static GameServerSettings FromArgs(string[] args)
        {
            var settings = new GameServerSettings();
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                var field = typeof(GameServerSettings).GetField(args[i].TrimStart('-'));
                if (field == null)
                {
                    throw new ArgumentException("Unknown setting " + args[i]);
                }

                field.SetValue(settings, Convert.ChangeType(args[i + 1], field.FieldType, CultureInfo.InvariantCulture));
            }

            return settings;
        }
    }

    /// <summary>
    /// The server on 127.0.0.1, for the host and tests in-process or alone through Program.
    /// </summary>
    public class GameServer : IDisposable
    {
        private readonly MqttBroker _broker;
        private readonly AuthEndpoints _auth;
        private readonly GameService _service;

        public GameServer(GameServerSettings settings)
        {
            var players = new PlayerStore(settings.PlayersPath);
            _broker = new MqttBroker(settings.MqttPort);
            _auth = new AuthEndpoints(settings.HttpPort, players);
            _service = new GameService(MqttAddress, LoadConfigs(settings.ConfigsPath), players, settings.ReadyTimeoutSeconds, settings.BattleSeconds, new ConsoleLogger());
            // A client that starts later must not take an ended session's init or state.
            _service.SessionEnded += id => _broker.DropRetained(Apocalypse.NetClient.Channels.ServerGameSessionChannel(id));
        }

        public int MqttPort
        {
            get { return _broker.Port; }
        }

        public int HttpPort
        {
            get { return _auth.Port; }
        }

        /// <summary>
        /// The address to hand the game's CommClient, "127.0.0.1:port".
        /// </summary>
        public string MqttAddress
        {
            get { return "127.0.0.1:" + MqttPort; }
        }

        /// <summary>
        /// The base of the auth endpoints, "http://127.0.0.1:port".
        /// </summary>
        public string HttpAddress
        {
            get { return "http://127.0.0.1:" + HttpPort; }
        }

        public void Start()
        {
            _broker.Start();
            _auth.Start();
            _service.Start();
        }

        public void Stop()
        {
            _service.Stop();
            _auth.Stop();
            _broker.Stop();
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>
        /// Reads data/configs.json: each key is the full name of a config type, each value its
        /// fields.
        /// </summary>
        public static Dictionary<string, ATransportObject> LoadConfigs(string path)
        {
            var configs = new Dictionary<string, ATransportObject>();
            foreach (var property in JObject.Parse(File.ReadAllText(path)).Properties())
            {
                var type = typeof(ATransportObject).Assembly.GetType(property.Name, true);
                configs[property.Name] = (ATransportObject) property.Value.ToObject(type);
            }

            return configs;
        }

        private class ConsoleLogger : ILogger
        {
            public void Debug(string format, params object[] args)
            {
            }

            public void Info(string format, params object[] args)
            {
            }

            public void Warning(string format, params object[] args)
            {
                Console.Error.WriteLine("Warning: " + string.Format(format, args));
            }

            public void Error(string format, params object[] args)
            {
                Console.Error.WriteLine("Error: " + string.Format(format, args));
            }

            public void Exception(Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
        }
    }
}
