/*
 * Exercises combat on units built from config through ModelContainer. DamageCalculator turns a
 * damage range into a hit using the target's armor and the attacker's weapon, and ApplyDamage
 * lowers hit points, which are held as Fixed4X4 and read back with ToFloat. UnitBehaviorManager's
 * SelectTargetStrategy chooses what a robot or a human goes after. Each test builds its own
 * container, so units, the World and the managers are never shared between tests.
 */
using System;
using Apocalypse.Commands.UnitAction;
using Apocalypse.Data;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.Services;
using Apocalypse.Services.Entity;
using Apocalypse.Services.LevelInit;
using Apocalypse.Services.Network;
using Xunit;

namespace Apocalypse.Tests.Model
{
    public class UnitCombatTests
    {
        /// <summary>
        /// The default DamageSettings, under which armor and dodge both apply, as the tests below
        /// show; it is shared by several tests and must not be changed.
        /// </summary>
        private static readonly DamageSettings Plain = new DamageSettings();

        [Fact]
        public void HumanUnitFromConfigTakesDamageReducedByItsArmor()
        {
            var container = ModelContainer.Build();
            var attacker = ModelContainer.Human(container, "Unit_Scout", new WorldPosition(0, 0));
            var target = ModelContainer.Human(container, "Unit_Rifleman", new WorldPosition(1, 0));
            // The armor is swapped after construction so that the expected numbers depend only on
            // Armor_Heavy, whatever armor Unit_Rifleman's config gives.
            target.Armor.Value = container.Resolve<ArmorRepository>().GetById("Armor_Heavy");
            Assert.Equal(1000f, Fixed4X4.ToFloat(target.HitPoints.Value));

            // Armor_Heavy: shield 50 halves the hit, then its reduction of 0.25 comes off.
            var damage = container.Resolve<DamageCalculator>().CalculateDamage(attacker, target, new IntRange(100, 100), Plain);
            // Precision 3 allows for float rounding of the 49.75 result: 100 halved to 50, less
            // 0.25.
            Assert.Equal(49.75f, damage.DamageValue, 3);
            Assert.False(damage.IsCrit);
            Assert.False(damage.IsDodged);

            target.ApplyDamage(damage.DamageValue);
            // 1000 minus 49.75 is 950.25, compared to two places because the value goes through
            // Fixed4X4.
            Assert.Equal(950.25f, Fixed4X4.ToFloat(target.HitPoints.Value), 2);

            // Ignoring armor hands the full range on.
            var ignored = container.Resolve<DamageCalculator>().CalculateDamage(attacker, target, new IntRange(100, 100), new DamageSettings {IgnoreArmor = true});
            // A range of 100 to 100 makes the base damage exactly 100, so any change to it can
            // only come from the armor.
            Assert.Equal(100f, ignored.DamageValue);
        }

        [Fact]
        public void CritMultipliesAndDodgeCancelsTheHit()
        {
            var container = ModelContainer.Build();
            var calculator = container.Resolve<DamageCalculator>();
            var attacker = ModelContainer.Human(container, "Unit_Scout", new WorldPosition(0, 0));
            var target = ModelContainer.Human(container, "Unit_Rifleman", new WorldPosition(1, 0));
            // An armor with no reduction, dodge or shield leaves the crit as the only thing that
            // changes the damage.
            target.Armor.Value = new Armor {DamageReduction = 0, DodgeChance = 0, ShieldValue = 0};
            // A crit chance of 100 makes this attack a crit every time, so the test does not
            // depend on random rolls.
            attacker.Weapon.Value.CritChance.BaseValue = 100;
            attacker.Weapon.Value.CritMultiplier = 2;

            var crit = calculator.CalculateDamage(attacker, target, new IntRange(30, 30), new DamageSettings {IsCritPossible = true});
            Assert.True(crit.IsCrit);
            // The fixed 30 times the multiplier of 2 gives 60.
            Assert.Equal(60f, crit.DamageValue);

            // A new Armor with only DodgeChance set; its other fields keep their defaults.
            target.Armor.Value = new Armor {DodgeChance = 100};
            var dodged = calculator.CalculateDamage(attacker, target, new IntRange(30, 30), Plain);
            Assert.True(dodged.IsDodged);
            // A dodged hit reports zero damage instead of the rolled 30.
            Assert.Equal(0f, dodged.DamageValue);
            // Dodge comes from the armor, so ignoring dodge lets the hit through.
            Assert.Equal(30f, calculator.CalculateDamage(attacker, target, new IntRange(30, 30), new DamageSettings {IgnoreDodge = true}).DamageValue);
        }

        [Fact]
        public void RobotPicksTheHumanInRangeUnlessTheCoreWeighsLess()
        {
            var container = ModelContainer.Build();
            var entityManager = container.Resolve<EntityManager>();
            var behaviors = container.Resolve<UnitBehaviorManager>();
            var world = container.Resolve<World>();
            var robot = container.Resolve<RobotUnitRepository>().GetById("Robot_Walker");
            // The robot is registered by hand: behaviors, then alliance, then World.RobotUnits.
            // Humans go through EntityManager.CreateUnit instead.
            robot.InstanceId = "robot";
            behaviors.RegisterUnit(robot);
            container.Resolve<UnitAlianceManager>().RegisterEntity(robot, Aliance.SimpleEnemyRobot);
            world.RobotUnits.Add(robot);
            // The near human is 3 away along x and the far one 6 away along y, so both are inside
            // the visible range of 7.
            var near = ModelContainer.Human(container, "Unit_Rifleman", new WorldPosition(3, 0));
            var far = ModelContainer.Human(container, "Unit_Scout", new WorldPosition(0, 6));
            entityManager.CreateUnit(near, Aliance.SimpleFriendlyHuman);
            entityManager.CreateUnit(far, Aliance.SimpleFriendlyHuman);

            // Robots go for humans: the nearest one within the visible range of 7.
            Assert.Same(near, behaviors.GetBehavior(robot).SelectTargetStrategy.Execute());

            // Zero hit points takes the near human out of the choice, which leaves the far one.
            near.HitPoints.Value = new Fixed4X4(0);
            Assert.Same(far, behaviors.GetBehavior(robot).SelectTargetStrategy.Execute());

            // A core nearer than the human, by its navigation weight, sends the robot to the core.
            var core = new CoreUnit(ModelContainer.Config<Apocalypse.NetClient.Models.Registry.FocusPointConfigRegistry>().GetById("FocusPoint_Core"),
                new WorldPosition(2, 0), new ResourceAmount[0], container.Resolve<Apocalypse.Setup.Settings.NavigationSettings>()) {InstanceId = "core"};
            entityManager.CreateCoreUnit(core, Aliance.SimpleFriendlyHuman);
            // Once the core at distance 2 is registered, the strategy returns null instead of
            // either human.
            Assert.Null(behaviors.GetBehavior(robot).SelectTargetStrategy.Execute());

            // The human fighting for the core sees the robot as its enemy.
            Assert.Same(robot, behaviors.GetBehavior(far).SelectTargetStrategy.Execute());
        }
    }
}
