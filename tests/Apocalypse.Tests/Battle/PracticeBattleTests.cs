using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Apocalypse.Commands.UnitAction;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Host;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.NetClient.Network;
using Apocalypse.Services;
using Apocalypse.Services.Entity;
using Apocalypse.Services.Network;
using Apocalypse.Services.Network.Channels;
using Apocalypse.Services.Network.Service;
using Apocalypse.ServerStandIn;
using Apocalypse.Setup.Settings;
using Apocalypse.Tests.Boot;
using uPLibrary.Networking.M2Mqtt;
using Xunit;
using Zenject;

namespace Apocalypse.Tests.Battle
{
    /// <summary>
    /// A practice battle started from the host against the server stand-in: the player's orders through
    /// the game's own order path (the move sequence the tap bridge builds, PlayerCommandProcessor).
    /// </summary>
    public class PracticeBattleTests
    {
        internal static SingleUnitInTeamAction MoveOrder(DiContainer container, HumanUnit unit, WorldPosition target)
        {
            var goal = container.Resolve<NavModel>().ClampPosition(target, unit.MoveBlockerFlags);
            return new SingleUnitInTeamAction(container.Resolve<PrototypeUnitMoveSequence.Factory>().Create(unit, goal));
        }

        /// <summary>
        /// The weight of the unit's way to the point, on the grid the game builds toward it.
        /// </summary>
        internal static float WayWeight(DiContainer container, HumanUnit unit, WorldPosition point)
        {
            var startNode = container.Resolve<NavigationTools>().WorldPositionToGridPos(unit.Position.Value);
            return container.Resolve<NavigationSystem>().GetWeightWithoutUnitField(unit, point, startNode);
        }

        /// <summary>
        /// The unit's way to the point weighs less than an obstacle, the weight by which the game refuses an order.
        /// </summary>
        internal static bool IsReachable(DiContainer container, HumanUnit unit, WorldPosition point)
        {
            return WayWeight(container, unit, point) < container.Resolve<NavigationSettings>().ObstacleWeightForHumanUnit;
        }

        /// <summary>
        /// The unit reaches the point the short way: its way weighs no more than the grid steps to it (the level is
        /// drawn from the session's random seed, and its walls may send a unit the long way round).
        /// </summary>
        internal static bool IsShortWay(DiContainer container, HumanUnit unit, WorldPosition point)
        {
            var tools = container.Resolve<NavigationTools>();
            var from = tools.WorldPositionToGridPos(unit.Position.Value);
            var to = tools.WorldPositionToGridPos(point);
            return WayWeight(container, unit, point) <= Math.Abs(to.X - from.X) + Math.Abs(to.Y - from.Y) + 2;
        }

        [Fact]
        public void AMoveOrderGoesToTheServerAndRunsAtItsExecutionTick()
        {
            using (var host = HostSession.ToLobby())
            {
                var container = HostSession.ToPracticeBattle(host);
                var unit = container.Resolve<PlayerUnitManager>().GetPlayerUnits().OfType<HumanUnit>().First();
                BattleCommandPacket relayed = null;
                container.Resolve<NetworkChannels>().GetChannel<BattleSessionChannel>().SubscribeOnReceiveCommandPacket(x => relayed = x);
                var start = unit.Position.Value;

                container.Resolve<PlayerCommandProcessor>().AddPlayerCommand(MoveOrder(container, unit, BattleInput.TapOrderTests.OpenGroundNear(container, unit)));

                Assert.True(host.RunUntil(() => relayed != null, 1000));
                Assert.IsAssignableFrom<BattlePlayerCommandPacket>(relayed);
                Assert.True(relayed.ExecutionTick > relayed.SendTick);
                var time = container.Resolve<GameTime>();
                var executionTick = container.Resolve<TickService>().GetClientTick(relayed.ExecutionTick);
                Assert.True(time.Tick < executionTick);
                Assert.True(host.RunUntil(() => time.Tick >= executionTick, 3000));
                Assert.Equal(start, unit.Position.Value);
                Assert.True(host.RunUntil(() => WorldPosition.Distance(start, unit.Position.Value) > 0.5f, 3000));
            }
        }

        [Fact]
        public void AUnitOrderedAcrossTheMapReachesItsGoalAroundWalls()
        {
            using (var host = HostSession.ToLobby())
            {
                var container = HostSession.ToPracticeBattle(host);
                var unit = container.Resolve<PlayerUnitManager>().GetPlayerUnits().OfType<HumanUnit>().First();
                var nav = container.Resolve<NavModel>();
                var navigation = container.Resolve<NavigationSystem>();
                var settings = container.Resolve<NavigationSettings>();
                var start = unit.Position.Value;
                var startNode = container.Resolve<NavigationTools>().WorldPositionToGridPos(start);
                // Of the near goals on a node across the map with a wall of the level between, out of the bots' sight,
                // the one with the shortest way (the weight by which the game refuses an order stays under an obstacle's).
                var players = container.Resolve<PlayerUnitManager>();
                var bots = container.Resolve<World>().HumanUnits.Where(x => !players.IsPlayerEntity(x)).ToArray();
                var sight = container.Resolve<GameSettings>().HumanUnitVisibleRange;
                var goal = Enumerable.Range(0, 1600).Select(i => new WorldPosition(i % 40 - 19.375f, i / 40 - 19.375f))
                    .Where(p => WorldPosition.Distance(nav.ClampPosition(p, unit.MoveBlockerFlags), p) < 0.01f && WorldPosition.Distance(start, p) > 4f)
                    .Where(p => bots.All(b => WorldPosition.Distance(b.Position.Value, p) > sight))
                    .Where(p => !nav.IsLineOfSight(start, p, unit.MoveBlockerFlags))
                    .OrderBy(p => WorldPosition.Distance(start, p)).Take(20)
                    .OrderBy(p => navigation.GetWeightWithoutUnitField(unit, p, startNode)).First();
                Assert.True(IsReachable(container, unit, goal));

                container.Resolve<PlayerCommandProcessor>().AddPlayerCommand(MoveOrder(container, unit, goal));

                Assert.True(host.RunUntil(() => WorldPosition.Distance(unit.Position.Value, goal) <= settings.PFUnitReachTargetDistance, 8000), "at " + unit.Position.Value + " for " + goal);
            }
        }

        [Fact]
        public void ARepairOrderSendsTheUnitForMaterialsAndMendsTheWall()
        {
            using (var host = HostSession.ToLobby())
            {
                var container = HostSession.ToPracticeBattle(host);
                var unit = container.Resolve<PlayerUnitManager>().GetPlayerUnits().OfType<HumanUnit>().First();
                BattleCommandPacket relayed = null;
                container.Resolve<NetworkChannels>().GetChannel<BattleSessionChannel>().SubscribeOnReceiveCommandPacket(x => relayed = x);
                var wall = container.Resolve<World>().Level.GetAllTiles().Where(x => x.Walls != null).SelectMany(x => x.Walls)
                    .Where(w => IsShortWay(container, unit, w.GetRepairPosition(unit.Position.Value)))
                    .OrderBy(w => WorldPosition.Distance(w.CenterPosition, unit.Position.Value)).First();
                wall.Destroyable.ApplyDamage(40f);
                // Building materials lie on the unit's tile.
                container.Resolve<EntityManager>().CreateResourcePlace(new TileCoordinates((int) unit.Position.Value.X, (int) unit.Position.Value.Y),
                    new[] { new ResourceAmount { Resource = ResourceType.BuildingMaterials, Amount = 3 } });

                container.Resolve<PlayerCommandProcessor>().AddPlayerCommand(new SingleUnitInTeamAction(container.Resolve<RepairGeometryActionSequence.Factory>().Create(unit, wall)));

                Assert.True(host.RunUntil(() => relayed != null, 1000));
                Assert.Equal(wall.InstanceId, ((RepairWallPacket) relayed).Wall);
                // Mended in game minutes, by float parts of the 40 it lacks.
                Assert.True(host.RunUntil(() => wall.Health.Value > wall.Destroyable.Durability - 0.01f, 4000));
            }
        }

        [Fact]
        public void AWallDestroyedNearAUnitLightensItsWayOnTheNextTicks()
        {
            using (var host = HostSession.ToLobby())
            {
                var container = HostSession.ToPracticeBattle(host);
                var unit = container.Resolve<PlayerUnitManager>().GetPlayerUnits().OfType<HumanUnit>().First();
                var wall = container.Resolve<World>().Level.GetAllTiles().Where(x => x.Walls != null).SelectMany(x => x.Walls)
                    .Where(w => !w.Data.IsDoor && !w.Data.IsWindow).OrderBy(w => WorldPosition.Distance(w.CenterPosition, unit.Position.Value)).First();
                // The weight of the wall's middle on the unit's way to the wall's near side: it lies on the wall.
                var node = container.Resolve<NavigationTools>().WorldPositionToGridPos(wall.CenterPosition);
                Func<float> weight = () => container.Resolve<NavigationSystem>().GetWeightWithoutUnitField(unit, wall.GetRepairPosition(unit.Position.Value), node);
                var before = weight();
                Assert.True(before >= container.Resolve<NavigationSettings>().ObstacleWeightForHumanUnit);

                wall.Destroyable.ApplyDamage(wall.Health.Value);

                // The grid the way is read from is the one the ticks recalculate.
                Assert.True(host.RunUntil(() => weight() < before, 60), "still " + before);
            }
        }

        [Fact]
        public void AUnitThatWalksOffTheCellAnotherIsSentToLeavesNoFieldOnItsWay()
        {
            using (var host = HostSession.ToLobby())
            {
                // The installer's settings here give the occupiers' repelling field no weight; the editor would give one.
                ProjectContext.Instance.Container.Resolve<NavigationSettings>().PFUnitOccupierRepellingField.InitialValue = 1f;
                var container = HostSession.ToPracticeBattle(host);
                var units = container.Resolve<PlayerUnitManager>().GetPlayerUnits().OfType<HumanUnit>().ToList();
                var handler = container.Resolve<NavigationGridHandler>();
                var target = container.Resolve<NavigationTools>().WorldPositionToGridPos(units[1].Position.Value);
                Assert.Same(units[1], handler.GetOccupier(target.X, target.Y));
                Func<float[]> weights = () => handler.GetGridFor(units[0], target).GetNodes().Cast<NavigationNode>().Select(n => n.Weight).ToArray();

                // The first unit is sent to the cell the second stands on; the second walks off it.
                handler.MarkPath(units[0], target);
                units[1].OccupyGridPosition(container.Resolve<NavModel>(), false);
                var left = weights();

                // The grid then weighs as one built for the empty cell.
                handler.MarkPath(units[0], target);
                Assert.True(weights().Zip(left, (a, b) => Math.Abs(a - b)).Max() < 1e-3f);
            }
        }

        /// <summary>
        /// Runs test with a player in the lobby of a server whose configs dump ticks of state, and raycasts when
        /// asked; dumps gets what the clients send on sv/dump/{gid}/{player}, as the broker hands it to the server.
        /// </summary>
        private static void WithDumpingServer(int ticks, bool raycasts, Action<GameHost, ConcurrentQueue<ATransportObject>> test)
        {
            var configs = JsonNode.Parse(File.ReadAllText(new GameServerSettings().ConfigsPath));
            configs[typeof(NetworkSettings).FullName]["NumberOfTicksToDumpState"] = ticks;
            configs[typeof(NetworkSettings).FullName]["DumpRaycasts"] = raycasts;
            var settings = new GameServerSettings { MqttPort = 0, HttpPort = 0, ConfigsPath = Path.Combine(Path.GetTempPath(), "apocalypse-dumps-" + Guid.NewGuid() + ".json") };
            File.WriteAllText(settings.ConfigsPath, configs.ToJsonString());
            using (var server = new GameServer(settings))
            using (var host = HostSession.NewPlayer(server))
            {
                var dumps = new ConcurrentQueue<ATransportObject>();
                var wire = new MqttClient("127.0.0.1", server.MqttPort);
                wire.MqttMsgPublishReceived += (sender, e) => dumps.Enqueue(new DefaultSerializer().Deserialize<ATransportObject>(e.Message));
                wire.Connect("dumps_" + Guid.NewGuid(), null, null, false, 0, false, null, null, true, 60);
                wire.Subscribe(new[] { "sv/dump/+/+" }, new byte[] { 1 });
                Assert.True(host.RunUntil(() => host.List().Contains("button practice/StartButton"), 3000));
                test(host, dumps);
                wire.Disconnect();
            }
        }

        [Fact]
        public void AServerThatAsksForDumpsGetsItsTicksOfStateAndNoRaycastsWhileTheyAreOff()
        {
            // 15 ticks of state dumps (a batch and a half); raycast dumps stay off.
            WithDumpingServer(15, false, (host, dumps) =>
            {
                var container = HostSession.ToPracticeBattle(host);
                // The server's StartDumpingSessionPacket has come; a bullet is cast while the state is dumped.
                Assert.True(host.RunUntil(() => container.Resolve<DumpStateService>().IsDumping, 100));
                var unit = container.Resolve<PlayerUnitManager>().GetPlayerUnits().First();
                container.Resolve<BulletRaycaster>().RaycastBullet(unit.Position.Value.ToVector3(), new UnityEngine.Vector3(1f, 0f, 0f), 5f, true);

                Func<int> states = () => dumps.OfType<DumpBattleStatePacket>().Sum(x => x.States.Length);
                Assert.True(host.RunUntil(() => states() == 15, 1000));
                var time = container.Resolve<GameTime>();
                var tick = time.Tick;
                Assert.True(host.RunUntil(() => time.Tick > tick + 20, 1000));
                Assert.Equal(15, states());
                Assert.Empty(dumps.OfType<DumpBattleRaycastPacket>());
            });
        }

        [Fact]
        public void AShotAtABotIsARayOfTheWeaponsAttackDistance()
        {
            // The ray casts dumped all through the test.
            WithDumpingServer(100000, true, (host, dumps) =>
            {
                var container = HostSession.ToPracticeBattle(host);
                // Dumping, and a tick played (the game's commands take hits from their first tick on).
                var time = container.Resolve<GameTime>();
                var tick = time.Tick;
                Assert.True(host.RunUntil(() => container.Resolve<DumpStateService>().IsDumping && time.Tick > tick, 100));
                var unit = container.Resolve<PlayerUnitManager>().GetPlayerUnits().OfType<HumanUnit>().First();
                var bot = container.Resolve<World>().HumanUnits.Where(u => !container.Resolve<PlayerUnitManager>().IsPlayerEntity(u))
                    .OrderBy(u => WorldPosition.Distance(u.Position.Value, unit.Position.Value)).First();
                var vector = (bot.Position.Value - unit.Position.Value).ToVector3();

                container.Resolve<WeaponHandler>().Attack(unit, bot);

                // The bullet's casts along the line to the bot, the first with the whole range.
                Func<DumpRaycastData[]> shot = () => dumps.OfType<DumpBattleRaycastPacket>().Select(x => x.DumpRaycastData)
                    .Where(x => x.Vector.Equals(new Float3(vector.x, vector.y, vector.z))).ToArray();
                Assert.True(host.RunUntil(() => shot().Any(x => x.RaycastTypeIndex == 1), 1000));
                Assert.Equal(unit.Weapon.Value.AttackDistance.Value, shot().Max(x => x.MaxDistance));
            });
        }

        [Fact]
        public void ACommandForAPastTickStopsTheBattle()
        {
            using (var host = HostSession.ToLobby())
            {
                var container = HostSession.ToPracticeBattle(host);
                var unit = container.Resolve<PlayerUnitManager>().GetPlayerUnits().OfType<HumanUnit>().First();
                var packet = container.Resolve<PlayerCommandSerializer>().Serialize(MoveOrder(container, unit, unit.Position.Value + new WorldPosition(2f, 0f)));
                packet.ExecutionTick = 0;

                var error = Assert.Throws<InvalidOperationException>(() => container.Resolve<NetworkChannels>().GetChannel<BattleSessionChannel>().OnReceivePacket(packet));
                Assert.StartsWith("Missed command", error.Message);
            }
        }
    }
}
