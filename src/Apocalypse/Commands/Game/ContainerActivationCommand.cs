/*
 * Runs one per-tick state machine for each activator container in the world. Each container waits
 * until its appear tick is reached, moves to activating when exactly one functional human unit
 * stands within the activation radius, and finishes when that unit's progress reaches the
 * configured cap. The activation resets if the handler leaves, if a unit of another alliance
 * enters the radius, or if the handler is hit. The state map is built on the first PerformStep.
 * The hit and start-game signal handlers are subscribed in the constructor and removed in Dispose,
 * and they share that map and the recorded start tick with the step loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Bootstrap;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services;
using Apocalypse.Services.Entity;
using Apocalypse.Signals;
using Zenject;

namespace Apocalypse.Commands.Game
{
    public class ContainerActivationCommand : GameCommand
    {
        public class Factory : Factory<ContainerActivationCommand>
        {
        }

        private readonly World _world;
        private readonly GameSettings _gameSettings;
        private readonly IsGettingHitSignal _isGettingHitSignal;
        private readonly ActivatingContainerProgressSignal.Trigger _activatingProgressSignal;
        private readonly GameLogForPlayer _gameLogForPlayer;
        private readonly ContainerActivatedSignal.Trigger _containerActivatedSignal;
        private readonly UnitAlianceManager _unitAlianceManager;
        private readonly PlayerUnitManager _playerUnitManager;
        private readonly StartGameSignal _startGameSignal;
        private readonly GameTime _gameTime;
        private readonly GameSessionData _gameSessionData;

        /// <summary>
        /// The activator map is built on the first PerformStep rather than in the constructor, so
        /// it holds the containers present in the world at that moment; the shown code never adds
        /// containers to it later.
        /// </summary>
        private bool _isInitialized;

        /// <summary>
        /// Set by OnStartGameSignal and stays 0 until that signal arrives, so appear times computed
        /// before it are based on a start tick of 0.
        /// </summary>
        private int _startAtServerTick;

        /// <summary>
        /// Idle state: nobody is activating the container yet.
        /// </summary>
        private class CanBeActivatedState : ActivatorState
        {
        }

        /// <summary>
        /// Activating state. The same instance is kept across steps and its Progress is increased
        /// in place until it reaches the cap.
        /// </summary>
        private class IsActivatingState : ActivatorState
        {
            public Unit Unit;
            public float Progress;
        }

        /// <summary>
        /// Terminal state: once reached, UpdateState returns it unchanged forever.
        /// </summary>
        private class AlreadyActivatedState : ActivatorState
        {
            public Unit Unit;
        }

        private abstract class ActivatorState
        {
        }

        public ContainerActivationCommand(World world, GameSettings gameSettings, IsGettingHitSignal isGettingHitSignal,
            UnitAlianceManager unitAlianceManager, ActivatingContainerProgressSignal.Trigger activatingProgressSignal,
            GameLogForPlayer gameLogForPlayer, ContainerActivatedSignal.Trigger containerActivatedSignal, 
            PlayerUnitManager playerUnitManager, StartGameSignal startGameSignal, GameTime gameTime, GameSessionData gameSessionData)
        {
            _world = world;
            _gameSettings = gameSettings;
            _isGettingHitSignal = isGettingHitSignal;
            _unitAlianceManager = unitAlianceManager;
            _activatingProgressSignal = activatingProgressSignal;
            _gameLogForPlayer = gameLogForPlayer;
            _containerActivatedSignal = containerActivatedSignal;
            _playerUnitManager = playerUnitManager;
            _startGameSignal = startGameSignal;
            _gameTime = gameTime;
            _gameSessionData = gameSessionData;

            _isGettingHitSignal.Event += OnGettingHit;
            _startGameSignal.Event += OnStartGameSignal;
        }

        /// <summary>
        /// Each tracked container mapped to its current state; null until the first PerformStep
        /// calls Initialize.
        /// </summary>
        private Dictionary<ActivatorContainer, ActivatorState> _activators;

        /// <summary>
        /// Unsubscribes the two handlers attached in the constructor so a disposed command no
        /// longer receives hits or start ticks.
        /// </summary>
        public override void Dispose()
        {
            _isGettingHitSignal.Event -= OnGettingHit;
            _startGameSignal.Event -= OnStartGameSignal;
        }

        protected override GameCommandStatus PerformStep()
        {
            if (!_isInitialized)
            {
                Initialize();
                _isInitialized = true;
            }

            // Iterates a copy so the loop can write the new state back into _activators without
            // changing the collection it is enumerating.
            foreach (KeyValuePair<ActivatorContainer, ActivatorState> pair in _activators.ToDictionary(x => x.Key, x => x.Value))
            {
                ActivatorContainer activator = pair.Key;
                ActivatorState state = pair.Value;
                _activators[activator] = UpdateState(activator, state);
            }

            return GameCommandStatus.InProgress;
        }

        private void OnStartGameSignal(StartGameSignal.Data data)
        {
            _startAtServerTick = data.StartAtServerTick;
        }

        private void Initialize()
        {
            _activators = _world.ActivatorContainers.ToDictionary(x => x, x => (ActivatorState)new CanBeActivatedState());
        }

        private ActivatorState UpdateState(ActivatorContainer activator, ActivatorState state)
        {
            // While the container has not appeared yet, only its countdown is refreshed and the
            // state is left untouched; activation logic starts on the first step where
            // TicksToAppear is 0 or less.
            if (activator.TicksToAppear > 0)
            {
                //gameServer.time = 0
                //1 serverTick = 3 gameTick
                int appearTime = _startAtServerTick * 3 + (activator.AppearDelay  * 1000 / 20);
                // Example: StartAtServerTick 10 and AppearDelay 2 give appearTime 30 + 100 = 130,
                // so at game tick 100 TicksToAppear becomes 30. Once the value drops to 0 or below
                // it is no longer recomputed.
                activator.TicksToAppear = appearTime - _gameTime.Tick;
                return state;
            }

            if (state is AlreadyActivatedState)
            {
                return state;
            }

            if (state is CanBeActivatedState)
            {
                // A single handler is required to start activating; two or more units in the
                // radius, even allies, block the start.
                Unit handler = GetHandlerUnit(activator);
                if (handler == null)
                {
                    //advertise we are not touched by anybody
                    return state;
                }

                // Progress starts at 0 and is first increased on the next step.
                return new IsActivatingState { Unit = handler, Progress = 0 };
            }

            if (state is IsActivatingState)
            {
                IsActivatingState isActivatingState = (IsActivatingState)state;
                Unit previousHandler = isActivatingState.Unit;
                // DetermineHandlerUnit only returns previousHandler when that unit is still in the
                // radius and every unit there shares its alliance. Any other result, including a
                // different unit, resets the container below.
                Unit handler = DetermineHandlerUnit(activator, previousHandler);
                if (handler == null || handler != previousHandler)
                {
                    return new CanBeActivatedState();
                }

                // Example: 0.5 per tick with a cap of 10 completes after 20 steps in this state.
                isActivatingState.Progress += _gameSettings.ActivatingContainerProgressOnTick;
                if (isActivatingState.Progress >= _gameSettings.ActivatingContainerProgressCap)
                {
                    // On completion the activation is logged with the handler's player name, the
                    // activated signal is fired, and the container becomes terminal. No progress
                    // signal is sent for this final step.
                    string playerName = GetPvpPlayerName(previousHandler);
                    string message = $"Activated container by [{playerName} {previousHandler.ConfigId}]";
                    _gameLogForPlayer.Write(message);
                    _containerActivatedSignal.Fire(new ContainerActivatedSignal.Data() { Unit = previousHandler, Container = activator });
                    return new AlreadyActivatedState { Unit = previousHandler };
                }

                // Progress is sent as a fraction of the cap. With progress 2 and cap 10 the signal
                // carries 0.2.
                var disableSignalData = new ActivatingContainerProgressSignal.Data
                {
                    Unit = previousHandler,
                    Progress = isActivatingState.Progress / _gameSettings.ActivatingContainerProgressCap
                };
                _activatingProgressSignal.Fire(disableSignalData);
                return state;
            }

            // Reached only if a new ActivatorState subclass is added without handling it here.
            throw new InvalidOperationException("state is not defined " + state);
        }

        private void OnGettingHit(IsGettingHitSignal.SignalData data)
        {
            GameEntity victim = data.Victim;
            //Unit is getting hit, check that is not our guy
            //If it is our guy then stop going on top of container
            foreach (KeyValuePair<ActivatorContainer, ActivatorState> pair in _activators.ToDictionary(x => x.Key, x => x.Value))
            {
                // Only an activation in progress can be interrupted; idle and finished containers
                // are ignored.
                if (pair.Value is IsActivatingState isActivatingState)
                {
                    Unit activatorHandler = isActivatingState.Unit;
                    if (activatorHandler == victim)
                    {
                        // The method returns after the first container handled by the victim, so
                        // any other container that unit is activating keeps its progress.
                        _activators[pair.Key] = new CanBeActivatedState();
                        return;
                    }
                }
            }
        }

        private Unit GetHandlerUnit(ActivatorContainer activator)
        {
            HumanUnit[] units = GetUnitsInRadius(activator.Position.Value);
            // Returns null for zero or several units, so the caller stays idle in both cases.
            return units.Length == 1 ? units[0] : null;
        }

        private Unit DetermineHandlerUnit(ActivatorContainer container, Unit previousHandler)
        {
            // The rules are checked in order: a radius with no other-alliance units, then a
            // contested radius with the previous handler inside, then a radius the previous
            // handler has left.
            HumanUnit[] units = GetUnitsInRadius(container.Position.Value);
            bool contains = units.Contains(previousHandler);
            Aliance previousHandlerAliance = _unitAlianceManager.GetAliance(previousHandler);
            // Units whose alliance differs from the previous handler's. Allies of the handler may
            // join the radius without interrupting it.
            HumanUnit[] allEnemies = units.Where(x => _unitAlianceManager.GetAliance(x) != previousHandlerAliance).ToArray();
            if (allEnemies.Length == 0)
            {
                // With no other-alliance units, the previous handler is kept if present. Otherwise
                // the first unit in the radius is returned, or null when it is empty.
                return contains ? previousHandler : units.FirstOrDefault();
            }

            // The radius is contested while the handler is still inside, so nobody holds the
            // container.
            if (contains)
            {
                return null;
            }

            // The radius is not empty here because it contains at least one other-alliance unit.
            // The first unit becomes the candidate only if every unit shares its alliance.
            HumanUnit newHandlerUnit = units.First();
            Aliance newHandlerAliance = _unitAlianceManager.GetAliance(newHandlerUnit);
            HumanUnit[] allEnemiesForNewHandler = units.Where(x => _unitAlianceManager.GetAliance(x) != newHandlerAliance)
                .ToArray();
            if (allEnemiesForNewHandler.Length == 0)
            {
                return newHandlerUnit;
            }

            return null;
        }

        private HumanUnit[] GetUnitsInRadius(WorldPosition position)
        {
            float radius = _gameSettings.ActivatingContainerRadius;
            // Only functional human units count, and a unit exactly at the radius distance is
            // included.
            var units = _world.HumanUnits
                .Where(x => x.IsFunctional.Value && WorldPosition.Distance(x.Position.Value, position) <= radius).ToArray();
            return units;
        }

        private string GetPvpPlayerName(Unit unit)
        {
            // Resolves the unit to its PvP player id and then to the session's player info to get
            // the display name used in the log line.
            Guid playerId = _playerUnitManager.GetPvpPlayer(unit);
            var playerInfo = _gameSessionData.GetPlayerInfo(playerId);
            return playerInfo.Name;
        }
    }
}
