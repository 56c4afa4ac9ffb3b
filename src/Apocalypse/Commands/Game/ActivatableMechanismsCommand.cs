/*
 * Runs for the whole battle as a never-ending command. Every sixth step it walks all activatable
 * mechanisms in the world and moves each one through its activation states. Before its appear
 * delay ends, a mechanism counts down TicksToAppear and, unless friendly, is shown only while an
 * observer of the local player has line of sight. After that, a nearby matching entity starts
 * activation, which finishes with OnActivate once TicksToActivate reaches zero. Visibility,
 * countdowns and state are all written onto the mechanism objects themselves.
 */
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Navigation;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Services.Entity;
using Apocalypse.Services.Network;
using Apocalypse.Utils;
using Zenject;

namespace Apocalypse.Commands.Game
{
    public class ActivatableMechanismsCommand : GameCommand
    {
        private readonly EntityMaskUtil _entityMaskUtil;
        private readonly World _world;
        private readonly GameTime _gameTime;
        private readonly INavProvider _navProvider;
        private int _step;
        private readonly UnitAlianceManager _unitAlianceManager;
        private readonly FovObserverCollection _observerCollection;
        
        /// <summary>
        /// _step counts up to 6, the check runs, and _step goes back to 0, so checks happen on
        /// every sixth step.
        /// </summary>
        private readonly int _checkEveryStepCount = 5;

        
        public ActivatableMechanismsCommand(World world, EntityMaskUtil entityMaskUtil, GameTime gameTime, INavProvider navProvider, UnitAlianceManager unitAlianceManager, FovObserverCollection observerCollection)
        {
            _world = world;
            _entityMaskUtil = entityMaskUtil;
            _gameTime = gameTime;
            _navProvider = navProvider;
            _unitAlianceManager = unitAlianceManager;
            _observerCollection = observerCollection;
        }

        public override void Dispose()
        {
        }

        protected override GameCommandStatus PerformStep()
        {
            _step++;
            if (_step > _checkEveryStepCount)
            {
                var mechanisms = _world.ActivatableMechanisms.ToArray();
                // Observers are fetched only when there is at least one mechanism; with none, the
                // loop body never runs and observers stays null.
                List<FovObserverCollection.Observer> observers = null;
                if (mechanisms.Length > 0)
                {
                    observers = _observerCollection.GetObserversForPlayer();
                }
                var currentTick = _gameTime.Tick;
                for (var i = 0; i < mechanisms.Length; i++)
                {
                    var mechanism = mechanisms[i];
                    if(mechanism.ActivatedState == ActivatableMechanismState.IsActivated)
                        continue;
                    // Mechanisms allied as SimpleFriendlyHuman keep whatever visibility they
                    // already have; all others get their visibility recomputed here.
                    var isMechanismNotAlwaysVisible = _unitAlianceManager.GetAliance(mechanism) != Aliance.SimpleFriendlyHuman;

                    // Example: AppearTick 100, TicksToStartCheckingTriggers 30 and current tick
                    // 110 give TicksToAppear 20, and no trigger check happens yet.
                    if (currentTick < (mechanism.AppearTick + mechanism.ActivateTriggers.TicksToStartCheckingTriggers))
                    {
                        mechanism.TicksToAppear = mechanism.AppearTick + mechanism.ActivateTriggers.TicksToStartCheckingTriggers -
                                                  currentTick;
                        
                        if (isMechanismNotAlwaysVisible)
                        {
                            mechanism.IsVisibleForLocalPlayer.Value = IsOnLineOfSight(observers, mechanism);
                        }
                    }                                            
                    else
                    {
                        mechanism.TicksToAppear = 0;
                        if (mechanism.ActivatedState == ActivatableMechanismState.NonActivated)
                        {
                            var triggers = mechanism.ActivateTriggers;
                            var toActivate = CheckIsToActivate(mechanism, triggers);

                            if (toActivate)
                            {
                                mechanism.StartActivatingTick = currentTick;
                                mechanism.ActivatedState = ActivatableMechanismState.IsBeingActivated;
                                // Once activation starts, the mechanism stays visible regardless
                                // of observers.
                                mechanism.IsVisibleForLocalPlayer.Value = true;
                            }
                            else if (isMechanismNotAlwaysVisible)
                            {
                                mechanism.IsVisibleForLocalPlayer.Value = false;
                            }
                        }
                        else if (mechanism.ActivatedState == ActivatableMechanismState.IsBeingActivated)
                        {
                            // Example: StartActivatingTick 200, TicksToActivate 50 and tick 240
                            // give 10. Because checks come only every sixth step, the value may
                            // already be negative when first seen, and OnActivate runs at that
                            // check.
                            mechanism.TicksToActivate = mechanism.StartActivatingTick + mechanism.ActivateTriggers.TicksToActivate - currentTick;

                            if (mechanism.TicksToActivate <= 0)
                            {
                                mechanism.ActivatedState = ActivatableMechanismState.IsActivated;
                                mechanism.OnActivate();
                            }
                        }
                    }
                }

                _step = 0;
            }
            return GameCommandStatus.InProgress;
        }

        /// <summary>
        /// Returns true on the first damageable entity within ActivateInRadius, other than the
        /// mechanism itself, that the mask matches. An empty neighbourhood returns false.
        /// </summary>
        private bool CheckIsToActivate(GameEntity mechanism, ActivateTriggers triggers)
        {
            var activateInRadius = triggers.ActivateInRadius;
            var mask = triggers.ActivateByEntities;
            var position = mechanism.Position.Value;

            var activateEntities = _world.GetDamageableEntitiesAround(position, activateInRadius);
            for (var i = 0; i < activateEntities.Count; i++)
            {
                var entity = activateEntities[i];
                
                if (entity != mechanism && _entityMaskUtil.Matches(mask, entity, mechanism))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Squared distances avoid a square root: a radius of 10 compares against 100, so a squared
        /// distance of 81 passes and 100 does not. Only observers in range get the nav
        /// line-of-sight test, and the first clear line returns true.
        /// </summary>
        private bool IsOnLineOfSight(List<FovObserverCollection.Observer> observers, GameEntity worldObject)
        {
            for (var j = 0; j < observers.Count; j++)
            {
                var observer = observers[j];
                var p1 = worldObject.Position.Value;
                var p2 = observer.Entity.Position.Value;

                var squareDist = WorldPosition.DistanceSqr(p1, p2);
                if (squareDist < observer.Radius * observer.Radius)
                {
                    var lineOfSight = _navProvider.IsLineOfSight(p1, p2, NavPointFlags.ViewBlocker, VisionFlags.Obstacle);
                    if (lineOfSight)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public class Factory: Factory<ActivatableMechanismsCommand>
        { }
    }
}
