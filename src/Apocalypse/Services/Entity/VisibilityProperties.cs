/*
 * Stores a flag for each entity saying whether enemies can see it. Entities that were never set
 * count as visible, and each set replaces the previous value.
 */
using System.Collections.Generic;
using Apocalypse.Model.Entity;

namespace Apocalypse.Services.Entity
{
    public class VisibilityProperties
    {
        private readonly Dictionary<GameEntity, bool> _visibleForEnemyProperty = new Dictionary<GameEntity, bool>();

        public bool GetVisibleForEnemy(GameEntity entity)
        {
            if (!_visibleForEnemyProperty.ContainsKey(entity))
                return true;

            return _visibleForEnemyProperty[entity];
        }

        public void SetVisibleForEnemy(GameEntity entity, bool isVisible)
        {
            _visibleForEnemyProperty[entity] = isVisible;
        }
    }
}
