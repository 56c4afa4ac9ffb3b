/*
 * Zenject signal that carries the server ticks at which the game starts and ends.
 */
using Zenject;

namespace Apocalypse.Signals
{
    public class StartGameSignal: Signal<StartGameSignal.Data>
    {
        public class Trigger: TriggerBase
        {
        }

        public struct Data
        {
            public int StartAtServerTick;
            public int EndAtServerTick;
        }
    }
}
