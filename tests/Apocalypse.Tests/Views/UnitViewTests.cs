using System.Linq;
using System.Reflection;
using Apocalypse.Model.Entity;
using Apocalypse.Model;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.Tests.BattleInput;
using Apocalypse.Tests.Boot;
using Apocalypse.View.Entity;
using Apocalypse.View.UI;
using UnityEngine;
using Xunit;

namespace Apocalypse.Tests.Views
{
    /// <summary>
    /// The views of a practice battle started from the host follow their models.
    /// </summary>
    public class UnitViewTests
    {
        [Fact]
        public void UnitViewMovesAndItsHitPointBarDropsWithItsModel()
        {
            using (var host = HostSession.ToLobby())
            {
                var container = HostSession.ToPracticeBattle(host);
                var view = TapOrderTests.PlayerUnits(container).First();
                var unit = view.Entity;
                var hud = EngineHost.AllGameObjects.Select(g => g.GetComponent<UIUnitHud>()).Single(h => h != null && typeof(UIUnitHud).GetField("_unit", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(h) == unit);

                // The player sees his own units (the fog of war does not mark them yet: battle side).
                unit.IsVisibleForLocalPlayer.Value = true;
                var target = unit.Position.Value.ToVector3() + new Vector3(0.5f, 0f, 0.5f);
                unit.MoveTo(WorldPosition.FromVector3(target), container.Resolve<NavigationTools>(), container.Resolve<NavModel>());
                unit.HitPoints.Value = unit.MaxHitPoints * 0.5f;
                host.RunUntil(() => false, 120);

                Assert.True(Vector3.Distance(target, view.transform.position) < 0.05f);
                Assert.InRange(hud.HealthBar.PrimaryBar.fillAmount, 0.45f, 0.55f);
            }
        }
    }
}
