/*
 * Drives the fixed-tick game simulation. Each fixed tick it advances every registered game command
 * by one step, then ticks the synchronized tickables, and it paces how many ticks it simulates by
 * what the tick service reports as received from the server. Commands enter through AddCommand and
 * sit in an index-keyed sorted list, so they run in insertion order. Once a pass sees a command
 * finished, it is removed, announced through CommandComplete or CommandAborted, and disposed.
 * Outside debug core mode nothing runs until the tick service has enough ticks to start, and every
 * played tick is followed by a state dump.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.NetClient.Metrics;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services;
using Apocalypse.Services.Network.Service;
using Apocalypse.View.Entity;
using Zenject;

namespace Apocalypse.Commands
{
    public class CommandProcessor : ProfiledFixedTickable, IDisposable
    {
        private static readonly MetricsMetaFactory MetricsFactory = new MetricsMetaFactory(nameof(CommandProcessor), "method");

        private readonly NetworkSettings _networkSettings;
        private readonly TickService _tickService;
        private readonly DumpStateService _dumpStateService;
        private readonly List<SynchronizedTickable> _synchronizedTickables;

        /// <summary>
        /// Keys come from _commandIndex, so iteration order is the order in which commands were
        /// added.
        /// </summary>
        private readonly SortedList<int, IGameCommand> _activeCommands;
        private readonly bool _debug = false;
        /// <summary>
        /// Set once the initial tick has been fixed, so later fixed ticks skip the start check.
        /// </summary>
        private bool _isNetworkGameStarted;

        /// <summary>
        /// Both events fire after the command has left the active list and before it is disposed.
        /// </summary>
        public Action<IGameCommand> CommandAborted;
        public Action<IGameCommand> CommandComplete;
        /// <summary>
        /// Incremented after every add, so each key is unique and SortedList.Add never meets a
        /// repeated key.
        /// </summary>
        private int _commandIndex = 0;

        [Inject]
        public CommandProcessor(NetworkSettings networkSettings, TickService tickService, DumpStateService dumpStateService, List<SynchronizedTickable> synchronizedTickables)
        {
            _networkSettings = networkSettings;
            _tickService = tickService;
            _dumpStateService = dumpStateService;
            _synchronizedTickables = synchronizedTickables;

            _activeCommands = new SortedList<int, IGameCommand>();
        }

        /// <summary>
        /// Disposes the commands still active without firing CommandAborted and without clearing
        /// the list.
        /// </summary>
        public void Dispose()
        {
            foreach (var command in _activeCommands)
            {
                command.Value.Dispose();
            }
        }


        protected override void ProfiledFixedTick()
        {
            if (DebugData.DisableCommandProcessor)
            {
                return;
            }

            // Debug core mode plays exactly one tick per fixed tick, with no server pacing and no
            // state dump.
            if (DebugData.IsDebugCoreMode)
            {
                RunActiveCommands();
                _tickService.IncreaseLastPlayedTick();
                return;
            }

            if (!_isNetworkGameStarted)
            {
                if (!_tickService.IsReceivedEnoughTicksToStart())
                {
                    return;
                }

                _tickService.SetInitialTick();
                _isNetworkGameStarted = true;
            }

            // The loop runs once unless TempAdjustClientSpeedByRunClientTicks is on and the
            // backlog is large. With ReduceSpeedWhenTicksToPlayMoreThan = 2 and ticksToPlay = 5, 5
            // - 1 > 2, so another tick is played within the same fixed tick; ticksToPlay is read
            // afresh on each pass.
            int ticksToPlay;
            do
            {
                if (_tickService.IsFinalServerTickPlayed())
                {
                    return;
                }

                ticksToPlay = _tickService.GetTicksToPlay();

                // The two speed-adjust modes exclude each other: fixedDeltaTime is changed only
                // when catch-up by extra loop passes is off.
                if (_networkSettings.TempIsAdjustClientSpeedToServerTick && !_networkSettings.TempAdjustClientSpeedByRunClientTicks)
                {
                    TempTickSpeedAdjacent(ticksToPlay);
                }

                // Zero means no received tick is ready, so the simulation waits instead of running
                // ahead of the server.
                if (ticksToPlay == 0)
                {
                    return;
                }

                RunActiveCommands();
                _tickService.IncreaseLastPlayedTick();
                _dumpStateService.DumpState();
            }
            while (_networkSettings.TempAdjustClientSpeedByRunClientTicks && ticksToPlay - 1 > _networkSettings.ReduceSpeedWhenTicksToPlayMoreThan);
        }

        private void RunActiveCommands()
        {
            if (_debug)
            {
                foreach (var command in _activeCommands)
                {
                    DebugLogCommand(command.Value);
                }
            }

            // The array copy is needed because completed and aborted commands are removed from
            // _activeCommands inside this loop, and changing a SortedList while enumerating it
            // throws.
            foreach (var command in _activeCommands.ToArray())
            {
                RunCommand(command.Value);
            }

            // Synchronized tickables run after all commands in the same tick, so they see this
            // tick's command results.
            for (int i = 0; i < _synchronizedTickables.Count; i++)
            {
                var synchronizedTickable = _synchronizedTickables[i];
                synchronizedTickable.ProfiledTick();
            }
        }

        /// <summary>
        /// A command whose status turns Complete or Aborted during FixedStep is removed only when a
        /// later pass reads that status. Any other status value throws.
        /// </summary>
        private void RunCommand(IGameCommand command)
        {
            switch (command.Status)
            {
                case GameCommandStatus.InProgress:
                    command.FixedStep();
                    break;
                case GameCommandStatus.Complete:
                    FireCommandComplete(command);
                    break;
                case GameCommandStatus.Aborted:
                    FireCommandAborted(command);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #region Public interface

        public IGameCommand AddCommand(IGameCommand command)
        {
            _activeCommands.Add(_commandIndex, command);
            _commandIndex++;

            return command;
        }

        private void FireCommandComplete(IGameCommand command)
        {
            // IndexOfValue finds the command by linear search, so removal costs time proportional
            // to the number of active commands.
            var index = _activeCommands.IndexOfValue(command);
            _activeCommands.RemoveAt(index);
            CommandComplete?.Invoke(command);
            command.Dispose();
        }

        private void FireCommandAborted(IGameCommand command)
        {
            var index = _activeCommands.IndexOfValue(command);
            _activeCommands.RemoveAt(index);
            CommandAborted?.Invoke(command);
            command.Dispose();
        }

        /// <summary>
        /// Both queries are deferred: they read _activeCommands when enumerated, not when called.
        /// </summary>
        public IEnumerable<T> GetCommands<T>(Func<T, bool> predicate) where T : IGameCommand
        {
            return _activeCommands.Select(x => x.Value).OfType<T>().Where(predicate);
        }

        public IEnumerable<T> GetCommands<T>() where T : IGameCommand
        {
            return _activeCommands.Select(x => x.Value).OfType<T>();
        }

        #endregion


        #region Temporary methods to sync client and server side time

        /// <summary>
        /// Raising fixedDeltaTime makes fixed ticks less frequent. With 0.02 and
        /// TempTickSpeedReducement 0.1, a tick with nothing to play gives 0.022. A backlog above
        /// ReduceSpeedWhenTicksToPlayMoreThan shrinks it instead: 0.02 with TempTickSpeedAddiction
        /// 0.1 gives 0.018. Changes compound across calls.
        /// </summary>
        private void TempTickSpeedAdjacent(int ticksToPlay)
        {
            if (ticksToPlay == 0)
            {
                UnityEngine.Time.fixedDeltaTime = UnityEngine.Time.fixedDeltaTime * (1 + _networkSettings.TempTickSpeedReducement);

                if (_debug)
                {
                    UnityEngine.Debug.LogWarning("reduce speed " + UnityEngine.Time.fixedDeltaTime);
                }
            }
            else if (ticksToPlay > _networkSettings.ReduceSpeedWhenTicksToPlayMoreThan)
            {
                UnityEngine.Time.fixedDeltaTime = UnityEngine.Time.fixedDeltaTime * (1 - _networkSettings.TempTickSpeedAddiction);

                if (_debug)
                {
                    UnityEngine.Debug.LogWarning("increase speed " + UnityEngine.Time.fixedDeltaTime);
                }
            }
        }

        #endregion

        /// <summary>
        /// For a team action command that includes the unit selected in DebugData, logs the action
        /// type (or its unit sequence) and the command status.
        /// </summary>
        private void DebugLogCommand(IGameCommand command)
        {
            if (command is TeamActionGameCommand cmd)
            {
                foreach (var unit in cmd.UnitPriorities.Keys)
                {
                    if (unit.InstanceId == DebugData.SelectedUnitId)
                    {
                        var action = cmd.GetTeamAction();
                        var type = action.GetType().ToString();
                        if (action is SingleUnitInTeamAction uaAction)
                        {
                            type = uaAction.GetUnitSequence().ToString();
                        }

                        UnityEngine.Debug.LogError($"{unit.InstanceId} cmd {type} {command.Status}");
                    }
                }
            }
        }
    }
}
