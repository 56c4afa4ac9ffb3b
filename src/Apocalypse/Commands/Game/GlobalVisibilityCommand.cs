/*
 * Every fifth call recomputes two visibility flags over all world objects. For game logic, each
 * observer is first marked visible in attack commands. Then any object that VisibilityProperties
 * reports as hidden from the enemy is marked invisible; no other object is reset. For the local
 * player, each object without manual visibility gets IsVisibleForLocalPlayer from a line-of-sight
 * test against the player's observers. In debug core mode, the game-logic pass also uses only the
 * player's observers instead of all observers.
 */
using System.Collections.Generic;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Navigation;
using Apocalypse.Services.Entity;
using Apocalypse.View.Entity;
using UnityEngine;

namespace Apocalypse.Commands.Game
{
    public class GlobalVisibilityCommand : GameCommand
    {
        private readonly INavProvider _navProvider;
        private readonly World _world;
        private readonly FovObserverCollection _observerCollection;
        private readonly VisibilityProperties _visibilityProperties;

        /// <summary>
        /// Call counter that wraps to 0 every fifth call, cycling 1, 2, 3, 4, 0.
        /// </summary>
        private int _currentN;
        private readonly int _checkEveryN = 5;

        [Zenject.Inject]
        public GlobalVisibilityCommand(World world, FovObserverCollection observerCollection, VisibilityProperties visibilityProperties, INavProvider navProvider)
        {
            _world = world;
            _observerCollection = observerCollection;
            _visibilityProperties = visibilityProperties;
            _navProvider = navProvider;
            _currentN = 0;
        }

        public override void Dispose()
        {
        }

        protected override GameCommandStatus PerformStep()
        {
            // Calls 1 to 4 return without work. On the fifth call the counter resets and the pass
            // runs, so the first pass happens on the fifth call.
            ++_currentN;

            //checking optimization 
            if(_currentN % _checkEveryN == 0)
                _currentN = 0;
            else
                return  GameCommandStatus.InProgress;
            
            List<GameEntity> entities = _world.GetObjects();
            List<FovObserverCollection.Observer> observers = _observerCollection.GetAllObservers();
            List<FovObserverCollection.Observer> observersForPlayer = _observerCollection.GetObserversForPlayer();

            if (DebugData.IsDebugCoreMode)
            {
                SetVisibleObjectsForGameLogic(observersForPlayer, entities);
                SetVisibleObjectsForPlayer(observersForPlayer, entities);
            }
            else
            {
                SetVisibleObjectsForGameLogic(observers, entities);
                SetVisibleObjectsForPlayer(observersForPlayer, entities);
            }
            
            return GameCommandStatus.InProgress;
        }

        private void SetVisibleObjectsForGameLogic(List<FovObserverCollection.Observer> observers, List<GameEntity> worldObjects)
        {
            // Order matters. Observers are set true first, so an observer that is also hidden from
            // the enemy ends up false after the second loop. Objects that are neither observers
            // nor hidden keep their previous value.
            for (var i = 0; i < observers.Count; i++)
            {
                observers[i].Entity.IsVisibleInUnitAttackCommands.Value = true;
            }

            for (var i = 0; i < worldObjects.Count; i++)
            {
                var obj = worldObjects[i];

                if (!_visibilityProperties.GetVisibleForEnemy(obj))
                {
                    obj.IsVisibleInUnitAttackCommands.Value = false;
                }
            }
        }

        private void SetVisibleObjectsForPlayer(List<FovObserverCollection.Observer> observers, List<GameEntity> worldObjects)
        {
            for (var i = 0; i < worldObjects.Count; i++)
            {
                var obj = worldObjects[i];

                // Objects with manual visibility keep whatever value was set for them elsewhere.
                if(obj.HasManualVisibility) 
                    continue;
                
                obj.IsVisibleForLocalPlayer.Value = IsOnLineOfSight(observers, obj);
            }
        }
        

        /// <summary>
        /// Returns true for an object that is itself an observer. Returns false for an object
        /// hidden from the enemy. Otherwise returns true as soon as one observer has the object
        /// within its radius and an unblocked view of it.
        /// </summary>
        private bool IsOnLineOfSight(List<FovObserverCollection.Observer> observers, GameEntity worldObject)
        {
            // If entity is one of the observers - it's always visible for itself
            for (var i = 0; i < observers.Count; i++)
            {
                var observer = observers[i];
                if (worldObject == observer.Entity)
                {
                    return true;
                }
            }

            // Check if entity can be seen by the enemy
            if (_visibilityProperties.GetVisibleForEnemy(worldObject) == false)
            {
                return false;
            }

            // Check every observer
            for (var i = 0; i < observers.Count; i++)
            {
                // The more expensive IsLineOfSight test runs only for observers whose radius
                // already covers the object. The loop stops at the first observer that passes both
                // tests.
                var observer = observers[i];

                WorldPosition objectPosition = worldObject.Position.Value;
                WorldPosition observerPosition = observer.Entity.Position.Value;

                // Squared distance is compared with the squared radius, which avoids a square
                // root. The test is strictly less-than, so an object exactly at Radius is outside
                // the field of view.
                float distanceSqr = WorldPosition.DistanceSqr(objectPosition, observerPosition);

                // Check if it's near observer
                bool isInFOV = distanceSqr < observer.Radius * observer.Radius;
                if (isInFOV)
                {
                    // Check if it's not obscured by view blockers
                    bool isVisible = _navProvider.IsLineOfSight(objectPosition, observerPosition, NavPointFlags.ViewBlocker, VisionFlags.FieldOfView);
                    if (isVisible)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public class Factory : Zenject.Factory<GlobalVisibilityCommand> { }
    }
}
