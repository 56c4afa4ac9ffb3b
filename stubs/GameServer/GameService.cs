// Stand-in for the game's server: the game service over MQTT (configs, profile, matchmaking, tick clock, command relay, start sync, state dumps).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Apocalypse.NetClient;
using Apocalypse.NetClient.Api;
using Apocalypse.NetClient.Api.Configuration;
using Apocalypse.NetClient.Api.Game;
using Apocalypse.NetClient.Api.Player;
using Apocalypse.NetClient.Messages.Game;
using Apocalypse.NetClient.Models.Game;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.NetClient.Network;
using Apocalypse.NetClient.Utils;
using Apocalypse.Services.Network;

namespace Apocalypse.ServerStandIn
{
    /// <summary>
    /// Answers the game's requests as its server would, through a CommClient of its own. Every
    /// handler runs under one lock, the tick clocks included.
    /// </summary>
    public class GameService
    {
        private static readonly Guid ServerId = new Guid("5e7e7000-0000-4000-8000-000000000001");

        private static readonly GameModeInfo[] Modes =
        {
            new GameModeInfo("practice", 3, 1, true, 1200),
            new GameModeInfo("pvp_1v1", 2, 1, false, 240),
            new GameModeInfo("pvp_2v2", 2, 2, false, 240),
            new GameModeInfo("pvp_2v2_cont", 2, 2, false, 240),
            new GameModeInfo("pvp_2v2_bots", 2, 2, true, 240),
            new GameModeInfo("pvp_1v1_bots", 2, 1, true, 240),
            new GameModeInfo("pvp_2v2_local", 2, 2, true, 240),
        };

        private readonly object _gate = new object();
        private readonly Dictionary<string, ATransportObject> _configs;
        private readonly PlayerStore _players;
        private readonly NetworkSettings _network;
        private readonly PracticeModeSettings _practice;
        private readonly GameSettings _game;
        private readonly int _battleSeconds;
        private readonly int _readyTimeoutMs;
        private readonly CommClient _client;
        private readonly Dictionary<Guid, Session> _sessions = new Dictionary<Guid, Session>();
        private readonly Random _random = new Random();

        public GameService(string mqttAddress, Dictionary<string, ATransportObject> configs, PlayerStore players, int readyTimeoutSeconds, int battleSeconds, ILogger logger)
        {
            _battleSeconds = battleSeconds;
            _configs = configs;
            _players = players;
            _network = (NetworkSettings) configs[typeof(NetworkSettings).FullName];
            _practice = (PracticeModeSettings) configs[typeof(PracticeModeSettings).FullName];
            _game = (GameSettings) configs[typeof(GameSettings).FullName];
            _readyTimeoutMs = readyTimeoutSeconds * 1000;
            _client = new CommClient(mqttAddress, "server_" + Guid.NewGuid(), ServerId, new DefaultSerializer(), logger);
            _client.MessageReceived += OnMessageReceived;
        }

        /// <summary>
        /// Told of each session that ends, with its game id.
        /// </summary>
        public event Action<Guid> SessionEnded;

        public void Start()
        {
            _client.Connect(ServerId, null, null);
            var topics = new[]
            {
                Channels.ServerConfigChannel, Channels.ServerPlayerChannel, Channels.ServerMetricsChannel, Channels.ServerGamesChannel,
                Channels.AddSimpleMatch(Channels.ServerBattleChannel), Channels.AddSimpleMatch(Channels.ServerSyncChannel), Channels.ClientEventsBasePath,
                Channels.AddSimpleMatch(Channels.ServerDumpChannel)
            };
            _client.Subscribe(topics.Select(x => new CommChannel(Channels.AddSimpleMatch(x), QosLevel.AtLeastOnce)).ToList());
        }

        public void Stop()
        {
            lock (_gate)
            {
                _sessions.Values.ToList().ForEach(EndSession);
            }

            _client.Disconnect();
        }

        private void OnMessageReceived(object sender, MessageReceivedEventArgs e)
        {
            var topic = e.Channel.Name.Split('/');
            Guid id;
            if (topic.Length < 3 || !Guid.TryParse(topic[2], out id))
            {
                return;
            }

            lock (_gate)
            {
                if (topic[0] == "cl")
                {
                    OnPlayerGone(id);
                }
                else if (topic[1] == "dump")
                {
                    OnDump(e.Message);
                }
                else if (topic.Length == 4)
                {
                    OnBattlePacket(id, Guid.Parse(topic[3]), e.Message);
                }
                else if (e.Message is IRequestMessage)
                {
                    OnRequest(id, (IRequestMessage) e.Message);
                }
                else if (e.Message is GameSessionStatePacket && ((GameSessionStatePacket) e.Message).GameSession == null)
                {
                    OnAbort(id);
                }
            }
        }

        private void OnRequest(Guid playerId, IRequestMessage request)
        {
            if (request is ConfigurationRequest)
            {
                var names = ((ConfigurationRequest) request).TypeNames ?? new List<string>();
                var typeName = ((ConfigurationRequest) request).TypeName;
                GeneralApi.SendResponse(_client, playerId, request, new ConfigurationResponse
                {
                    Config = typeName != null && _configs.ContainsKey(typeName) ? _configs[typeName] : null,
                    Configs = names.Where(_configs.ContainsKey).Distinct().ToDictionary(x => x, x => _configs[x])
                });
            }
            else if (request is UpdatePlayerRequest)
            {
                var profile = _players.Update(playerId, ((UpdatePlayerRequest) request).Profile);
                GeneralApi.SendResponse(_client, playerId, request, new PlayerProfileResponse { PlayerProfile = profile });
            }
            else if (request is FindGameRequest)
            {
                FindGame(playerId, (FindGameRequest) request);
            }
            else
            {
                GeneralApi.SendException(_client, playerId, request, new CommException(request.GetType().Name + " is not served"));
            }
        }

        private void FindGame(Guid playerId, FindGameRequest request)
        {
            var mode = Modes.FirstOrDefault(x => x.Name == request.GameMode);
            if (mode == null)
            {
                GeneralApi.SendException(_client, playerId, request, new CommException("Unknown game mode " + request.GameMode));
                return;
            }

            OnPlayerGone(playerId);
            var session = mode.HasBots ? null : _sessions.Values.FirstOrDefault(x => x.Mode == mode && !x.IsMatched);
            if (session == null)
            {
                session = new Session(mode);
                _sessions[session.Id] = session;
            }

            var playerData = request.PlayerData ?? new BattlePlayerData();
            playerData.PlayerId = playerId;
            session.Add(playerData, new PlayerInfo(_players.Get(playerId)), false);
            while (mode.HasBots && session.PlayerData.Count < mode.PlayerCount)
            {
                var group = _practice.BotGroups[session.Bots.Count % _practice.BotGroups.Length];
                var bot = new BattlePlayerData
                {
                    PlayerId = Guid.NewGuid(),
                    Units = group.BotNames.Select(x => new BattleUnitData { UnitId = x }).ToArray()
                };
                session.Add(bot, new PlayerInfo { Id = bot.PlayerId, Name = "Bot " + (session.Bots.Count + 1) }, true);
            }

            GeneralApi.SendResponse(_client, playerId, request, new GameSessionResponse { GameSessionState = session.State() });
            Publish(Channels.ServerGameSessionChannel(session.Id), session.State(), true);
            if (session.PlayerData.Count == mode.PlayerCount)
            {
                Match(session);
            }
        }

        private void Match(Session session)
        {
            session.IsMatched = true;
            var perTeam = session.Mode.PlayersInTeam;
            var seed = _random.Next();
            // Each team starts at its own end of the level, its players side by side. The level is centred on 0.
            var halfWidth = MapWidth(session.PlayerData.Count) / 2;
            for (var i = 0; i < session.PlayerData.Count; i++)
            {
                var x = -halfWidth + 3 + (2 * halfWidth - 6) * (i / perTeam) / (session.Mode.Teams - 1);
                session.PlayerData[i].StartPosition = new Coordinates { X = x, Y = 3 + 3 * (i % perTeam) };
            }
            Publish(Channels.ServerGameSessionInitChannel(session.Id), new SuccessfulMatchmakingPacket
            {
                GameId = session.Id,
                GameModeId = session.Mode.Id,
                MapData = new BattleMapData { Seed = seed, SeedStr = seed.ToString() },
                Players = session.Players,
                PlayerAliances = new BattlePlayerAliances
                {
                    Aliances = Enumerable.Range(0, session.Mode.Teams)
                        .Select(x => new BattleAlianceData { Players = session.PlayerData.Skip(x * perTeam).Take(perTeam).ToArray() })
                        .ToArray()
                }
            }, true);
            session.RandomSeed = _random.Next();
            var tickMs = (int) Math.Round(_network.ServerTickTime * 1000);
            session.Clock = new Timer(state => OnTick(session), null, tickMs, tickMs);
            session.ReadyTimeout = new Timer(state => OnReadyTimeout(session), null, _readyTimeoutMs, Timeout.Infinite);
        }

        /// <summary>
        /// The width of the level for this many players, picked as the game picks it from GameSettings.PvpMapSizes:
        /// the size made for them, else the largest made for fewer, else the smallest, else the view's width.
        /// </summary>
        private int MapWidth(int playerCount)
        {
            var sizes = _game.PvpMapSizes.OrderByDescending(x => x.PlayerCount).ToList();
            var size = sizes.FirstOrDefault(x => x.PlayerCount == playerCount) ?? sizes.FirstOrDefault(x => x.PlayerCount < playerCount) ?? sizes.LastOrDefault();
            return size != null ? size.Width : _game.ViewWidth;
        }

        private void OnTick(Session session)
        {
            lock (_gate)
            {
                if (!_sessions.ContainsKey(session.Id))
                {
                    return;
                }

                session.Tick++;
                Publish(Channels.ServerGameGameTickChannel(session.Id), new TickPacket { TickIndex = session.Tick }, false, QosLevel.AtMostOnce);
                if (session.EndTick > 0 && session.Tick > session.EndTick + TicksIn(5))
                {
                    EndSession(session);
                }
            }
        }

        private void OnBattlePacket(Guid gameId, Guid playerId, ATransportObject packet)
        {
            Session session;
            if (!_sessions.TryGetValue(gameId, out session) || !session.IsMatched)
            {
                return;
            }

            if (packet is ReadyToStartBattlePacket)
            {
                session.Ready.Add(playerId);
                if (!session.IsStarted && session.Humans.All(session.Ready.Contains))
                {
                    session.IsStarted = true;
                    session.ReadyTimeout.Dispose();
                    var startTick = session.Tick + TicksIn(1);
                    session.EndTick = startTick + TicksIn(_battleSeconds > 0 ? _battleSeconds : session.Mode.SecondsToPlay);
                    Publish(Channels.ServerGameSyncChannel(gameId), new AllPlayersReadyToStartBattlePacket
                    {
                        ServerTickToStart = startTick,
                        ServerTickToEnd = session.EndTick
                    });
                    StartDumping(session);
                }
            }
            else if (packet is RequestRandomSynchronizationPacket)
            {
                Publish(Channels.ServerGameBattleChannel(gameId), new RandomSynchronizationResponsePacket { Seed = session.RandomSeed });
            }
            else if (packet is BattleSessionPacket)
            {
                var command = packet as BattleCommandPacket;
                if (command != null)
                {
                    command.ExecutionTick = Math.Max(session.Tick + 1, command.SendTick + _network.DelayPlayerOrderServerTicks);
                }

                Publish(Channels.ServerGameBattleChannel(gameId), packet);
            }
        }

        /// <summary>
        /// With NetworkSettings.NumberOfTicksToDumpState above 0, opens a dumping session for each human player.
        /// </summary>
        private void StartDumping(Session session)
        {
            if (_network.NumberOfTicksToDumpState > 0)
            {
                foreach (var playerId in session.Humans)
                {
                    Publish(Channels.ServerGameDumpChannel(session.Id), new StartDumpingSessionPacket { PlayerId = playerId, GameId = session.Id });
                }
            }
        }

        /// <summary>
        /// Logs a client's dump; the dumps are not compared.
        /// </summary>
        private static void OnDump(ATransportObject packet)
        {
            var states = packet as DumpBattleStatePacket;
            var raycast = packet as DumpBattleRaycastPacket;
            if (states != null)
            {
                Console.WriteLine("Dump from {0}: end tick {1}, {2} states", states.PlayerId, states.EndTick, states.States != null ? states.States.Length : 0);
            }
            else if (raycast != null)
            {
                var data = raycast.DumpRaycastData;
                Console.WriteLine("Dump from {0}: raycast {1} from ({2}, {3}) along ({4}, {5}), max distance {6}", raycast.PlayerId, data.Index,
                    data.StartPoint.X, data.StartPoint.Z, data.Vector.X, data.Vector.Z, data.MaxDistance);
            }
        }

        private void OnReadyTimeout(Session session)
        {
            lock (_gate)
            {
                if (_sessions.ContainsKey(session.Id) && !session.IsStarted)
                {
                    Publish(Channels.ServerGameSyncChannel(session.Id), new BattleStartFailedPacket
                    {
                        MissingPlayers = session.Humans.Where(x => !session.Ready.Contains(x)).ToArray()
                    });
                    EndSession(session);
                }
            }
        }

        private void OnAbort(Guid gameId)
        {
            Session session;
            if (_sessions.TryGetValue(gameId, out session) && !session.IsStarted)
            {
                Publish(Channels.ServerGameSessionChannel(gameId), new GameSessionStatePacket(), true);
                EndSession(session);
            }
        }

        /// <summary>
        /// The player's will message or reset: it leaves a waiting session, or the battle it is in.
        /// </summary>
        private void OnPlayerGone(Guid playerId)
        {
            foreach (var session in _sessions.Values.Where(x => x.Humans.Contains(playerId) && !x.Left.Contains(playerId)).ToList())
            {
                if (!session.IsMatched)
                {
                    session.Remove(playerId);
                    Publish(Channels.ServerGameSessionChannel(session.Id), session.State(), true);
                }
                else
                {
                    session.Left.Add(playerId);
                    Publish(Channels.ServerGameBattleChannel(session.Id), new PlayerLeftBattleSessionPacket { GameId = session.Id, PlayerId = playerId });
                }

                if (session.Humans.All(session.Left.Contains))
                {
                    EndSession(session);
                }
            }
        }

        private void EndSession(Session session)
        {
            _sessions.Remove(session.Id);
            if (SessionEnded != null)
            {
                SessionEnded(session.Id);
            }
            if (session.Clock != null)
            {
                session.Clock.Dispose();
                session.ReadyTimeout.Dispose();
            }
        }

        private int TicksIn(int seconds)
        {
            return (int) Math.Ceiling(seconds / _network.ServerTickTime);
        }

        private void Publish(string topic, ATransportObject message, bool retain = false, QosLevel qos = QosLevel.AtLeastOnce)
        {
            _client.Send(new CommChannel(topic, qos), message, retain);
        }

        private class GameModeInfo
        {
            public readonly Guid Id;
            public readonly string Name;
            public readonly int Teams;
            public readonly int PlayersInTeam;
            public readonly bool HasBots;
            public readonly int SecondsToPlay;

            public GameModeInfo(string name, int teams, int playersInTeam, bool hasBots, int secondsToPlay)
            {
                Id = new Guid(MD5.HashData(Encoding.UTF8.GetBytes(name)));
                Name = name;
                Teams = teams;
                PlayersInTeam = playersInTeam;
                HasBots = hasBots;
                SecondsToPlay = secondsToPlay;
            }

            public int PlayerCount
            {
                get { return Teams * PlayersInTeam; }
            }
        }

        private class Session
        {
            public readonly Guid Id = Guid.NewGuid();
            public readonly GameModeInfo Mode;
            public readonly GameSession Info;
            public readonly List<PlayerInfo> Players = new List<PlayerInfo>();
            public readonly HashSet<Guid> Ready = new HashSet<Guid>();
            public readonly HashSet<Guid> Left = new HashSet<Guid>();
            public bool IsMatched;
            public bool IsStarted;
            public int Tick;
            public int EndTick;
            public int RandomSeed;
            public Timer Clock;
            public Timer ReadyTimeout;

            public Session(GameModeInfo mode)
            {
                Mode = mode;
                Info = new GameSession { Id = Id, GameModeId = mode.Id, MinPlayerCount = mode.PlayerCount, CreatedAt = DateTime.UtcNow };
            }

            public List<BattlePlayerData> PlayerData
            {
                get { return Info.PlayerData; }
            }

            public List<Guid> Bots
            {
                get { return Info.Bots; }
            }

            public IEnumerable<Guid> Humans
            {
                get { return PlayerData.Select(x => x.PlayerId).Where(x => !Bots.Contains(x)); }
            }

            public void Add(BattlePlayerData data, PlayerInfo info, bool isBot)
            {
                PlayerData.Add(data);
                Players.Add(info);
                if (isBot)
                {
                    Bots.Add(data.PlayerId);
                }
            }

            public void Remove(Guid playerId)
            {
                PlayerData.RemoveAll(x => x.PlayerId == playerId);
                Players.RemoveAll(x => x.Id == playerId);
            }

            public GameSessionStatePacket State()
            {
                return new GameSessionStatePacket { GameSession = Info, Players = Players };
            }
        }
    }
}
