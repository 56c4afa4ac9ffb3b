/*
 * Builds a new Armor for each lookup by copying the config's id, damage reduction, dodge chance
 * and shield value from the armor registry injected at construction.
 */
using System;
using Apocalypse.NetClient.Models.Registry;
using Apocalypse.Services.Network;
using Zenject;

namespace Apocalypse.Services.LevelInit
{
    /// <summary>
    /// Makes armor from its config by id.
    /// </summary>
    public class ArmorRepository
    {
        private readonly ArmorConfigRegistry _armors;

        [Inject]
        public ArmorRepository(ArmorConfigRegistry armorConfig)
        {
            _armors = armorConfig;
            RepositoryUtils.PrintConfig(armorConfig);
        }

        /// <summary>
        /// Each call returns new Armor; an unknown id throws.
        /// </summary>
        public Armor GetById(string id)
        {
            // Enumerating the registry walks its current Data list, so a later SetData is seen
            // here. The first match wins, and a miss throws InvalidOperationException rather than
            // the registry's KeyNotFoundException.
            foreach (var armor in _armors)
            {
                if (armor.Id == id)
                {
                    return new Armor
                    {
                        ConfigId = armor.Id,
                        DamageReduction = armor.DamageReduction,
                        DodgeChance = armor.DodgeChance,
                        ShieldValue = armor.ShieldValue
                    };
                }
            }
            throw new InvalidOperationException("Armor not found: " + id);
        }
    }
}
