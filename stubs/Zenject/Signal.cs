// Stand-in for Zenject (4.x-era API): signals with 0 to 2 parameters, each fired through a nested Trigger : TriggerBase.
using System;

namespace Zenject
{
    /// <summary>
    /// Each signal holds an event that its nested trigger raises; at injection the trigger resolves
    /// its own declaring type as its signal, and Fire before that does nothing.
    /// </summary>
    public abstract class Signal
    {
        public event Action Event;

        internal void Raise()
        {
            Event?.Invoke();
        }

        public abstract class TriggerBase
        {
            private Signal _signal;

            [Inject]
            private void ConnectSignal(DiContainer container)
            {
                _signal = (Signal)container.Resolve(GetType().DeclaringType);
            }

            public void Fire()
            {
                _signal?.Raise();
            }
        }
    }

    public abstract class Signal<TParam>
    {
        public event Action<TParam> Event;

        internal void Raise(TParam param)
        {
            Event?.Invoke(param);
        }

        public abstract class TriggerBase
        {
            private Signal<TParam> _signal;

            [Inject]
            private void ConnectSignal(DiContainer container)
            {
                _signal = (Signal<TParam>)container.Resolve(GetType().DeclaringType);
            }

            public void Fire(TParam param)
            {
                _signal?.Raise(param);
            }
        }
    }

    public abstract class Signal<TParam1, TParam2>
    {
        public event Action<TParam1, TParam2> Event;

        internal void Raise(TParam1 param1, TParam2 param2)
        {
            Event?.Invoke(param1, param2);
        }

        public abstract class TriggerBase
        {
            private Signal<TParam1, TParam2> _signal;

            [Inject]
            private void ConnectSignal(DiContainer container)
            {
                _signal = (Signal<TParam1, TParam2>)container.Resolve(GetType().DeclaringType);
            }

            public void Fire(TParam1 param1, TParam2 param2)
            {
                _signal?.Raise(param1, param2);
            }
        }
    }
}
