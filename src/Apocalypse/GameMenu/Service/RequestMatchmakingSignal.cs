/*
 * Zenject signal carrying a matchmaking request. The struct payload holds the game mode and the
 * player's data, and ToString formats both for logs.
 */
using Apocalypse.GameMenu.UI;
using Apocalypse.Services.Network;
using Zenject;

namespace Apocalypse.GameMenu.Service
{
    public class RequestMatchmakingSignal : Signal<RequestMatchmakingSignal.Data>
    {
        public class Trigger : TriggerBase { }

        public struct Data
        {
            public LegacyGameMode LegacyGameMode;
            public BattlePlayerData PlayersData;

            public override string ToString()
            {
                return $"BattlePlayerData: {PlayersData}, GameMode: {LegacyGameMode}";
            }
        }
    }
}
