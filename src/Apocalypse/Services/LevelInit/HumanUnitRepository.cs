/*
 * Builds HumanUnit objects from human unit configs copied at construction. Create fits each unit
 * with armor and a weapon from the other repositories, plus the skills its config names, and sets
 * the unit as each skill's owner. GetById, GetRandom and GetUnitsForDebugCore all go through
 * Create, so every call yields a new unit.
 */
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Registry;
using Apocalypse.Services.Common;
using Apocalypse.Setup.Settings;
using Zenject;

namespace Apocalypse.Services.LevelInit
{
    /// <summary>
    /// Makes human units from their configs, each with its armor, weapon and skills.
    /// </summary>
    public class HumanUnitRepository
    {
        private readonly List<HumanUnitConfig> _units;
        private readonly NavigationSettings _navigationSettings;
        private readonly ArmorRepository _armorRepository;
        private readonly WeaponRepository _weaponRepository;
        private readonly SkillRepository _skillRepository;
        private readonly IRandom _random;

        [Inject]
        public HumanUnitRepository(HumanUnitConfigRegistry unitConfig, NavigationSettings navigationSettings, ArmorRepository armorRepository,
            WeaponRepository weaponRepository, SkillRepository skillRepository, IRandom random)
        {
            // Copied into a list so units can be picked by index, and so later registry changes do
            // not reach this repository.
            _units = new List<HumanUnitConfig>();
            foreach (var unit in unitConfig)
            {
                _units.Add(unit);
            }
            _navigationSettings = navigationSettings;
            _armorRepository = armorRepository;
            _weaponRepository = weaponRepository;
            _skillRepository = skillRepository;
            _random = random;
            RepositoryUtils.PrintConfig(unitConfig);
        }

        /// <summary>
        /// A new unit for each call; null for an unknown id.
        /// </summary>
        public HumanUnit GetById(string id)
        {
            var config = _units.FirstOrDefault(x => x.Id == id);
            return config != null ? Create(config) : null;
        }

        public HumanUnit GetRandom()
        {
            // An empty config list throws here, unlike GetById, which returns null for a miss.
            return Create(_units[_random.Range(0, _units.Count)]);
        }

        /// <summary>
        /// The units a player can take, one of each.
        /// </summary>
        public List<HumanUnit> GetUnitsForDebugCore()
        {
            return _units.Where(x => x.PlayerCanTake).Select(Create).ToList();
        }

        private HumanUnit Create(HumanUnitConfig config)
        {
            var unit = new HumanUnit(_navigationSettings, config);
            // An ArmorId unknown to ArmorRepository throws InvalidOperationException, and the
            // whole unit fails with it.
            unit.Armor.Value = _armorRepository.GetById(config.ArmorId);
            unit.Weapon.Value = _weaponRepository.GetById(config.WeaponId);
            // A config with no SkillIds gets an empty skill array rather than null.
            unit.ActiveSkills = (config.SkillIds ?? new string[0]).Select(_skillRepository.GetById).ToArray();
            // The full list is the active skills followed by the skills they transform into.
            // Active [A, B], where only B transforms into C, gives [A, B, C].
            unit.AllSkillsIncludeTransformable = unit.ActiveSkills
                .Concat(unit.ActiveSkills.Where(x => x.SkillToTransform != null).Select(x => x.SkillToTransform)).ToArray();
            // Skill mode and the skill's action ask the skill for its caster.
            foreach (var skill in unit.ActiveSkills)
            {
                skill.SetOwner(unit);
            }
            return unit;
        }
    }
}
