/*
 * Maps each entity to its alliance, and registering an entity again replaces its alliance. Only
 * SimpleFriendlyHuman counts as friendly.
 */
using System.Collections.Generic;
using Apocalypse.Model.Entity;

namespace Apocalypse.Services.Entity
{
    public class UnitAlianceManager
    {
        private readonly Dictionary<GameEntity, Aliance> _aliances;

        public UnitAlianceManager()
        {
            _aliances = new Dictionary<GameEntity, Aliance>();
        }

        public void RegisterEntity(GameEntity entity, Aliance aliance)
        {
            _aliances[entity] = aliance;
        }

        public Aliance GetAliance(GameEntity entity)
        {
            // Throws KeyNotFoundException for an entity never passed to RegisterEntity, so that
            // call must come first.
            return _aliances[entity];
        }

        public bool GetIsFriendly(GameEntity entity)
        {
            return GetAliance(entity) == Aliance.SimpleFriendlyHuman;
        }
    }
}
