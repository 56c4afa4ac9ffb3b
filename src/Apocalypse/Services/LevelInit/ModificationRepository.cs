using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Registry;
using Apocalypse.Services.Network;
using Zenject;

namespace Apocalypse.Services.LevelInit
{
    /// <summary>
    /// Makes modifications from their configs by id and level.
    /// </summary>
    public class ModificationRepository
    {
        private readonly List<ModificationConfig> _modifications;

        [Inject]
        public ModificationRepository(ModificationConfigRegistry modificationConfig)
        {
            _modifications = modificationConfig.Data.ToList();
            RepositoryUtils.PrintConfig(modificationConfig);
        }

        /// <summary>
        /// A new modification for each call; throws for an unknown id or level.
        /// </summary>
        public Modification GetModification(string id, int level)
        {
            var config = _modifications.FirstOrDefault(x => x.Id == id && x.Level == level);
            if (config == null)
                throw new InvalidOperationException("Modification not found: " + id + " level " + level);
            return new Modification {ConfigId = config.Id, Name = config.Id, Level = config.Level, Parameter = config.Parameter, Value = config.Value};
        }
    }
}
