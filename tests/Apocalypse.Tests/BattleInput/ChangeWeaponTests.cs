using System.Collections.Generic;
using System.Linq;
using Apocalypse.Commands.UnitAction;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Services.Entity;
using Apocalypse.Services.LevelInit;
using Apocalypse.Services.Network;
using Apocalypse.Services.Network.Channels;
using Apocalypse.Signals;
using Apocalypse.Tests.Battle;
using Apocalypse.Tests.Boot;
using Apocalypse.View.Effects;
using Xunit;

namespace Apocalypse.Tests.BattleInput
{
    /// <summary>
    /// A chest in a practice battle started from the host: the order to open it sends the selected unit
    /// there, the change weapon window (UIChangeWeaponWindow) offers its weapon compared with the unit's,
    /// and the yes button clears the chest and arms the unit, whose range ring follows each change of weapon;
    /// each order comes back relayed by the server.
    /// </summary>
    public class ChangeWeaponTests
    {
        [Fact]
        public void AChestIsOpenedByOrderAndItsWeaponTakenByTheYesButton()
        {
            using (var host = HostSession.ToLobby())
            {
                var container = HostSession.ToPracticeBattle(host);
                var relayed = new List<BattleCommandPacket>();
                container.Resolve<NetworkChannels>().GetChannel<BattleSessionChannel>().SubscribeOnReceiveCommandPacket(relayed.Add);
                host.Execute("click NextUnitButton", _ => { });
                var unit = (HumanUnit) TapOrderTests.PlayerUnits(container).Single(v => v.IsActivatedToExecutePlayerOrder).Entity;
                var weapon = container.Resolve<WeaponRepository>().GetById("Weapon_GrenadeGun_normal");
                Assert.NotEqual(weapon.ConfigId, unit.Weapon.Value.ConfigId);
                // The chest stands on a free tile two or three tiles away that the unit reaches the short way.
                var nav = container.Resolve<NavModel>();
                var tile = Enumerable.Range(0, 49).Select(i => new TileCoordinates((int) unit.Position.Value.X + i % 7 - 3, (int) unit.Position.Value.Y + i / 7 - 3))
                    .First(t => WorldPosition.Distance(nav.ClampPosition(t.ToWorldPosition(), unit.MoveBlockerFlags), t.ToWorldPosition()) < 0.01f
                        && WorldPosition.Distance(unit.Position.Value, t.ToWorldPosition()) > 2f
                        && PracticeBattleTests.IsShortWay(container, unit, t.ToWorldPosition()));
                container.Resolve<EntityManager>().CreateCropContainer(tile, weapon, "Chest");
                var chest = container.Resolve<World>().CropContainers.Single();

                // The tap bridge turns every tap into a move (_isThereOnlyMoveCommands), so the order to open the
                // chest is given as the bridge would give it.
                container.Resolve<PlayerCommandProcessor>().AddPlayerCommand(new SingleUnitInTeamAction(container.Resolve<GotoOpenChestActionSequence.Factory>().Create(unit, chest)));
                Assert.True(host.RunUntil(() => host.List().Contains("button yesButton"), 2000));
                Assert.IsType<GotoOpenChestPacket>(relayed.Single());
                Assert.Contains("text   weaponName: GrenadeGun normal", host.List());
                Assert.Contains(host.List(), x => x.StartsWith("text   Damage/Comparsion: (+"));

                host.Execute("click yesButton", _ => { });
                Assert.True(host.RunUntil(() => unit.Weapon.Value.ConfigId == weapon.ConfigId, 1000));
                Assert.True(chest.IsEmpty);
                Assert.Contains(relayed, x => x is ClearChestPacket);
                Assert.Contains(relayed, x => x is ChangeUnitWeaponPacket);
                Assert.DoesNotContain("button yesButton", host.List());

                // The selected unit's range ring follows each later change of its weapon too.
                var range = UnityEngine.Object.FindObjectOfType<UxUnitAttackRange>();
                Assert.Equal(2f * weapon.AttackDistance.Value, range.transform.localScale.x, 3);
                // A weapon in a second chest, taken as the yes button takes it.
                var shotgun = container.Resolve<WeaponRepository>().GetById("Weapon_Shotgun_normal");
                container.Resolve<EntityManager>().CreateCropContainer(tile, shotgun, "Chest");
                container.Resolve<ChangeWeaponSignal.Trigger>().Fire(new ChangeWeaponSignal.Data { Unit = unit, NewWeapon = shotgun });
                Assert.True(host.RunUntil(() => unit.Weapon.Value.ConfigId == shotgun.ConfigId, 1000));
                Assert.Equal(2f * shotgun.AttackDistance.Value, range.transform.localScale.x, 3);
            }
        }
    }
}
