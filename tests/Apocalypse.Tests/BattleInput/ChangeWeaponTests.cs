using System.Linq;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Services.LevelInit;
using Apocalypse.Setup.Settings;
using Apocalypse.Signals;
using Apocalypse.Tests.Boot;
using Xunit;

namespace Apocalypse.Tests.BattleInput
{
    /// <summary>
    /// The change weapon window (UIChangeWeaponWindow) in a practice battle started from the host: a unit
    /// at a chest that holds a weapon is offered it, with the weapons compared, and takes it by its button.
    /// </summary>
    public class ChangeWeaponTests
    {
        [Fact]
        public void AChestsWeaponIsShownComparedAndTakenByTheYesButton()
        {
            using (var host = HostSession.ToLobby())
            {
                var container = HostSession.ToPracticeBattle(host);
                host.Execute("click NextUnitButton", _ => { });
                var unit = (HumanUnit) TapOrderTests.PlayerUnits(container).Single(v => v.IsActivatedToExecutePlayerOrder).Entity;
                var chest = new CropContainer(unit.Position.Value, container.Resolve<WeaponRepository>().GetById("Weapon_Shotgun_normal"), "Chest", container.Resolve<NavigationSettings>());
                Weapon taken = null;
                container.Resolve<ChangeWeaponSignal>().Event += data => taken = data.NewWeapon;

                // What a unit's opening of a chest signals.
                container.Resolve<CheckContainerSignal.Trigger>().Fire(new CheckContainerSignal.Data { Unit = unit, CropContainer = chest });
                Assert.Contains("text   weaponName: Shotgun normal", host.List());
                Assert.Contains(host.List(), x => x.StartsWith("text   Damage/Comparsion: (+"));

                host.Execute("click yesButton", _ => { });
                Assert.Same(chest.Content, taken);
                Assert.DoesNotContain("button yesButton", host.List());
            }
        }
    }
}
