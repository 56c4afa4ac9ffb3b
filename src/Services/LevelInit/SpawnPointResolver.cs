/*
 * Picks the starting positions for a squad's units at level start. Unless core debug mode is on,
 * the constructor indexes every player from the session's alliances by player id.
 * GetSpawnPositionsForSquad then tries its sources in a fixed order: debug settings, fixed
 * practice-mode points, the level generator's spawn points for the alliance, a fixed core-debug
 * point, and last the player's start position from the session. Apart from the practice and map
 * cases, units are laid on a diagonal from a single point.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Model;
using Apocalypse.Services;
using Apocalypse.Services.LevelGen.Generators;
using Apocalypse.Services.Network;
using Apocalypse.Setup.Settings;
using Apocalypse.View.Entity;
using Zenject;

namespace Services.LevelInit
{
    public class SpawnPointResolver
    {
        private readonly LevelGeneratorContext _levelGeneratorContext;
        private readonly DebugSettings _debugSettings;
        private readonly GameSessionData _sessionInfo;
        /// <summary>
        /// Filled only by ParseSessionData; it stays empty in core debug mode, where the final
        /// lookup in GetSpawnPositionsForSquad is never reached.
        /// </summary>
        private readonly Dictionary<Guid, BattlePlayerData> _sessionPlayers = new Dictionary<Guid, BattlePlayerData>();

        public SpawnPointResolver(GameSessionData sessionInfo, LevelGeneratorContext levelGeneratorContext,
            [InjectOptional] DebugSettings debugSettings)
        {
            _levelGeneratorContext = levelGeneratorContext;
            _debugSettings = debugSettings;
            _sessionInfo = sessionInfo;
            ParseSessionData(sessionInfo);
        }

        private void ParseSessionData(GameSessionData sessionData)
        {
            if(DebugData.IsDebugCoreMode) 
                return;
            
            for (int i = 0; i < sessionData.PvpPlayerAliances.Aliances.Length; i++)
            {
                var alliance = sessionData.PvpPlayerAliances.Aliances[i];
                for (int j = 0; j < alliance.Players.Length; j++)
                {
                    var player = alliance.Players[j];
                    _sessionPlayers[player.PlayerId] = player;
                }
            }
        }

        public WorldPosition[] GetSpawnPositionsForSquad(int unitCount, bool isCurrentPlayer, Guid playerId, int allianceIdx, int playerIdx)
        {
            // With debug settings enabled, the current player always uses the debug start. Other
            // squads use the bot spawn only in a debug network game against bots, and otherwise
            // fall through to the normal sources.
            if (IsDebugMode())
            {
                if((DebugData.IsDebugNetworkGame && DebugData.IsPlayAgainstBots) || isCurrentPlayer)
                    return GetDebugPositions(unitCount, isCurrentPlayer);
            }

            if (_sessionInfo.GameMode == GameSessionData.Mode.Practice && !DebugData.IsDebugCoreMode)
                return GetSpawnPositionInPracticeGameMode(playerId);
            
            var byAllianceIdx = _levelGeneratorContext.GetSpawnPositionsForAlliance(allianceIdx, playerIdx);
            if (byAllianceIdx != null)
                return CreatePositionsFromMap(byAllianceIdx, unitCount);
                
            if (DebugData.IsDebugCoreMode)
                return CreatePositionsAroundPoint(new WorldPosition(-2f, -2f), unitCount);
            // Throws KeyNotFoundException when the player belongs to no alliance in the session.
            var sessionPlayer = _sessionPlayers[playerId];
            return CreatePositionsAroundPoint(new WorldPosition(sessionPlayer.StartPosition.X, sessionPlayer.StartPosition.Y), unitCount);
        }

        /// <summary>
        /// Positions depend only on the player's index in the server player list, not on unitCount,
        /// giving two, three and two points for indexes 0, 1 and 2; an absent player (index -1) or
        /// any later index throws.
        /// </summary>
        private WorldPosition[] GetSpawnPositionInPracticeGameMode(Guid playerId)
        {
            var idx = _sessionInfo.ServerInfo.PlayerData.FindIndex(x => x.PlayerId == playerId);
            if (idx == 0)
                return new WorldPosition[] { new WorldPosition(2.5f, 4f), new WorldPosition(3.7f, 2.5f) };
            if (idx == 1)
                return new WorldPosition[] { new WorldPosition(8.6f, 5f), new WorldPosition(9f, 6f), new WorldPosition(9.6f, 5f) };
            if(idx == 2)
                return new WorldPosition[] { new WorldPosition(17.2f, 2.3f), new WorldPosition(17.7f, 3.65f) };
                
            throw new ArgumentOutOfRangeException("playerId index " + idx);
        }

        private bool IsDebugMode()
        {
            return _debugSettings != null && _debugSettings.IsDebugSettingsEnabled;
        }
        
        private WorldPosition[] GetDebugPositions(int unitCount, bool isCurrentPlayer)
        {
            var center = isCurrentPlayer 
                ? WorldPosition.FromVector2(_debugSettings.GetPlayerUnitStartPosition()) 
                : WorldPosition.FromIntVector2(_debugSettings.GetBotSpawnPosition());
            
            return CreatePositionsAroundPoint(center, unitCount);
        }

        /// <summary>
        /// Units beyond the map's points continue diagonally in 0.5 steps from the previous one;
        /// e.g. map points (1,1),(2,2) with unitCount 4 give (1,1),(2,2),(2.5,2.5),(3,3). With no
        /// map points, the first unit sits 0.5 past WorldPosition.Zero on both axes.
        /// </summary>
        private WorldPosition[] CreatePositionsFromMap(
            WorldPosition[] mapPositions, int unitCount)
        {
            var result = new WorldPosition[unitCount];
            var startPosition = WorldPosition.Zero;
            for (var i = 0; i < unitCount; i++)
            {
                var pos = i < mapPositions.Length
                    ? mapPositions[i]
                    : new WorldPosition(startPosition.X + 0.5f, startPosition.Y + 0.5f);
                result[i] = pos;
                startPosition = pos;
            }

            return result;
        }

        /// <summary>
        /// Places unit i at the center plus 0.5*i on both axes, so the first unit sits on the
        /// center; e.g. center (-2,-2) with three units gives (-2,-2),(-1.5,-1.5),(-1,-1).
        /// </summary>
        private WorldPosition[] CreatePositionsAroundPoint(WorldPosition center, int unitCount)
        {
            var result = new WorldPosition[unitCount];
            for (var i = 0; i < unitCount; i++)
                result[i] = new WorldPosition(center.X + 0.5f * i, center.Y + 0.5f * i);
            return result;
        }
    }
}
