// Stand-in for UniRx: ReactiveProperty (and its typed and read-only forms) and ReactiveCollection.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive.Disposables;

namespace UniRx
{
    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
        T Value { get; }
    }

    public interface IReactiveProperty<T> : IReadOnlyReactiveProperty<T>
    {
        new T Value { get; set; }
    }

    // Hands its current value to each new subscriber, then every change; setting an equal value is silent.
    public class ReactiveProperty<T> : IReactiveProperty<T>, IDisposable
    {
        private readonly Subject<T> _subject = new Subject<T>();
        private readonly IDisposable _sourceSubscription;
        private T _value;
        private bool _hasValue;
        private bool _isDisposed;

        public ReactiveProperty() : this(default(T))
        {
        }

        public ReactiveProperty(T initialValue)
        {
            _value = initialValue;
            _hasValue = true;
        }

        // Follows the source; has no value until the source's first one.
        internal ReactiveProperty(IObservable<T> source)
        {
            // This constructor is internal here, as is ReadOnlyReactiveProperty's, so only
            // ToReactiveProperty and ToReadOnlyReactiveProperty reach them. UniRx makes both
            // source constructors public.
            _sourceSubscription = source.Subscribe(x => Value = x, _subject.OnError);
        }

        public T Value
        {
            get => _value;
            set
            {
                if (!_hasValue || !EqualityComparer<T>.Default.Equals(_value, value))
                {
                    SetValueAndForceNotify(value);
                }
            }
        }

        public bool HasValue => _hasValue;

        public void SetValueAndForceNotify(T value)
        {
            _value = value;
            _hasValue = true;
            _subject.OnNext(value);
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (_isDisposed)
            {
                observer.OnCompleted();
                return Disposable.Empty;
            }
            if (_hasValue)
            {
                observer.OnNext(_value);
            }
            return _subject.Subscribe(observer);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_isDisposed || !disposing)
            {
                return;
            }
            _isDisposed = true;
            _sourceSubscription?.Dispose();
            _subject.OnCompleted();
        }

        public override string ToString() => _value == null ? "(null)" : _value.ToString();
    }

    public class ReadOnlyReactiveProperty<T> : IReadOnlyReactiveProperty<T>, IDisposable
    {
        private readonly ReactiveProperty<T> _inner;

        internal ReadOnlyReactiveProperty(IObservable<T> source)
        {
            _inner = new ReactiveProperty<T>(source);
        }

        public T Value => _inner.Value;

        public IDisposable Subscribe(IObserver<T> observer) => _inner.Subscribe(observer);

        public void Dispose() => _inner.Dispose();

        public override string ToString() => _inner.ToString();
    }

    public class BoolReactiveProperty : ReactiveProperty<bool>
    {
        public BoolReactiveProperty()
        {
        }

        public BoolReactiveProperty(bool initialValue) : base(initialValue)
        {
        }
    }

    public class IntReactiveProperty : ReactiveProperty<int>
    {
        public IntReactiveProperty()
        {
        }

        public IntReactiveProperty(int initialValue) : base(initialValue)
        {
        }
    }

    public class FloatReactiveProperty : ReactiveProperty<float>
    {
        public FloatReactiveProperty()
        {
        }

        public FloatReactiveProperty(float initialValue) : base(initialValue)
        {
        }
    }

    public struct CollectionAddEvent<T>
    {
        public CollectionAddEvent(int index, T value)
        {
            Index = index;
            Value = value;
        }

        public int Index { get; }

        public T Value { get; }
    }

    public struct CollectionRemoveEvent<T>
    {
        public CollectionRemoveEvent(int index, T value)
        {
            Index = index;
            Value = value;
        }

        public int Index { get; }

        public T Value { get; }
    }

    // A list that reports each added and removed item.
    public class ReactiveCollection<T> : Collection<T>
    {
        private Subject<CollectionAddEvent<T>> _add;
        private Subject<CollectionRemoveEvent<T>> _remove;

        public ReactiveCollection()
        {
        }

        public ReactiveCollection(IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                Items.Add(item);
            }
        }

        public IObservable<CollectionAddEvent<T>> ObserveAdd() => _add ??= new Subject<CollectionAddEvent<T>>();

        public IObservable<CollectionRemoveEvent<T>> ObserveRemove() => _remove ??= new Subject<CollectionRemoveEvent<T>>();

        /// <summary>
        /// Only insertion and removal are reported. Assigning through the indexer and calling Clear
        /// send no event here, where UniRx's ReactiveCollection reports them through ObserveReplace
        /// and ObserveReset.
        /// </summary>
        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            _add?.OnNext(new CollectionAddEvent<T>(index, item));
        }

        protected override void RemoveItem(int index)
        {
            T item = this[index];
            base.RemoveItem(index);
            _remove?.OnNext(new CollectionRemoveEvent<T>(index, item));
        }
    }
}
