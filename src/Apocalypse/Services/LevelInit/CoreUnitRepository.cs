using System;
using System.Linq;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Registry;
using Apocalypse.Setup.Settings;
using Zenject;

namespace Apocalypse.Services.LevelInit
{
    /// <summary>
    /// Makes the core unit from the first focus point config, with its armor, weapon and skills.
    /// </summary>
    public class CoreUnitRepository
    {
        private readonly FocusPointConfigRegistry _cores;
        private readonly NavigationSettings _navigationSettings;
        private readonly ArmorRepository _armorRepository;
        private readonly WeaponRepository _weaponRepository;
        private readonly SkillRepository _skillRepository;

        [Inject]
        public CoreUnitRepository(FocusPointConfigRegistry coreConfig, NavigationSettings navigationSettings, ArmorRepository armorRepository,
            WeaponRepository weaponRepository, SkillRepository skillRepository)
        {
            _cores = coreConfig;
            _navigationSettings = navigationSettings;
            _armorRepository = armorRepository;
            _weaponRepository = weaponRepository;
            _skillRepository = skillRepository;
            RepositoryUtils.PrintConfig(coreConfig);
        }

        /// <summary>
        /// A new core for each call, at the origin with no resources; throws when there is no config.
        /// </summary>
        public CoreUnit GetFirst()
        {
            var config = _cores.Data.FirstOrDefault();
            if (config == null)
                throw new InvalidOperationException("Core unit config not found");
            var core = new CoreUnit(config, new WorldPosition(), new ResourceAmount[0], _navigationSettings);
            core.Armor.Value = _armorRepository.GetById(config.ArmorId);
            core.Weapon.Value = string.IsNullOrEmpty(config.WeaponId) ? null : _weaponRepository.GetById(config.WeaponId);
            core.Skills = (config.SkillIds ?? new string[0]).Select(_skillRepository.GetById).ToArray();
            return core;
        }
    }
}
