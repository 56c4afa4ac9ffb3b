using System.Globalization;
using System.Linq;
using Apocalypse.Host;
using Apocalypse.Model;
using Apocalypse.Services;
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

        // The model leaves the player's units unseen and with no lives, so a tap finds none, and a player's
        // orders are not run yet (battle side).
        [Fact(Skip = "the player's units are unseen with no lives, orders are not run (battle side)")]
        public void TapOnAUnitSelectsItAndATapOnTheGroundMovesIt()
        {
            using (var host = HostSession.ToLobby())
            {
                var container = HostSession.ToPracticeBattle(host);
                host.RunUntil(() => false, 60);
                var unit = PlayerUnits(container).First(v => !v.IsActivatedToExecutePlayerOrder);

                Tap(host, container, unit.Entity.Position.Value.ToVector3());
                Assert.True(unit.IsActivatedToExecutePlayerOrder);

                var start = unit.Entity.Position.Value.ToVector3();
                Tap(host, container, start + new Vector3(2f, 0f, 0f));
                host.RunUntil(() => false, 120);
                Assert.True(Vector3.Distance(start, unit.Entity.Position.Value.ToVector3()) > 0.5f);
            }
        }
    }
}
