// Stand-in for the Unity engine: coroutines, their yield instructions, and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour _owner;
        internal IEnumerator _routine;
        internal string _method;
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal object _wait;
        internal int _frame;
        internal bool _yieldedAtEndOfFrame;
        internal float _until;
        internal bool _done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float _waitTime;
        private float _until = -1;

        public WaitForSecondsRealtime(float time)
        {
            _waitTime = time;
        }

        public override bool keepWaiting
        {
            get
            {
                if (_until < 0)
                {
                    _until = Time.realtimeSinceStartup + _waitTime;
                }
                if (Time.realtimeSinceStartup < _until)
                {
                    return true;
                }
                _until = -1;
                return false;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitUntil(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting => !_predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitWhile(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting => _predicate();
    }

    internal static class Coroutines
    {
        private sealed class Timer
        {
            internal MonoBehaviour Owner;
            internal string Method;
            internal float Time;
            internal float Repeat;
        }

        private static readonly List<Coroutine> _running = new List<Coroutine>();
        private static readonly List<Timer> _timers = new List<Timer>();
        private static bool _inEndOfFrame;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { _owner = owner, _routine = routine, _method = method };
            co._stack.Push(routine);
            _running.Add(co);
            Step(co);
            return co;
        }

        private static void Step(Coroutine co)
        {
            while (!co._done)
            {
                IEnumerator top = co._stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (!moved)
                {
                    co._stack.Pop();
                    if (co._stack.Count == 0)
                    {
                        Finish(co);
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    co._stack.Push(nested);
                    continue;
                }
                co._wait = current;
                co._frame = Time.frameCount;
                co._yieldedAtEndOfFrame = _inEndOfFrame;
                co._until = current is WaitForSeconds ws ? Time.time + ws._seconds : 0;
                return;
            }
        }

        private static void Finish(Coroutine co)
        {
            co._done = true;
            _running.Remove(co);
        }

        private static bool Ready(Coroutine co)
        {
            switch (co._wait)
            {
                case WaitForEndOfFrame _:
                    return _inEndOfFrame && (co._frame < Time.frameCount || !co._yieldedAtEndOfFrame);
                case WaitForSeconds _:
                    return !_inEndOfFrame && Time.time >= co._until && Time.frameCount > co._frame;
                case Coroutine other:
                    return !_inEndOfFrame && other._done;
                case AsyncOperation op:
                    return !_inEndOfFrame && op.isDone;
                case CustomYieldInstruction custom:
                    return !_inEndOfFrame && Time.frameCount > co._frame && !custom.keepWaiting;
                default:
                    return !_inEndOfFrame && Time.frameCount > co._frame;
            }
        }

        internal static void Tick(bool endOfFrame)
        {
            _inEndOfFrame = endOfFrame;
            foreach (Coroutine co in _running.ToArray())
            {
                if (co._done)
                {
                    continue;
                }
                if (!co._owner || !co._owner.gameObject.activeInHierarchy)
                {
                    Finish(co);
                }
                else if (Ready(co))
                {
                    Step(co);
                }
            }
            _inEndOfFrame = false;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in _running.ToArray())
            {
                if (co._owner == owner && match(co))
                {
                    Finish(co);
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            Stop(owner, c => true);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            _timers.Add(new Timer { Owner = owner, Method = method, Time = UnityEngine.Time.time + delay, Repeat = repeat });
        }

        internal static void TickTimers()
        {
            foreach (Timer t in _timers.ToArray())
            {
                if (!t.Owner)
                {
                    _timers.Remove(t);
                }
                else if (t.Time <= UnityEngine.Time.time)
                {
                    if (t.Repeat > 0)
                    {
                        t.Time += t.Repeat;
                    }
                    else
                    {
                        _timers.Remove(t);
                    }
                    if (!Engine.Send(t.Owner, t.Method))
                    {
                        Debug.LogError("Trying to Invoke method: " + t.Owner.GetType().Name + "." + t.Method + " couldn't be called.");
                    }
                }
            }
        }
    }
}
