using System;
using System.Linq;
using Apocalypse.Commands.UnitAction;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Services;
using Apocalypse.Services.Network;
using Apocalypse.Services.Network.Channels;
using Apocalypse.Services.Network.Service;
using Apocalypse.Setup.Settings;
using Apocalypse.Tests.Boot;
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
        private static SingleUnitInTeamAction MoveOrder(DiContainer container, HumanUnit unit, WorldPosition target)
        {
            var goal = container.Resolve<NavModel>().ClampPosition(target, unit.MoveBlockerFlags);
            return new SingleUnitInTeamAction(container.Resolve<PrototypeUnitMoveSequence.Factory>().Create(unit, goal));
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

                container.Resolve<PlayerCommandProcessor>().AddPlayerCommand(MoveOrder(container, unit, start + new WorldPosition(2f, 0f)));

                Assert.True(host.RunUntil(() => relayed != null, 1000));
                Assert.IsAssignableFrom<BattlePlayerCommandPacket>(relayed);
                Assert.True(relayed.ExecutionTick > relayed.SendTick);
                var time = container.Resolve<GameTime>();
                var executionTick = container.Resolve<TickService>().GetClientTick(relayed.ExecutionTick);
                Assert.True(time.Tick < executionTick);
                Assert.True(host.RunUntil(() => time.Tick >= executionTick, 3000));
                Assert.Equal(start, unit.Position.Value);
                Assert.True(host.RunUntil(() => unit.Position.Value.X > start.X + 0.5f, 3000));
            }
        }

        // Waits for walls on the practice level: its 40x40 world rect (GameViewportSizeResolver) comes out of
        // the generator chain as 11 pages with no walls and no structures, so no goal lies behind a wall.
        [Fact(Skip = "the practice level has no walls (level generation side)")]
        public void AUnitOrderedAcrossTheMapReachesItsGoalAroundWalls()
        {
            using (var host = HostSession.ToLobby())
            {
                var container = HostSession.ToPracticeBattle(host);
                var unit = container.Resolve<PlayerUnitManager>().GetPlayerUnits().OfType<HumanUnit>().First();
                var nav = container.Resolve<NavModel>();
                var start = unit.Position.Value;
                // The nearest walkable goal across the map with a wall of the level between.
                var goal = Enumerable.Range(0, 1600).Select(i => new WorldPosition(i % 40 - 19.5f, i / 40 - 19.5f))
                    .Where(p => WorldPosition.Distance(nav.ClampPosition(p, unit.MoveBlockerFlags), p) < 0.01f && WorldPosition.Distance(start, p) > 4f)
                    .Where(p => !nav.IsLineOfSight(start, p, unit.MoveBlockerFlags))
                    .OrderBy(p => WorldPosition.Distance(start, p)).First();

                container.Resolve<PlayerCommandProcessor>().AddPlayerCommand(MoveOrder(container, unit, goal));

                var reach = container.Resolve<NavigationSettings>().PFUnitReachTargetDistance;
                Assert.True(host.RunUntil(() => WorldPosition.Distance(unit.Position.Value, goal) <= reach, 4000), "at " + unit.Position.Value + " for " + goal);
            }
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
