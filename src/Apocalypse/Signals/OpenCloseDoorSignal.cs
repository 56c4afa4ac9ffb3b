/*
 * Zenject signal that carries a door, typed as a navigation obstacle, and whether it is now open.
 */
using Apocalypse.Navigation;
using Zenject;

namespace Apocalypse.Signals
{
    public class OpenCloseDoorSignal : Signal<OpenCloseDoorSignal.Data>
    {
        public class Trigger : TriggerBase { }
        
        public struct Data
        {
            public INavObstacle Door;
            public bool IsOpened;
        }
    }
}
