/*
 * Zenject signal with no payload for clicking start game in the lobby.
 */
using Zenject;

namespace Apocalypse.GameMenu.Service
{
    public class ClickedStartGameInLobbySignal : Signal
    {
        public class Trigger : TriggerBase {}
    }
}
