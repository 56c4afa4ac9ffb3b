using System.Collections.Generic;
using Zenject;

namespace Apocalypse.Model.Entity.Behavior
{
    /// <summary>
    /// Picks a target among the world's functional units that the friend-or-foe check calls
    /// enemies; the target selector makes the choice, null when there is none.
    /// </summary>
    public class SelectTargetStrategy
    {
        private readonly World _world;

        public IFriendOrFoeIdentification FriendOrFoeIdentification;
        public ITargetSelector TargetSelector;

        [Inject]
        public SelectTargetStrategy(World world)
        {
            _world = world;
        }

        public GameEntity Execute()
        {
            var possibleTargets = new List<GameEntity>();
            foreach (var entity in _world.GetObjects())
            {
                var unit = entity as Unit;
                if (unit != null && unit.IsAlive.Value && unit.IsFunctional.Value && FriendOrFoeIdentification.IsEnemy(unit))
                {
                    possibleTargets.Add(unit);
                }
            }
            return TargetSelector.Select(possibleTargets);
        }

        public class Factory : Factory<SelectTargetStrategy>
        {
        }
    }
}
