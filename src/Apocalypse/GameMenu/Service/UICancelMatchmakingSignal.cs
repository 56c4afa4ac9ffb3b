/*
 * Zenject signal with no payload for a cancel pressed in the UI.
 */
using Zenject;

namespace Apocalypse.GameMenu.Service
{
    public class UICancelMatchmakingSignal : Signal
    {
        public class Trigger : TriggerBase {}
    }
}
