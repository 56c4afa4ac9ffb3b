using System.Globalization;
using System.Linq;
using Apocalypse.Host;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.Services;
using Apocalypse.Services.Network;
using Apocalypse.Services.Network.Channels;
using Apocalypse.Signals;
using Apocalypse.Tests.Battle;
using Apocalypse.Tests.Boot;
using Apocalypse.View.Entity;
using UnityEngine;
using Xunit;
using Zenject;

namespace Apocalypse.Tests.BattleInput
{
    /// <summary>
    /// A person's taps in a practice battle started from the host, through the stand-in's input into
    /// the game's chain (GestureProcessor, the command bridges, the unit orders, PlayerCommandProcessor).
    /// </summary>
    public class TapOrderTests
    {
        internal static void Tap(GameHost host, DiContainer container, Vector3 world)
        {
            var screen = container.Resolve<Camera>().WorldToScreenPoint(world);
            Assert.InRange(screen.x, 0f, Screen.width);
            Assert.InRange(screen.y, 0f, Screen.height);
            host.Execute(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", screen.x, screen.y), _ => { });
        }

        internal static HumanUnitView[] PlayerUnits(DiContainer container)
        {
            var players = container.Resolve<PlayerUnitManager>();
            return container.Resolve<EntityRootView>().GetViewList<HumanUnitView>().Where(v => players.IsPlayerEntity(v.Entity)).ToArray();
        }

        /// <summary>
        /// Free ground two steps from the unit in the open (the level has walls), away from the other units; ground the
        /// unit reaches the short way first.
        /// </summary>
        internal static WorldPosition OpenGroundNear(DiContainer container, HumanUnit unit)
        {
            var nav = container.Resolve<NavModel>();
            var units = container.Resolve<World>().HumanUnits;
            var start = unit.Position.Value;
            return new[] { new WorldPosition(2f, 0f), new WorldPosition(-2f, 0f), new WorldPosition(0f, 2f), new WorldPosition(0f, -2f) }.Select(x => start + x)
                .Where(x => nav.IsLineOfSight(start, x, unit.MoveBlockerFlags)
                    && WorldPosition.Distance(nav.ClampPosition(x, unit.MoveBlockerFlags), x) < 0.2f
                    && units.All(other => WorldPosition.Distance(other.Position.Value, x) > 1.5f))
                .OrderBy(x => !PracticeBattleTests.IsShortWay(container, unit, x)).First();
        }

        [Fact]
        public void TapOnAUnitSelectsItAndATapOnTheGroundMovesIt()
        {
            using (var host = HostSession.ToLobby())
            {
                var container = HostSession.ToPracticeBattle(host);
                // A unit is seen (and so can be tapped) once the visibility pass has run, every fifth tick.
                Assert.True(host.RunUntil(() => PlayerUnits(container).All(v => v.Entity.IsVisibleForLocalPlayer.Value), 600));
                var unit = PlayerUnits(container).First(v => !v.IsActivatedToExecutePlayerOrder);
                // The unit is tapped where `list` shows it, and its health bar that `list` shows drops when it is hit.
                var view = host.List().Single(x => x.StartsWith("view   " + unit.Entity.InstanceId + " at "));
                host.Execute("tap " + view.Substring(view.LastIndexOf(" at ") + 4), _ => { });
                Assert.True(unit.IsActivatedToExecutePlayerOrder);
                float Health() => float.Parse(host.List().Single(x => x.StartsWith("bar    " + unit.Entity.InstanceId + "/HealthBar: ")).Split(' ').Last(), CultureInfo.InvariantCulture);
                var health = Health();
                unit.Entity.ApplyDamage(Fixed4X4.ToFloat(unit.Entity.MaxHitPoints) / 2);
                Assert.True(host.RunUntil(() => Health() < health - 0.4f, 600));

                var start = unit.Entity.Position.Value.ToVector3();
                Tap(host, container, OpenGroundNear(container, (HumanUnit) unit.Entity).ToVector3());
                Assert.True(host.RunUntil(() => Vector3.Distance(start, unit.Entity.Position.Value.ToVector3()) > 0.5f, 1200));
            }
        }

        [Fact]
        public void ADoubleTapOnTheGroundFiresATapForItsFirstPressOnly()
        {
            using (var host = HostSession.ToLobby())
            {
                var container = HostSession.ToPracticeBattle(host);
                var taps = 0;
                var doubleTaps = 0;
                container.Resolve<TapSignal>().Event += _ => taps++;
                container.Resolve<DoubleTapSignal>().Event += _ => doubleTaps++;
                // Both presses at one screen point, the second within the shipped GestureSettings.DoubleTapTime.
                var ground = container.Resolve<Camera>().WorldToScreenPoint(OpenGroundNear(container, (HumanUnit) PlayerUnits(container).First().Entity).ToVector3());
                var tap = string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", ground.x, ground.y);
                host.Execute(tap, _ => { });
                host.Execute(tap, _ => { });

                Assert.Equal(1, doubleTaps);
                Assert.Equal(1, taps);
            }
        }

        [Fact]
        public void AUnitSentOntoAPowerupByATapPicksItUp()
        {
            using (var host = HostSession.ToLobby())
            {
                var container = HostSession.ToPracticeBattle(host);
                host.Execute("click NextUnitButton", _ => { });
                var unit = (HumanUnit) PlayerUnits(container).Single(v => v.IsActivatedToExecutePlayerOrder).Entity;
                var camera = container.Resolve<Camera>();
                var places = container.Resolve<World>().PowerupPlaces;
                // The powerup on screen with the lightest way that the unit can reach, one it reaches the short way first (a
                // level may have none of those on screen).
                var place = places.Where(p => PracticeBattleTests.IsReachable(container, unit, p.Position.Value)
                        && new Rect(0f, 0f, Screen.width, Screen.height).Contains(camera.WorldToScreenPoint(p.Position.Value.ToVector3())))
                    .OrderBy(p => !PracticeBattleTests.IsShortWay(container, unit, p.Position.Value))
                    .ThenBy(p => PracticeBattleTests.WayWeight(container, unit, p.Position.Value)).First();

                Tap(host, container, place.Position.Value.ToVector3());

                Assert.True(host.RunUntil(() => !place.CanBeActivated.Value, 3000));
            }
        }

        [Fact]
        public void TapOnASeenEnemyOrdersTheSelectedUnitToAttackIt()
        {
            using (var host = HostSession.ToLobby())
            {
                var container = HostSession.ToPracticeBattle(host);
                BattleCommandPacket relayed = null;
                container.Resolve<NetworkChannels>().GetChannel<BattleSessionChannel>().SubscribeOnReceiveCommandPacket(x => relayed = x);
                var players = container.Resolve<PlayerUnitManager>();
                var views = container.Resolve<EntityRootView>().GetViewList<HumanUnitView>();
                // The selected unit walks toward the nearest bot until a bot is seen (walls may hide them).
                var selected = (HumanUnit) PlayerUnits(container).Single(v => v.IsActivatedToExecutePlayerOrder).Entity;
                var nearest = views.Select(v => v.Entity).Where(x => !players.IsPlayerEntity(x)).OrderBy(x => WorldPosition.Distance(x.Position.Value, selected.Position.Value)).First();
                container.Resolve<PlayerCommandProcessor>().AddPlayerCommand(PracticeBattleTests.MoveOrder(container, selected, nearest.Position.Value));
                HumanUnitView enemy = null;
                Assert.True(host.RunUntil(() => (enemy = views.FirstOrDefault(v => !players.IsPlayerEntity(v.Entity) && v.Entity.IsVisibleForLocalPlayer.Value)) != null, 4000));

                Tap(host, container, enemy.Entity.Position.Value.ToVector3());

                Assert.True(host.RunUntil(() => relayed is PrototypeUnitAttackCommandPacket, 1000));
                Assert.Equal(enemy.Entity.InstanceId, ((PrototypeUnitAttackCommandPacket) relayed).TargetUnitId);
            }
        }
    }
}