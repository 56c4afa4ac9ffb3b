/*
 * Zenject signal that carries any object, typed only as object, when it is disposed.
 */
using Zenject;

namespace Apocalypse.Signals
{
    public class NotifyOnDisposeSignal : Signal<NotifyOnDisposeSignal.Data>
    {
        public class Trigger : TriggerBase { }
        
        public struct Data
        {
            public object Object;
        }
    }
}
