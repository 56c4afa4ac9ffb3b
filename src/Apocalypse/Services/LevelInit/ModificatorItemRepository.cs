using System;
using System.Collections.Generic;
using Apocalypse.Model.Config;
using Apocalypse.Setup.Registry;
using Apocalypse.Services.Network;
using Zenject;

namespace Apocalypse.Services.LevelInit
{
    /// <summary>
    /// Makes modificator items (the inventory items that carry modifications) from their configs by id.
    /// </summary>
    public class ModificatorItemRepository
    {
        private readonly List<ModificatorConfig> _modificators = new List<ModificatorConfig>();

        [Inject]
        public ModificatorItemRepository(ModificatorConfigRegistry modificatorConfig)
        {
            foreach (var modificator in modificatorConfig)
            {
                _modificators.Add(modificator);
            }
        }

        /// <summary>
        /// A new item for each call; an unknown id throws.
        /// </summary>
        public ModificatorItem GetById(string id)
        {
            foreach (var modificator in _modificators)
            {
                if (modificator.Id == id)
                {
                    return new ModificatorItem {ConfigId = modificator.Id, Modifications = modificator.Modifications};
                }
            }
            throw new InvalidOperationException("Modificator not found: " + id);
        }
    }
}
