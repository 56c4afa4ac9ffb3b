// Stand-in for UniRx: Subject, ISubject, Unit, Pair and CompositeDisposable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reactive.Disposables;

namespace UniRx
{
    public interface ISubject<T> : IObserver<T>, IObservable<T>
    {
    }

    public sealed class Subject<T> : ISubject<T>, IDisposable
    {
        private IObserver<T>[] _observers = Array.Empty<IObserver<T>>();
        private bool _isStopped;
        private Exception _error;

        public void OnNext(T value)
        {
            foreach (IObserver<T> observer in _observers)
            {
                observer.OnNext(value);
            }
        }

        public void OnError(Exception error)
        {
            if (_isStopped)
            {
                return;
            }
            _error = error;
            foreach (IObserver<T> observer in Stop())
            {
                observer.OnError(error);
            }
        }

        public void OnCompleted()
        {
            if (_isStopped)
            {
                return;
            }
            foreach (IObserver<T> observer in Stop())
            {
                observer.OnCompleted();
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (_isStopped)
            {
                if (_error != null)
                {
                    observer.OnError(_error);
                }
                else
                {
                    observer.OnCompleted();
                }
                return Disposable.Empty;
            }
            _observers = [.. _observers, observer];
            return Disposable.Create(() =>
            {
                int index = Array.IndexOf(_observers, observer);
                if (index >= 0)
                {
                    _observers = [.. _observers[..index], .. _observers[(index + 1)..]];
                }
            });
        }

        /// <summary>
        /// Disposing only stops the subject, without notifying anyone. After that, OnNext does
        /// nothing and Subscribe completes the new observer, whereas UniRx's disposed Subject
        /// throws ObjectDisposedException from both.
        /// </summary>
        public void Dispose()
        {
            Stop();
        }

        private IObserver<T>[] Stop()
        {
            IObserver<T>[] observers = _observers;
            _isStopped = true;
            _observers = Array.Empty<IObserver<T>>();
            return observers;
        }
    }

    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }

    public struct Pair<T>
    {
        public Pair(T previous, T current)
        {
            Previous = previous;
            Current = current;
        }

        public T Previous { get; }

        public T Current { get; }
    }

    // Disposes what is added once it is itself disposed; Remove disposes the removed item.
    public sealed class CompositeDisposable : ICollection<IDisposable>, IDisposable
    {
        private readonly List<IDisposable> _items = new List<IDisposable>();

        public bool IsDisposed { get; private set; }

        public int Count => _items.Count;

        public bool IsReadOnly => false;

        /// <summary>
        /// A null item is stored here and fails with NullReferenceException once the set is cleared
        /// or disposed. UniRx's CompositeDisposable throws ArgumentNullException from Add.
        /// </summary>
        public void Add(IDisposable item)
        {
            if (IsDisposed)
            {
                item.Dispose();
            }
            else
            {
                _items.Add(item);
            }
        }

        public bool Remove(IDisposable item)
        {
            if (item == null || !_items.Remove(item))
            {
                return false;
            }
            item.Dispose();
            return true;
        }

        public void Clear()
        {
            IDisposable[] items = _items.ToArray();
            _items.Clear();
            foreach (IDisposable item in items)
            {
                item.Dispose();
            }
        }

        public void Dispose()
        {
            if (!IsDisposed)
            {
                IsDisposed = true;
                Clear();
            }
        }

        public bool Contains(IDisposable item) => _items.Contains(item);

        public void CopyTo(IDisposable[] array, int arrayIndex) => _items.CopyTo(array, arrayIndex);

        public IEnumerator<IDisposable> GetEnumerator() => new List<IDisposable>(_items).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
