// Stand-in for the Unity engine: UnityEvent and UnityAction, events that really call their listeners and the persistent calls wired in a scene or prefab.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        // Runtime listeners are not copied when an object is instantiated, as in Unity.
        [NonSerialized] private readonly List<Delegate> _listeners = new List<Delegate>();

        // The calls the editor wires (EngineHost.AddPersistentListener): copied with the object, their targets mapped to the copy's.
        private readonly List<PersistentCall> _persistentCalls = new List<PersistentCall>();

        private class PersistentCall
        {
            public Object Target;
            public string Method;
        }

        internal void AddPersistent(Object target, string method)
        {
            _persistentCalls.Add(new PersistentCall { Target = target, Method = method });
        }

        protected void Add(Delegate listener)
        {
            _listeners.Add(listener);
        }

        protected void Remove(Delegate listener)
        {
            _listeners.Remove(listener);
        }

        protected Delegate[] Snapshot()
        {
            return _listeners.ToArray();
        }

        protected void InvokePersistent(object[] args)
        {
            foreach (PersistentCall call in _persistentCalls.ToArray())
            {
                var method = call.Target.GetType().GetMethod(call.Method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                method.Invoke(call.Target, method.GetParameters().Length == 0 ? null : args);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            Remove(call);
        }

        public void Invoke()
        {
            foreach (Delegate d in Snapshot())
            {
                ((UnityAction)d)();
            }
            InvokePersistent(null);
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            Remove(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Snapshot())
            {
                ((UnityAction<T0>)d)(arg0);
            }
            InvokePersistent(new object[] { arg0 });
        }
    }
}
