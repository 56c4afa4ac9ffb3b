/*
 * Zenject signal that carries one text message meant for the player.
 */
using Zenject;

namespace Apocalypse.Signals
{
    public class PlayerMessageSignal : Signal<PlayerMessageSignal.Data>
    {
        public class Trigger : TriggerBase { }

        public struct Data
        {
            public string Text;
        }
    }
}
