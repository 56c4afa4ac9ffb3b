/*
 * Decides on each game tick whether players have been knocked out and whether the battle is over,
 * and reports each outcome through signal triggers. On its first step it builds alliance rosters
 * from the session data. Each later step removes players whose human units have no lives left,
 * then checks the end conditions in order: last tick, one or zero alliances with players, or three
 * container activations. Container activations arrive through a subscription made in the
 * constructor and released in Dispose, and they collect in a list that the end check reads. Debug
 * core mode skips the rosters and completes as soon as the local core stops working or the local
 * player's other units are all dead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Bootstrap;
using Apocalypse.Model.Entity;
using Apocalypse.Services;
using Apocalypse.Services.Network;
using Apocalypse.Services.Network.Service;
using Apocalypse.Signals;
using Apocalypse.View.Entity;
using Zenject;

namespace Apocalypse.Commands.Game
{
    /// <summary>
    /// Per-tick check for each player being out and for the battle ending; returns Aborted once the
    /// battle ends.
    /// </summary>
    public class CheckGameOverCommand : GameCommand
    {
        private readonly LocalGameOverSignal.Trigger _localGameoverTrigger;
        private readonly GameSessionData _gameSessionData;
        private readonly PlayerUnitManager _playerUnitManager;
        private readonly GameLogForPlayer _logForPlayer;
        private readonly BattleEndSignal.Trigger _battleEndSignal;
        private readonly TickService _tickService;
        private readonly PlayerGameOverSignal.Trigger _playerGameoverTrigger;
        private readonly ContainerActivatedSignal _containerActivatedSignal;
        /// <summary>
        /// Only the count of this list is read, in CheckBattleEnd; the units themselves are never
        /// inspected.
        /// </summary>
        private readonly List<Unit> _unitActivatedContainers;

        /// <summary>
        /// Stays null until Initialize runs. Players are removed from these lists as they are
        /// eliminated, and the same list object is handed to BattleEndSignal, so receivers see the
        /// players still remaining.
        /// </summary>
        private List<LiveAliance> _liveAliances;
        private Guid _localPlayerId;
        private bool _isInitialized;

        public CheckGameOverCommand(GameSessionData gameSessionData,
                                    PlayerUnitManager playerUnitManager,
                                    LocalGameOverSignal.Trigger localGameoverTrigger,
                                    GameLogForPlayer logForPlayer,
                                    BattleEndSignal.Trigger battleEndSignal,
                                    TickService tickService,
                                    PlayerGameOverSignal.Trigger playerGameoverTrigger,
                                    ContainerActivatedSignal containerActivatedSignal)
        {
            _gameSessionData = gameSessionData;
            _playerUnitManager = playerUnitManager;
            _localGameoverTrigger = localGameoverTrigger;
            _logForPlayer = logForPlayer;
            _battleEndSignal = battleEndSignal;
            _tickService = tickService;
            _playerGameoverTrigger = playerGameoverTrigger;
            _containerActivatedSignal = containerActivatedSignal;
            _unitActivatedContainers = new List<Unit>();

            // Subscribing in the constructor records activations even before the first
            // PerformStep. Dispose must run to detach the handler, or the signal keeps a reference
            // to this command.
            _containerActivatedSignal.Event += OnContainerActivated;
        }

        public override void Dispose()
        {
            _containerActivatedSignal.Event -= OnContainerActivated;
        }

        protected override GameCommandStatus PerformStep()
        {
            // Debug core mode skips alliance tracking and ends only on the local player's core or
            // units.
            if (View.Entity.DebugData.IsDebugCoreMode)
            {
                if (!_isInitialized)
                {
                    _localPlayerId = _gameSessionData.PlayerId;
                    _isInitialized = true;
                }
                return GameoverInDebugCoreMode() ? GameCommandStatus.Complete : GameCommandStatus.InProgress;
            }

            if (!_isInitialized)
            {
                Initialize();
                _isInitialized = true;
            }

            // Eliminations run before the end check, so players knocked out on this tick already
            // count toward the alliance totals below.
            CheckLocalPlayerGameover();
            return CheckBattleEnd() ? GameCommandStatus.Aborted : GameCommandStatus.InProgress;
        }

        private void Initialize()
        {
            _localPlayerId = _gameSessionData.PlayerId;
            // Alliance and player lists are built once, from the first tick's session data and
            // units.
            _liveAliances = new List<LiveAliance>(_gameSessionData.PvpPlayerAliances.Aliances.Length);
            // Alliances keep the same order as in the session data.
            for (int i = 0; i < _gameSessionData.PvpPlayerAliances.Aliances.Length; i++)
            {
                BattleAlianceData battleAliance = _gameSessionData.PvpPlayerAliances.Aliances[i];
                var aliance = new LiveAliance()
                {
                    Players = battleAliance.Players.Select(x => new PlayerData()
                    {
                        Id = x.PlayerId, 
                        Units = GetPlayerUnits(x)
                    }).ToList()
                };

                _liveAliances.Add(aliance);
            }
        }

        private Unit[] GetPlayerUnits(BattlePlayerData data)
        {
            // Only units whose ConfigId appears in the player's battle data are counted for that
            // player.
            return _playerUnitManager.GetPvpPlayerUnits(data.PlayerId)
                                     .Where(unit => data.Units.Any(unitData => unitData.UnitId == unit.ConfigId)).ToArray();
        }

        /// <summary>
        /// Every activation is appended, so the same unit activating twice counts twice.
        /// </summary>
        private void OnContainerActivated(ContainerActivatedSignal.Data data)
        {
            _unitActivatedContainers.Add(data.Unit);
        }

        private void CheckLocalPlayerGameover()
        {
            for (int i = 0; i < _liveAliances.Count; i++)
            {
                LiveAliance liveAliance = _liveAliances[i];
                for (int j = 0; j < liveAliance.Players.Count; j++)
                {
                    PlayerData player = liveAliance.Players[j];
                    if (IsAllUnitsDead(player.Units))
                    {
                        // Player is removed so the gameover signal fires once; j-- keeps the next
                        // player from being skipped.
                        liveAliance.Players.RemoveAt(j);
                        j--;

                        _logForPlayer.Write($"Gameover for {player}");

                        // This fires for every eliminated player, local or remote. The local
                        // player also gets LocalGameOverSignal.
                        _playerGameoverTrigger.Fire(new PlayerGameOverSignal.Data()
                            {PlayerId = player.Id });

                        if (player.Id == _localPlayerId)
                        {
                            _localGameoverTrigger.Fire(new LocalGameOverSignal.Data()
                                {Reason = LocalGameOverSignal.Reason.AllPlayersDead});
                        }
                    }
                }
            }
        }

        private bool CheckBattleEnd()
        {
            // Time expiry is checked first and wins even if alliance counts would also end the
            // battle on this tick.
            bool isLastTick = _tickService.GetTicksToPlayUntilEndSession() == 1;
            if (isLastTick)
            {
                _battleEndSignal.Fire(new BattleEndSignal.Data()
                {
                    LiveAliances = _liveAliances, 
                    Reason = BattleEndSignal.Reason.TimeExpired
                });
                return true;
            }

            // Counts alliances that still have at least one player. For example, remaining players
            // of [2, 0, 1] across three alliances give 2, so the battle goes on unless the
            // container rule applies.
            int numLiveAlitances = 0;
            for (int i = 0; i < _liveAliances.Count; i++)
            {
                LiveAliance liveAliance = _liveAliances[i];
                if (liveAliance.Players.Count > 0)
                {
                    numLiveAlitances++;
                }
            }

            // Ends when exactly one alliance still has players, so a single-alliance session ends
            // on its first tick.
            if (numLiveAlitances == 1)
            {
                _battleEndSignal.Fire(new BattleEndSignal.Data()
                {
                    LiveAliances = _liveAliances, 
                    Reason = BattleEndSignal.Reason.SingleAlianceRemained
                });
                return true;
            }
            else if (numLiveAlitances == 0)
            {
                _battleEndSignal.Fire(new BattleEndSignal.Data()
                {
                    LiveAliances = _liveAliances, 
                    Reason = BattleEndSignal.Reason.NoAnyAlianceRemained
                });
                return true;
            }
            else if (_unitActivatedContainers.Count == 3)
            {
                _battleEndSignal.Fire(new BattleEndSignal.Data()
                {
                    LiveAliances = _liveAliances,
                    Reason = BattleEndSignal.Reason.AllContainersActivated
                });
                return true;
            }
            return false;
        }


        /// <summary>
        /// A player counts as dead once no human unit has lives left, even if one is still
        /// standing; non-human units are ignored and an empty array counts as dead.
        /// </summary>
        private bool IsAllUnitsDead(Unit[] units)
        {
            for (int i = 0; i < units.Length; i++)
            {
                // The cast yields null for non-human units, so they neither keep the player alive
                // nor stop the loop.
                var humanUnit = units[i] as HumanUnit;
                if (humanUnit != null && humanUnit.LifeCount.Value > 0)
                {
                    return false;
                }
            }
            // Reaching this line means no human unit with lives was found, including when the
            // array is empty.
            return true;
        }

        private bool GameoverInDebugCoreMode()
        {
            // A null core skips the core rule, and the unit check alone then decides the result.
            CoreUnit playerCore = _playerUnitManager.GetPvpPlayerCore(_localPlayerId);
            if (playerCore != null && !playerCore.IsFunctional.Value)
            {
                _localGameoverTrigger.Fire(new LocalGameOverSignal.Data()
                {
                    Reason = LocalGameOverSignal.Reason.CoreIsDestructed,
                });
                return true;
            }

            // The core is left out so only the player's other units decide the all-dead outcome.
            Unit[] playerUnits = _playerUnitManager.GetPvpPlayerUnits(_localPlayerId).Where(x=>x!=playerCore).ToArray();
            if (IsAllUnitsDead(playerUnits))
            {
                _localGameoverTrigger.Fire(new LocalGameOverSignal.Data()
                {
                    Reason = LocalGameOverSignal.Reason.AllPlayersDead,
                });
                return true;
            }
            return false;
        }

        /// <summary>
        /// One alliance's roster of players who are not yet eliminated. It counts as live while
        /// Players is non-empty.
        /// </summary>
        public class LiveAliance
        {
            public List<PlayerData> Players;
        }

        /// <summary>
        /// Units is the snapshot taken in Initialize, and it alone decides whether the player is
        /// eliminated.
        /// </summary>
        public class PlayerData
        {
            public Guid Id;
            public Unit[] Units;
        }

        /// <summary>
        /// Zenject factory used to create command instances with their constructor dependencies
        /// injected.
        /// </summary>
        public class Factory : Factory<CheckGameOverCommand>
        {
        }

    }
}
