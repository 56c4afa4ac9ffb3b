/*
 * Zenject signal for a found match. Its payload holds the game and mode ids, the map, the
 * alliances, the players, the server session, the practice settings and the mode. GameStarter and
 * MatchmakingRequests both listen to it.
 */
using System;
using Apocalypse.GameMenu.UI;
using Apocalypse.NetClient.Models.Game;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services.Network;
using Zenject;

namespace Apocalypse.GameMenu.Service
{
    public class SuccessfulMatchmakingSignal : Signal<SuccessfulMatchmakingSignal.Data>
    {
        public class Trigger : TriggerBase { }

        public class Data
        {
            public Guid GameId;
            public Guid GameModeId;
            public BattleMapData MapData;
            public BattlePlayerAliances PlayerAliances;
            public System.Collections.Generic.List<PlayerInfo> Players;
            public GameSession GameSessionServerInfo;
            public PracticeModeSettings PracticeModeSettings;
            /// <summary>
            /// GameStarter passes this mode to GameSessionData.Setup.
            /// </summary>
            public LegacyGameMode GameMode;

            /// <summary>
            /// Formats every field except GameMode for logs. Players goes through List's default
            /// ToString, which prints its type name rather than its entries.
            /// </summary>
            public override string ToString()
            {
                return $"GameId: {GameId}, GameModeId: {GameModeId}, "
                    + $"GameSessionServerInfo: {GameSessionServerInfo}, "
                    + $"MapData: {MapData}, PlayerAliances: {PlayerAliances}, "
                    + $"Players: {Players}, PracticeModeSettings: "
                    + $"{PracticeModeSettings}";
            }
        }
    }
}
