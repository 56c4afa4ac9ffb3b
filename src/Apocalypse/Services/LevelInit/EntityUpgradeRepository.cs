/*
 * Takes a copy of the upgrade configs when constructed. It answers two kinds of query: every
 * upgrade of one entity, or the single upgrade for an entity and level. Both go through Create,
 * which builds a new EntityUpgrade from each matching config.
 */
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
    /// Looks up the upgrades of game entities (units, weapons) by entity id and level.
    /// </summary>
    public class EntityUpgradeRepository
    {
        private readonly List<EntityUpgradeConfig> _upgrades;

        [Inject]
        public EntityUpgradeRepository(EntityUpgradeConfigRegistry upgradeConfig)
        {
            // ToList copies the configs, so a later SetData on the registry does not change what
            // this repository sees.
            _upgrades = upgradeConfig.Data.ToList();
            RepositoryUtils.PrintConfig(upgradeConfig);
        }

        public IEnumerable<EntityUpgrade> GetUpgradesFor(string entityId)
        {
            // ToArray runs the query now, so callers get a fixed result that is safe to enumerate
            // twice. An entity with no upgrades gives an empty array, not null.
            return _upgrades.Where(x => x.EnitiyId == entityId).Select(Create).ToArray();
        }

        /// <summary>
        /// Throws when the entity has no upgrade of that level.
        /// </summary>
        public EntityUpgrade GetEntityUpgrade(string entityId, int level)
        {
            // If two configs share the same entity and level, the one earlier in the list is used.
            var config = _upgrades.FirstOrDefault(x => x.EnitiyId == entityId && x.Level == level);
            if (config == null)
                throw new InvalidOperationException("Upgrade not found: " + entityId + " level " + level);
            return Create(config);
        }

        private static EntityUpgrade Create(EntityUpgradeConfig config)
        {
            return new EntityUpgrade
            {
                ConfigId = config.Id, EnitiyId = config.EnitiyId, Level = config.Level, Modifications = config.Modifications, Cost = config.Cost
            };
        }
    }
}
