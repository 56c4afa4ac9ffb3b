/*
 * Zenject signal with no payload that requests cancelling matchmaking.
 */
using Zenject;

namespace Apocalypse.GameMenu.Service
{
    public class CancelMatchmakingSignal : Signal
    {
        public class Trigger : TriggerBase {}
    }
}
