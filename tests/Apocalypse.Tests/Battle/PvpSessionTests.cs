/*
 * Runs pvp battle sessions between clients built in this process and a GameServer started with
 * both ports given as 0. Each Client owns a DiContainer with the network services, signals and
 * channels bound. It connects to the server and writes what it receives into public lists and
 * fields: the match, matchmaking progress, start data, players who left, random verifications and
 * business reports. Nothing moves on its own: Pump ticks every client in _clients until a
 * condition holds, so a client that must make progress has to be in that list. Tests match two
 * clients with Matched, call StartBattle on each, then pump until the start or report they expect
 * arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Apocalypse.GameMenu.Service;
using Apocalypse.GameMenu.UI;
using Apocalypse.Host;
using Apocalypse.NetClient;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.NetClient.Network;
using Apocalypse.Reports;
using Apocalypse.ServerStandIn;
using Apocalypse.Services;
using Apocalypse.Services.Common;
using Apocalypse.Services.Metrics;
using Apocalypse.Services.Network;
using Apocalypse.Services.Network.Channels;
using Apocalypse.Services.Network.Service;
using Apocalypse.Signals;
using Apocalypse.Tests.Boot;
using Xunit;
using Zenject;

namespace Apocalypse.Tests.Battle
{
    /// <summary>
    /// Job 3: two clients in one pvp session, each wired as GlobalInstaller wires the network, against
    /// the server stand-in on loopback.
    /// </summary>
    public class PvpSessionTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each fact, so every test gets its own server, started in
        /// the constructor and stopped in Dispose. Only this server sets ReadyTimeoutSeconds; the
        /// one made in APlayerWhoQuitsTheBattleIsReportedToTheOther leaves it unset.
        /// </summary>
        private readonly GameServer _server = new GameServer(new GameServerSettings { MqttPort = 0, HttpPort = 0, ReadyTimeoutSeconds = 2 });
        /// <summary>
        /// Pump ticks every client in this list and Dispose disposes them, so a client made outside
        /// Matched must be added here by hand.
        /// </summary>
        private readonly List<Client> _clients = new List<Client>();

        public PvpSessionTests()
        {
            // The server starts first, then DebugData is reset and an empty "menu" scene is
            // loaded, with one frame run so the queued load is played out before any client
            // exists.
            _server.Start();
            Apocalypse.View.Entity.DebugData.Reset();
            UnityEngine.EngineHost.RegisterScene("menu", () => { });
            UnityEngine.SceneManagement.SceneManager.LoadScene("menu");
            UnityEngine.EngineHost.RunFrames(1);
        }

        public void Dispose()
        {
            // Clients are disposed before the server stops, so each one disconnects while the
            // server is still running.
            _clients.ForEach(x => x.Dispose());
            _server.Stop();
            // A scene load the battle start queued (back to the lobby) is played out here, not in
            // a later test.
            UnityEngine.EngineHost.RunFrames(1);
        }

        [Fact]
        public void TwoClientsStartInStep()
        {
            var a = Matched(out var b);

            a.StartBattle(true);
            b.StartBattle(true);
            // Start is set on each client only when its own container fires
            // OnAllPlayersReadyToStart.
            Pump(() => a.Start.HasValue && b.Start.HasValue);

            // Equal start data and equal random state show both clients were seeded alike; drawing
            // one value from each then shows they also advance alike.
            Assert.Equal(a.Start, b.Start);
            Assert.Equal(a.Random.GetState(), b.Random.GetState());
            Assert.Equal(a.Random.Range(0, 1000), b.Random.Range(0, 1000));
            // Both clients verify the same command name and value. The test waits until each has
            // counted two VerifyClientRandomPacket arrivals, then checks that neither reported
            // Desync.
            a.Synchronizer.VerifyRandomWithCommand("Move", 40);
            b.Synchronizer.VerifyRandomWithCommand("Move", 40);
            Pump(() => a.Verifications >= 2 && b.Verifications >= 2);
            Assert.DoesNotContain("Desync", a.Reports.Concat(b.Reports));
        }

        [Fact]
        public void APlayerWhoQuitsTheBattleIsReportedToTheOther()
        {
            // This test uses its own server, stopped by the using block even when an assert
            // throws; the class's _server is not used here.
            using (var server = new GameServer(new GameServerSettings { MqttPort = 0, HttpPort = 0 }))
            {
                var host = HostSession.NewPlayer(server);
                var other = MatchedWith(host, server);
                _clients.Add(other);
                other.StartBattle(true);
                // RunUntil drives the host's frames while the lambda ticks the other client,
                // because Pump never ticks the host.
                Assert.True(host.RunUntil(() => { other.Tick(); return other.Start.HasValue; }, 3000));

                // The host's quit: the engine destroys the game's contexts, and their containers dispose what they made.
                host.Dispose();
                // Only other is in _clients, so Pump ticks it alone until a
                // PlayerLeftBattleSessionPacket has been recorded.
                Pump(() => other.Left.Count > 0);
                // Left must hold exactly the match's players other than this client, in match
                // order; in a 1x1 match that is only the host's id.
                Assert.Equal(other.Match.Players.Select(x => x.Id).Where(x => x != other.Connector.Client.PlayerId), other.Left);
            }
        }

        /// <summary>
        /// A second client in this process, matched into a pvp 1x1 session with the host's player, who starts it from the lobby.
        /// </summary>
        internal static Client MatchedWith(GameHost host, GameServer server)
        {
            // The host must first show its pvp 1v1 start button. The second client then connects
            // while host frames keep running.
            Assert.True(host.RunUntil(() => host.List().Contains("button pvp_1v1/StartButton"), 3000));
            var other = new Client(server);
            Assert.True(host.RunUntil(() => { other.Tick(); return other.Connector.Client.IsConnected; }, 1000));
            // The host's click and the client's request go out one after the other; the match
            // arrives while RunUntil runs the host and ticks the client.
            host.Execute("click pvp_1v1/StartButton", _ => { });
            other.RequestMatch(LegacyGameMode.PvP1X1);
            Assert.True(host.RunUntil(() => { other.Tick(); return other.Match != null; }, 1000));
            return other;
        }

        [Fact]
        public void ClientRandomsThatPartAreReportedAsDesync()
        {
            var a = Matched(out var b);
            a.StartBattle(true);
            b.StartBattle(true);
            Pump(() => a.Start.HasValue && b.Start.HasValue);

            // One extra draw on a puts its random state ahead of b's, so both verifies compare
            // different values and both clients must report Desync.
            a.Random.Range(0, 10);
            a.Synchronizer.VerifyRandomWithCommand("Attack", 60);
            b.Synchronizer.VerifyRandomWithCommand("Attack", 60);
            Pump(() => a.Reports.Contains("Desync") && b.Reports.Contains("Desync"));
        }

        [Fact]
        public void StartFailsWhenAPlayerNeverGetsReady()
        {
            var a = Matched(out var b);

            a.StartBattle(true);
            // b sets up its channels but never sends ready, so a's start controller ends with a
            // list of players who failed to start instead of Start data.
            b.StartBattle(false);
            Pump(() => a.StartController.GetWereFailedToStartPlayers() != null);

            // The list must name exactly b, by the name a's match gave it; a must also report the
            // failure and never receive Start.
            Assert.Equal(new[] { a.NameOf(b) }, a.StartController.GetWereFailedToStartPlayers());
            Assert.Contains("Failed to start - not all players started", a.Reports);
            Assert.Null(a.Start);
        }

        /// <summary>
        /// Creates two clients on the class server and waits for both to connect. It requests pvp
        /// 1x1 for each and returns a, with b as the out value; both are already in _clients.
        /// </summary>
        private Client Matched(out Client b)
        {
            var a = new Client(_server);
            b = new Client(_server);
            _clients.Add(a);
            _clients.Add(b);
            var clients = new[] { a, b };
            Pump(() => clients.All(x => x.Connector.Client.IsConnected));
            a.RequestMatch(LegacyGameMode.PvP1X1);
            b.RequestMatch(LegacyGameMode.PvP1X1);
            // The session's state of two players may come after the match.
            Pump(() => clients.All(x => x.Match != null) && clients[1].Progress.LastOrDefault() == 2);
            // A shared game id shows both clients were matched into one session.
            Assert.Equal(a.Match.GameId, b.Match.GameId);
            return a;
        }

        /// <summary>
        /// done is checked before the first tick, so a condition that is already true returns at
        /// once. Otherwise every client in _clients is ticked, with 5 ms of sleep between rounds,
        /// and after fifteen seconds of wall time the assert fails with "timed out".
        /// </summary>
        private void Pump(Func<bool> done)
        {
            var until = DateTime.UtcNow.AddSeconds(15);
            while (!done())
            {
                Assert.True(DateTime.UtcNow < until, "timed out");
                _clients.ForEach(x => x.Tick());
                Thread.Sleep(5);
            }
        }

        /// <summary>
        /// One game client: the network part of GlobalInstaller and the battle's room service, with
        /// business reports recorded instead of sent.
        /// </summary>
        internal class Client : IDisposable, IBusinessEventReporter, IProfileDataReporter
        {
            private readonly DiContainer _container = new DiContainer();
            /// <summary>
            /// Every event name or action passed to the reporter methods below, in call order.
            /// </summary>
            public readonly List<string> Reports = new List<string>();
            /// <summary>
            /// Ids from PlayerLeftBattleSessionPacket, recorded only once StartBattle has
            /// subscribed.
            /// </summary>
            public readonly List<Guid> Left = new List<Guid>();
            /// <summary>
            /// PlayerCount of each MatchmakingProgressSignal, in arrival order.
            /// </summary>
            public readonly List<int> Progress = new List<int>();
            /// <summary>
            /// Last successful match; it stays null until one arrives, and NameOf and StartBattle
            /// read it.
            /// </summary>
            public SuccessfulMatchmakingSignal.Data Match;
            /// <summary>
            /// Set only when OnAllPlayersReadyToStart fires; it stays null when the start fails.
            /// </summary>
            public OnAllPlayersReadyToStart.Data? Start;
            /// <summary>
            /// Count of VerifyClientRandomPacket received on the battle channel since StartBattle.
            /// </summary>
            public int Verifications;

            public Client(GameServer server)
            {
                var c = _container;
                // NetworkSettings come from the same config file the server loads, looked up by
                // the type's full name.
                var settings = (NetworkSettings) GameServer.LoadConfigs(new GameServerSettings().ConfigsPath)[typeof(NetworkSettings).FullName];
                c.Bind<NetworkSettings>().FromInstance(settings);
                // This object is the business and profile reporter, so the services' reports land
                // in Reports.
                c.Bind<IBusinessEventReporter>().FromInstance(this);
                c.Bind<IProfileDataReporter>().FromInstance(this);
                c.Bind<Apocalypse.Utils.ILogger>().FromInstance(new Apocalypse.Utils.Logger());
                // Each signal is bound together with its trigger: services fire through the
                // trigger, and the test subscribes on the signal.
                Signal<ConfigLoadedSignal, ConfigLoadedSignal.Trigger>();
                Signal<SceneChangedSignal, SceneChangedSignal.Trigger>();
                Signal<OnAllPlayersReadyToStart, OnAllPlayersReadyToStart.Trigger>();
                Signal<RequestMatchmakingSignal, RequestMatchmakingSignal.Trigger>();
                Signal<CancelMatchmakingSignal, CancelMatchmakingSignal.Trigger>();
                Signal<SuccessfulMatchmakingSignal, SuccessfulMatchmakingSignal.Trigger>();
                Signal<MatchmakingProgressSignal, MatchmakingProgressSignal.Trigger>();
                Signal<ReceivedInvitationSignal, ReceivedInvitationSignal.Trigger>();
                foreach (var type in new[] { typeof(LogSettings), typeof(ServerConnector), typeof(ServerMessenger), typeof(NetworkChannels), typeof(NetworkSessionHandler),
                    typeof(RandomValueSynchronizer), typeof(RandomImplementation), typeof(GameSessionData), typeof(Apocalypse.Bootstrap.SceneLoader),
                    typeof(SynchronizedStartController), typeof(FriendInvitationService), typeof(MatchmakingService) })
                {
                    // Each type is bound as a single instance under itself and all its interfaces,
                    // so a service injected by interface and a test resolving the concrete type
                    // get the same object.
                    c.Bind(type.GetInterfaces().Concat(new[] { type }).ToArray()).To(type).AsSingle();
                }

                c.BindFactory<MatchmakingChannel, MatchmakingChannel.Factory>();
                c.BindFactory<GameTickChannel, GameTickChannel.Factory>();
                c.BindFactory<DumpStateChannel, DumpStateChannel.Factory>();
                c.BindFactory<SynchronizedBattleStartChannel, SynchronizedBattleStartChannel.Factory>();
                c.BindFactory<BattleSessionChannel, BattleSessionChannel.Factory>();
                c.BindFactory<BattleInvitationsChannel, BattleInvitationsChannel.Factory>();

                // Handlers are attached before anything connects, so no match, progress or start
                // fired later is missed.
                c.Resolve<SuccessfulMatchmakingSignal>().Event += x => Match = x;
                c.Resolve<MatchmakingProgressSignal>().Event += x => Progress.Add(x.PlayerCount);
                c.Resolve<OnAllPlayersReadyToStart>().Event += x => Start = x;
                // Fires the PracticeModeSettings entry of the same config file as a loaded config.
                c.Resolve<ConfigLoadedSignal.Trigger>().Fire(new ConfigLoadedSignal.Data { Config = GameServer.LoadConfigs(new GameServerSettings().ConfigsPath)[typeof(PracticeModeSettings).FullName] });
                // Resolved only so that it is created before the connection is set up.
                c.Resolve<NetworkSessionHandler>();
                // Two new guids are passed on every construction; the player id used below is read
                // back from Connector.Client.
                Connector.SetupConnection(server.MqttAddress, Guid.NewGuid(), Guid.NewGuid(), 1f);
                // Subscribes to this player's events channel with at-least-once QoS.
                Connector.Connect(new CommChannel(Channels.PlayerEventsChannel(Connector.Client.PlayerId), QosLevel.AtLeastOnce), new Apocalypse.NetClient.Api.Client.ClientResetEvent());
                // Channels are initialized after the connect call; the start controller and the
                // matchmaking service get their channels only after that.
                Channels_.Initialize();
                c.Resolve<SynchronizedStartController>().Initialize(Channels_.GetChannel<SynchronizedBattleStartChannel>());
                c.Resolve<MatchmakingService>().Initialize(Channels_.GetChannel<MatchmakingChannel>());
            }

            /// <summary>
            /// Each read resolves the bound single, so repeated reads return the same objects.
            /// </summary>
            public ServerConnector Connector => _container.Resolve<ServerConnector>();
            public RandomImplementation Random => _container.Resolve<RandomImplementation>();
            public RandomValueSynchronizer Synchronizer => _container.Resolve<RandomValueSynchronizer>();
            public SynchronizedStartController StartController => _container.Resolve<SynchronizedStartController>();
            private NetworkChannels Channels_ => _container.Resolve<NetworkChannels>();

            /// <summary>
            /// Looks up other's name in this client's Match; it throws if Match is null or the id
            /// does not appear exactly once.
            /// </summary>
            public string NameOf(Client other) => Match.Players.Single(x => x.Id == other.Connector.Client.PlayerId).Name;

            /// <summary>
            /// Fires a matchmaking request carrying this player's id and one Unit_Rifleman.
            /// </summary>
            public void RequestMatch(LegacyGameMode mode)
            {
                _container.Resolve<RequestMatchmakingSignal.Trigger>().Fire(new RequestMatchmakingSignal.Data
                {
                    LegacyGameMode = mode,
                    PlayersData = new BattlePlayerData { PlayerId = Connector.Client.PlayerId, Units = new[] { new BattleUnitData { UnitId = "Unit_Rifleman" } } }
                });
            }

            /// <summary>
            /// What BattleGameController and BattleServiceInitializer do with the session's
            /// channels; a client that is not ready never reports ready.
            /// </summary>
            public void StartBattle(bool ready)
            {
                var playerId = Connector.Client.PlayerId;
                var session = _container.Resolve<GameSessionData>();
                // The session is set up from Match, so StartBattle must follow a successful match.
                session.Setup(playerId, LegacyGameMode.PvP1X1, Match, 0f);
                var battleChannel = Channels_.GetChannel<BattleSessionChannel>();
                // The verification counter is subscribed before InitializeForBattle and the Left
                // handler after it; both see every session packet on this channel.
                battleChannel.SubscribeOnReceiveSessionPacket(x => Verifications += x is VerifyClientRandomPacket ? 1 : 0);
                Synchronizer.InitializeForBattle(battleChannel);
                battleChannel.SubscribeOnReceiveSessionPacket(x => { if (x is PlayerLeftBattleSessionPacket left) Left.Add(left.PlayerId); });
                if (ready)
                {
                    // Ready is sent only from RequestSynchronization's callback, after the random
                    // synchronization has been requested.
                    Synchronizer.RequestSynchronization(() => StartController.SendReadyToStart(playerId));
                }
            }

            /// <summary>
            /// Pump and the host's RunUntil loops call this to drive the client: the connector
            /// first, then the messenger's fixed tick, then the matchmaking service.
            /// </summary>
            public void Tick()
            {
                Connector.Tick();
                _container.Resolve<ServerMessenger>().FixedTick();
                _container.Resolve<MatchmakingService>().Tick();
            }

            public void Dispose()
            {
                // Only the connector is disposed; the container and its singles are left as they
                // are.
                Connector.Dispose();
            }

            /// <summary>
            /// Binds a signal and its trigger in one call, for each signal the constructor needs.
            /// </summary>
            private void Signal<TSignal, TTrigger>()
            {
                _container.BindSignal<TSignal>();
                _container.BindTrigger<TTrigger>();
            }

            /// <summary>
            /// Screen, user id and flush calls record nothing. Every event overload records only
            /// its first string, so labels, counters and options are dropped.
            /// </summary>
            public void ReportUserScreen(string screen) { }
            public void ReportEvent(string businessEvent) => Reports.Add(businessEvent);
            public void ReportEvent(string businessEvent, ReportOptions reportOptions) => Reports.Add(businessEvent);
            public void ReportEvent(string eventAction, string eventLabel, ReportOptions options) => Reports.Add(eventAction);
            public void ReportEvent(string eventAction, string eventLabel, int counter, bool isHighLevel) => Reports.Add(eventAction);
            public void ReportMetaEvent(string eventAction) => Reports.Add(eventAction);
            public void ReportMetaEventAndSquad(string eventAction) => Reports.Add(eventAction);
            public void ReportMetaEventSkipAmplitude(string eventAction, string eventLabel, int counter) => Reports.Add(eventAction);
            public void ReportBattleEventSkipAmplitude(string eventAction, string eventLabel) => Reports.Add(eventAction);
            public void ReportUserId() { }
            public void FlushData(string sceneName) { }
        }
    }
}
