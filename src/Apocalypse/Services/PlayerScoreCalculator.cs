/*
 * Scores the end of a PvP battle for the local player and its alliance. From construction until
 * Dispose it listens to two signals. Kills by player units add to a local kill count, and
 * activated containers are collected in a list. CalculateScore compares the local alliance's score
 * with the best score among the other alliances to decide win, draw or lose. It then builds the
 * local player's score from the victory result, live units and kills, using per-mode multipliers
 * from GameSettings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Commands.Game;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.NetClient.Utils;
using Apocalypse.Services.Entity;
using Apocalypse.Services.Network;
using Apocalypse.Signals;
using Apocalypse.View.Entity;

namespace Apocalypse.Services
{
    public class PlayerScoreCalculator : IDisposable
    {
        private readonly GameSessionData _sessionData;
        private readonly PlayerUnitManager _playerUnitManager;
        private readonly UnitAlianceManager _unitAlianceManager;
        /// <summary>
        /// The same unit is added again each time it is activated, and each entry counts.
        /// </summary>
        private readonly List<Unit> _unitActivatedContainers;
        private readonly ContainerActivatedSignal _containerActivatedSignal;
        private readonly KillUnitSignal _killUnitSignal;
        private readonly GameSettings _gameSettings;
        /// <summary>
        /// Counts kills across the whole lifetime of this instance; nothing here resets it.
        /// </summary>
        private int _localKillScore;

        public PlayerScoreCalculator(GameSessionData sessionData, PlayerUnitManager playerUnitManager,
            ContainerActivatedSignal containerActivatedSignal,
            KillUnitSignal killUnitSignal,
            GameSettings gameSettings,
            UnitAlianceManager unitAlianceManager)
        {
            _sessionData = sessionData;
            _playerUnitManager = playerUnitManager;
            _containerActivatedSignal = containerActivatedSignal;
            _killUnitSignal = killUnitSignal;
            _gameSettings = gameSettings;
            _unitAlianceManager = unitAlianceManager;
            _unitActivatedContainers = new List<Unit>();
            _containerActivatedSignal.Event += OnContainerActivatedSignal;
            _killUnitSignal.Event += OnKillUnitSignal;
        }

        public void Dispose()
        {
            _containerActivatedSignal.Event -= OnContainerActivatedSignal;
            _killUnitSignal.Event -= OnKillUnitSignal;
        }

        private void OnKillUnitSignal(KillUnitSignal.Data data)
        {
            var deadUnit = data.DeadUnit;
            // In debug core mode no kills are counted.
            if (DebugData.IsDebugCoreMode) return;
            // Units whose InstanceId contains "drone" in any letter case never count.
            if (deadUnit.InstanceId.ToLower().Contains("drone")) return;
            
            var attacker = data.Attacker;
            // A kill counts only when the attacker is a player entity and the victim's alliance is
            // not SimpleFriendlyHuman.
            if (!_playerUnitManager.IsPlayerEntity(attacker)) return;
            if (_unitAlianceManager.GetAliance(data.DeadUnit) != Aliance.SimpleFriendlyHuman)
            {
                _localKillScore++;
            }
        }

        public enum AlianceWinState
        {
            Win,
            Lose,
            Draw
        }
        
        private void OnContainerActivatedSignal(ContainerActivatedSignal.Data data)
        {
            _unitActivatedContainers.Add(data.Unit);
        }

        public AlianceWinLoseData CalculateScore(List<CheckGameOverCommand.LiveAliance> liveAliances)
        {
            // Single throws unless exactly one alliance contains the local player. Last, below,
            // throws if there is no other alliance.
            BattleAlianceData localAliance = GetLocalAliance();
            IEnumerable<BattleAlianceData> otherAliances = GetOtherAliances();
            AlianceScore localAlianceScore = CalculateAlianceScore(localAliance, liveAliances);
            // Ordering by Summary and taking the last picks the strongest opposing alliance.
            // Because OrderBy is stable, ties resolve to the last tied alliance in the original
            // order.
            AlianceScore otherMaxAlianceScore = otherAliances
                .Select(x => CalculateAlianceScore(x, liveAliances))
                .OrderBy(x => x.Summary).Last();
            // Only summaries are compared: higher wins, equal draws and lower loses.
            AlianceWinState alianceWinState = localAlianceScore.Summary > otherMaxAlianceScore.Summary
                ? AlianceWinState.Win
                : localAlianceScore.Summary == otherMaxAlianceScore.Summary
                    ? AlianceWinState.Draw
                    : AlianceWinState.Lose;

            var playerScore = GetLocalPlayerScore(alianceWinState);
            var alianceWinLose = new AlianceWinLoseData
            {
                AlianceWinState = alianceWinState,
                LocalAlianceScore = localAlianceScore,
                MaxAlianceScore = otherMaxAlianceScore,
                LocalPlayerScore = playerScore,
            };
            return alianceWinLose;
        }

        private PlayerScore GetLocalPlayerScore(AlianceWinState alianceWinState)
        {
            var mode = _sessionData.GameMode;
            int score = GetScoreByVictory(alianceWinState, mode);
            PlayerScore.ScoreParts liveUnitScore = GetLiveUnitScore(mode);
            PlayerScore.ScoreParts killUnitScore = GetKillUnitScore(mode);
            // Example: a win worth 100, plus 3 live units at 5 each (15), plus 4 kills at 10 each
            // (40), gives a summary of 155.
            return new PlayerScore()
            {
                ScoreByKillUnitCount = killUnitScore,
                ScoreByLiveUnitCount = liveUnitScore,
                ScoreByVictory = score,
                Summary = score + liveUnitScore.Result + killUnitScore.Result
            };
        }

        private PlayerScore.ScoreParts GetKillUnitScore(GameSessionData.Mode mode)
        {
            // Modes other than Pvp2X2 and Pvp1X1 get a multiplier of 0, so kills add nothing
            // there.
            int score = mode == GameSessionData.Mode.Pvp2X2
                ? _gameSettings.ScoreForKillUnitIn2x2 : mode == GameSessionData.Mode.Pvp1X1
                    ? _gameSettings.ScoreForKillUnitIn1x1 : 0;
            return new PlayerScore.ScoreParts(_localKillScore, score);
        }

        private PlayerScore.ScoreParts GetLiveUnitScore(GameSessionData.Mode mode)
        {
            // Counts every functional unit returned by GetPlayerUnits, not only the player's
            // starting units.
            int liveUnits = _playerUnitManager.GetPlayerUnits().Count(x => x.IsFunctional.Value);
            int score = mode == GameSessionData.Mode.Pvp2X2
                ? _gameSettings.ScoreForLiveUnitIn2x2 : mode == GameSessionData.Mode.Pvp1X1
                    ? _gameSettings.ScoreForLiveUnitIn1x1 : 0;
            return new PlayerScore.ScoreParts(liveUnits, score);
        }

        private int GetScoreByVictory(AlianceWinState alianceWinState, GameSessionData.Mode mode)
        {
            // The default mode scores no victory points. Any other mode that is not Pvp2X2 uses
            // the 1x1 values.
            if (mode == default(GameSessionData.Mode))
            {
                return 0;
            }
            switch (alianceWinState)
            {
                case AlianceWinState.Win:
                    return mode == GameSessionData.Mode.Pvp2X2 ? _gameSettings.ScoreForWinIn2x2 : _gameSettings.ScoreForWinIn1x1;
                case AlianceWinState.Draw:
                    return mode == GameSessionData.Mode.Pvp2X2 ? _gameSettings.ScoreForDrawIn2x2 : _gameSettings.ScoreForDrawIn1x1;
                case AlianceWinState.Lose:
                    return 0;
                default:
                    throw new ArgumentOutOfRangeException(nameof(alianceWinState), alianceWinState, null);
            }
        }

        private AlianceScore CalculateAlianceScore(BattleAlianceData aliance, List<CheckGameOverCommand.LiveAliance> liveAliances)
        {
            // A player counts as alive when it appears in any of the live alliances.
            IEnumerable<Guid> allLivePlayers = liveAliances.SelectMany(x => x.Players.Select(player => player.Id));
            IEnumerable<BattlePlayerData> livePlayers = aliance.Players.Where(x => allLivePlayers.Contains(x.PlayerId));
            // The unit score uses only live players, but the container score uses all of the
            // alliance's players.
            AlianceScore result = new AlianceScore
            {
                ScoreByUnitCount = livePlayers.Sum(x => CalculatePlayerScore(x)),
                ScoreByContainerCount = aliance.Players.Sum(x => CalculateContainersScore(x)),
            };
            result.Summary = result.ScoreByUnitCount + result.ScoreByContainerCount;
            
            // An alliance with no surviving original units scores 0 overall, so containers alone
            // cannot win. For example, 3 units and 2 containers give 5, but 0 units and 4
            // containers give 0.
            if (result.ScoreByUnitCount == 0)
            {
                result.Summary = 0;
            }
            return result;
        }

        private int CalculatePlayerScore(BattlePlayerData player)
        {
            IEnumerable<Unit> pvpPlayerUnits = _playerUnitManager.GetPvpPlayerUnits(player.PlayerId);
            IEnumerable<Unit> functionals = pvpPlayerUnits.Where(x => x.IsFunctional.Value);
            // Units are matched by ConfigId against the player's starting unit list, so any
            // functional unit sharing a starting config id counts.
            IEnumerable<Unit> unitsStillOld = functionals.Where(x => player.Units.Any(playerUnit =>
            {
                return playerUnit.UnitId == x.ConfigId;
            }));
            int result = unitsStillOld.Count();
            return result;
        }

        private int CalculateContainersScore(BattlePlayerData player)
        {
            Unit[] units = _playerUnitManager.GetPvpPlayerUnits(player.PlayerId).ToArray();
            // Counts the activated-list entries owned by this player; a unit listed twice counts
            // twice.
            int result = _unitActivatedContainers.Count(x => units.Contains(x));

            return result;
        }

        private IEnumerable<BattleAlianceData> GetOtherAliances()
        {
            // Keeps only the alliances in which no player is the local one.
            return _sessionData.PvpPlayerAliances.Aliances.Where(aliance =>
                aliance.Players.All(x => x.PlayerId != _sessionData.PlayerId));
        }

        private BattleAlianceData GetLocalAliance()
        {
            return _sessionData.PvpPlayerAliances.Aliances.Single(aliance =>
                aliance.Players.Any(x => x.PlayerId == _sessionData.PlayerId));
            
        }
        
        public class PlayerScore
        {
            public ScoreParts ScoreByLiveUnitCount;
            public ScoreParts ScoreByKillUnitCount;
            public int ScoreByVictory;
            public int Summary;

            /// <summary>
            /// Result is computed once in the constructor, so changing Counter or Modifier later
            /// does not update it.
            /// </summary>
            public class ScoreParts
            {
                public int Counter;
                public int Modifier;
                public int Result;

                public ScoreParts(int counter, int modifier)
                {
                    Counter = counter;
                    Modifier = modifier;
                    Result = Counter*modifier;
                }
            }
        }
        
        public class AlianceScore
        {
            public int ScoreByUnitCount;
            public int ScoreByContainerCount;
            public int Summary;
        }
        
        public class AlianceWinLoseData
        {
            public AlianceWinState AlianceWinState;
            public AlianceScore LocalAlianceScore; 
            /// <summary>
            /// The best opposing alliance's score, which is the one compared against
            /// LocalAlianceScore.
            /// </summary>
            public AlianceScore MaxAlianceScore;
            public PlayerScore LocalPlayerScore;
        }
    }
}
