using System.Globalization;
using System.Linq;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Services;
using Apocalypse.Tests.Battle;
using Apocalypse.Tests.Boot;
using UnityEngine;
using Xunit;

namespace Apocalypse.Tests.BattleInput
{
    /// <summary>
    /// The battle camera (CameraController through CameraAutopilotSelector) in a practice battle started
    /// from the host: a drag pans the manual camera, and with the options window's auto camera switched
    /// on the camera follows the selected unit as it walks.
    /// </summary>
    public class CameraTests
    {
        [Fact]
        public void ADragPansTheCameraAndTheAutoCameraFollowsTheSelectedUnit()
        {
            using (var host = HostSession.ToLobby())
            {
                var container = HostSession.ToPracticeBattle(host);
                var camera = container.Resolve<CameraController>();
                var before = camera.CurrentPosition;
                // The drag starts on ground away from every unit, as a drag from a unit is no pan.
                var view = container.Resolve<Camera>();
                var units = container.Resolve<World>().HumanUnits.Select(u => (Vector2) view.WorldToScreenPoint(u.Position.Value.ToVector3())).ToArray();
                var from = new[] { new Vector2(640f, 360f), new Vector2(900f, 250f), new Vector2(400f, 250f), new Vector2(900f, 500f), new Vector2(400f, 500f) }
                    .First(p => units.All(u => Vector2.Distance(u, p) > 150f));

                host.Execute(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", from.x, from.y, from.x - 200f, from.y - 60f), _ => { });
                Assert.True(Vector3.Distance(before, camera.CurrentPosition) > 1f);

                host.Execute("click optionsButton", _ => { });
                host.Execute("click autoCameraToggle", _ => { });
                host.Execute("click NextUnitButton", _ => { });
                var unit = (HumanUnit) TapOrderTests.PlayerUnits(container).Single(v => v.IsActivatedToExecutePlayerOrder).Entity;
                var start = unit.Position.Value;
                container.Resolve<PlayerCommandProcessor>().AddPlayerCommand(PracticeBattleTests.MoveOrder(container, unit, TapOrderTests.OpenGroundNear(container, unit)));
                Assert.True(host.RunUntil(() => WorldPosition.Distance(unit.Position.Value, start) > 0.5f
                    && Vector3.Distance(camera.CurrentPosition, unit.Position.Value.ToVector3()) < 0.3f, 3000));
            }
        }
    }
}
