/*
 * Zenject signal that carries the server ticks at which play starts and ends once all players are
 * ready.
 */
using Zenject;

namespace Apocalypse.Signals
{
    public class OnAllPlayersReadyToStart : Signal<OnAllPlayersReadyToStart.Data>
    {
        public class Trigger : TriggerBase { }
        
        public struct Data
        {
            public int StartAtServerTick;
            public int EndAtServerTick;
        }
    }
}
