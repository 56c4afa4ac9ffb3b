/*
 * Stores a can-move flag for each entity. An entity that was never set reports true, and each
 * later set for the same entity replaces the earlier value.
 */
using System.Collections.Generic;
using Apocalypse.Model.Entity;

namespace Apocalypse.Services.Entity
{
    public class MovementProperties
    {
        private readonly Dictionary<GameEntity, bool> _unitMovementProperty = new Dictionary<GameEntity, bool>();

        public bool GetUnitCanMove(GameEntity entity)
        {
            if (!_unitMovementProperty.ContainsKey(entity))
                return true;

            return _unitMovementProperty[entity];
        }

        public void SetUnitCanMove(GameEntity entity, bool canMove)
        {
            _unitMovementProperty[entity] = canMove;
        }
    }
}
