/*
 * Stores the client's per-match data after matchmaking. Setup copies the player id, map, game id,
 * mode, alliances, server session and player infos, and derives the wait deadline and battle
 * length from the mode. In Practice mode outside debug core mode, it first rewrites the
 * matchmaking data in place. The rewrite sorts entries local player first, then bots in bot-list
 * order, and replaces each bot's units from the practice bot groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.GameMenu.Service;
using Apocalypse.GameMenu.UI;
using Apocalypse.NetClient.Models.Game;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services.Network;

namespace Apocalypse.Services
{
    public class GameSessionData
    {
        public Guid PlayerId { get; private set; }
        public BattleMapData MapData { get; private set; }
        public BattlePlayerAliances PvpPlayerAliances { get; private set; }
        public BattlePlayerData[] PvpPlayers { get; private set; }
        public Guid GameId { get; private set; }
        public Dictionary<Guid, PlayerInfo> PlayerInfos { get; private set; }
        public GameSession ServerInfo { get; private set; }
        public Mode GameMode { get; private set; }
        public float WaitForPlayersTillTime { get; private set; }
        public int MaxBattleDurationSeconds { get; private set; }
        public bool IsToShowAlianceVisibleArea { get { return true; } }
        public bool TempHasActiveGameplayBots { get; private set; }
        public bool IsPlayingWithBots
        {
            get
            {
                return ServerInfo != null && ServerInfo.Bots != null && ServerInfo.Bots.Count > 0;
            }
        }

        /// <summary>
        /// An unknown id, or a call before Setup, yields a new PlayerInfo named "Player_" plus the
        /// first five characters of the id's string form. It is not stored, so each call builds a
        /// fresh one.
        /// </summary>
        public PlayerInfo GetPlayerInfo(Guid playerId)
        {
            return PlayerInfos != null && PlayerInfos.ContainsKey(playerId) ?
                PlayerInfos[playerId] :
                new PlayerInfo()
                {
                    Id = playerId,
                    Name = "Player_" + playerId.ToString().Substring(0, 5),
                };
        }

        public void Setup(Guid playerId, LegacyGameMode gameMode, SuccessfulMatchmakingSignal.Data data, float time)
        {
            PlayerId = playerId;
            MapData = data.MapData;
            GameId = data.GameId;
            GameMode = gameMode.GetGameModeEnum();
            TempHasActiveGameplayBots = gameMode.HasActiveGameplayBots();
            PlayerInfos = new Dictionary<Guid, PlayerInfo>();
            // The rewrite must run before the lines below read alliances, players and session
            // info, because they take those from the rewritten data.
            if (GameMode == Mode.Practice && !Apocalypse.View.Entity.DebugData.IsDebugCoreMode)
            {
                TempClientOverrideMatchmakingData(data);
            }

            PvpPlayerAliances = data.PlayerAliances;
            PvpPlayers = data.PlayerAliances.Aliances.SelectMany(x => x.Players).ToArray();
            ServerInfo = data.GameSessionServerInfo;
            foreach (var v in data.Players)
            {
                PlayerInfos.Add(v.Id, v);
            }

            // The deadline is relative to the passed time: with time 100, Pvp1X1 gives 130, Pvp2X2
            // gives 145, and any other mode gives 0.
            WaitForPlayersTillTime = GameMode == Mode.Pvp1X1 ?
                time + 30 :
                    GameMode == Mode.Pvp2X2 ?
                    time + 45 : 0;
            // Both PvP modes get 240 seconds; Practice and any other value get 1200.
            MaxBattleDurationSeconds = GameMode == Mode.Pvp1X1 ?
                240 :
                    GameMode == Mode.Pvp2X2 ?
                240 : 1200;
        }

        private void TempClientOverrideMatchmakingData(SuccessfulMatchmakingSignal.Data data)
        {
            OrderPlayerAndBotData(data);
            OverwriteBotUnits(data);
        }

        private void OrderPlayerAndBotData(SuccessfulMatchmakingSignal.Data data)
        {
            var aliances = data.PlayerAliances;
            var gameSession = data.GameSessionServerInfo;
            var bots = gameSession.Bots;

            // The sort key comes from GetPlayerIndex and is read from each alliance's first
            // player. For example, bots [B1,B2] and entries [B2, local, B1] sort to [local, B1,
            // B2].
            aliances.Aliances = aliances.Aliances
                .OrderBy(x => GetPlayerIndex(bots, x.Players[0]))
                .ToArray();

            gameSession.PlayerData = gameSession.PlayerData
                .OrderBy(x => GetPlayerIndex(bots, x))
                .ToList();

            // Players follow the already sorted session player data. An id absent from that data
            // gets key -1 and sorts first.
            data.Players = data.Players
                .OrderBy(x => gameSession.PlayerData.FindIndex(p => p.PlayerId == x.Id))
                .ToList();
        }

        private void OverwriteBotUnits(SuccessfulMatchmakingSignal.Data data)
        {
            var aliances = data.PlayerAliances;
            var gameSession = data.GameSessionServerInfo;
            var bots = gameSession.Bots;
            // This runs after the sorting, so index 1 refers to the second entry of the sorted
            // order.
            data.Players[1].Name = string.Empty;

            // Bot units are set here and again in the alliance players, since Setup exposes both,
            // through ServerInfo and through PvpPlayers.
            foreach (var player in gameSession.PlayerData)
            {
                if (bots.Contains(player.PlayerId))
                {
                    player.Units = GetBotUnits(bots, player.PlayerId, data.PracticeModeSettings.BotGroups);
                }
            }

            foreach (var aliance in aliances.Aliances)
            {
                foreach (var player in aliance.Players)
                {
                    if (bots.Contains(player.PlayerId))
                    {
                        player.Units = GetBotUnits(bots, player.PlayerId, data.PracticeModeSettings.BotGroups);
                    }
                }
            }
        }

        private BattleUnitData[] GetBotUnits(List<Guid> bots, Guid playerId, BotGroup[] botGroups)
        {
            // A bot's group is chosen by its position in the bot list, so the bot groups must line
            // up with the bots by index.
            var index = bots.FindIndex(x => x == playerId);
            var botGroup = botGroups[index];
            return botGroup.BotNames.Select(id => new BattleUnitData() { UnitId = id }).ToArray();
        }

        private int GetPlayerIndex(List<Guid> bots, BattlePlayerData battlePlayerData)
        {
            var playerId = battlePlayerData.PlayerId;

            if (playerId == PlayerId)
            {
                return 0;
            }
            else
            {
                // A non-local player missing from the bot list gets -1 + 1 = 0, the same key as
                // the local player. OrderBy is stable, so such ties keep their original order.
                return bots.IndexOf(playerId) + 1;
            }
        }

        public enum Mode
        {
            //20 min
            Practice = 0,
            //4 min
            Pvp1X1 = 1,
            //4 min
            Pvp2X2 = 2,
        }
    }
}
