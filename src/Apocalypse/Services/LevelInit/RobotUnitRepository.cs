/*
 * Builds RobotUnit objects from the robot config registry, reading its current Data list on each
 * lookup. Each robot gets armor and a weapon from the other repositories.
 */
using System;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Registry;
using Apocalypse.Setup.Settings;
using Zenject;

namespace Apocalypse.Services.LevelInit
{
    /// <summary>
    /// Makes robot units from their configs, each with its armor and weapon.
    /// </summary>
    public class RobotUnitRepository
    {
        private readonly RobotUnitConfigRegistry _robots;
        private readonly NavigationSettings _navigationSettings;
        private readonly ArmorRepository _armorRepository;
        private readonly WeaponRepository _weaponRepository;

        [Inject]
        public RobotUnitRepository(RobotUnitConfigRegistry robotConfig, NavigationSettings navigationSettings, ArmorRepository armorRepository,
            WeaponRepository weaponRepository)
        {
            _robots = robotConfig;
            _navigationSettings = navigationSettings;
            _armorRepository = armorRepository;
            _weaponRepository = weaponRepository;
            RepositoryUtils.PrintConfig(robotConfig);
        }

        /// <summary>
        /// A new robot for each call; an unknown id throws.
        /// </summary>
        public RobotUnit GetById(string id)
        {
            // Reads the registry's live Data, so a later SetData is picked up. The first match
            // wins, and a miss throws InvalidOperationException.
            foreach (var robot in _robots.Data)
            {
                if (robot.Id == id)
                {
                    return CreateRobot(robot);
                }
            }
            throw new InvalidOperationException("Robot not found: " + id);
        }

        /// <summary>
        /// Public so that a caller already holding a config can build a robot without an id lookup.
        /// An ArmorId unknown to ArmorRepository throws from here.
        /// </summary>
        public RobotUnit CreateRobot(RobotUnitConfig config)
        {
            var robot = new RobotUnit(_navigationSettings, config);
            robot.Armor.Value = _armorRepository.GetById(config.ArmorId);
            robot.Weapon.Value = _weaponRepository.GetById(config.WeaponId);
            return robot;
        }
    }
}
