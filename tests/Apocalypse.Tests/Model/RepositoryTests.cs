/*
 * Checks the repositories resolved from ModelContainer. A robot comes back with its armor and
 * weapon, and each lookup builds a new instance. Unknown ids throw InvalidOperationException, and
 * enemy waves are chosen by the player's power points.
 */
using System;
using Apocalypse.Services.LevelInit;
using Xunit;

namespace Apocalypse.Tests.Model
{
    public class RepositoryTests
    {
        [Fact]
        public void RobotRepositoryMakesARobotWithItsArmorAndWeapon()
        {
            var container = ModelContainer.Build();
            var repository = container.Resolve<RobotUnitRepository>();

            var robot = repository.GetById("Robot_Walker");
            Assert.Equal("Robot_Walker", robot.ConfigId);
            Assert.Equal("Armor_Zero", robot.Armor.Value.ConfigId);
            Assert.Equal("Weapon_Robot_Laser", robot.Weapon.Value.ConfigId);
            Assert.Equal(7f, robot.VisibleRange.Value);
            // NotSame shows that each GetById call builds a new robot, so a test may change one
            // robot without affecting later lookups of the same id.
            Assert.NotSame(robot, repository.GetById("Robot_Walker"));

            var error = Assert.Throws<InvalidOperationException>(() => repository.GetById("Robot_Unknown"));
            // The message names the id that was asked for, which makes a bad config id easy to
            // trace.
            Assert.Contains("Robot_Unknown", error.Message);
            Assert.Throws<InvalidOperationException>(() => container.Resolve<ArmorRepository>().GetById("Armor_Unknown"));
            Assert.Throws<InvalidOperationException>(() => container.Resolve<WeaponRepository>().GetById("Weapon_Unknown"));
        }

        [Fact]
        public void EnemyWaveRepositoryAnswersByPlayerPower()
        {
            var repository = ModelContainer.Build().Resolve<EnemyWaveRepository>();

            var wave = repository.GetForPowerPoints(500);
            Assert.Equal("Wave_Robots", wave.Name);
            Assert.Equal("Robot_Walker", Assert.Single(wave.Entries).UnitConfig.Id);

            // No wave matches 5000 power points, so the lookup throws instead of returning null.
            Assert.Throws<InvalidOperationException>(() => repository.GetForPowerPoints(5000));
        }
    }
}
