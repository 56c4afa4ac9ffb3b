/*
 * Groups UniRx CompositeDisposables by key in two parallel lists matched by index, using linear
 * lookups. Reading a missing key creates and stores an empty group. Dispose(key) disposes one
 * group and removes its entry. Dispose disposes every group and empties both lists.
 */
using System;
using System.Collections.Generic;
using UniRx;

namespace Assets.Scripts.Data
{

    public class KeyedDisposables<TKey> : IDisposable
    {
        private readonly List<TKey> _keys;
        private readonly List<CompositeDisposable> _disposables;

        public KeyedDisposables(int amount = 0)
        {
            _keys = new List<TKey>(amount);
            _disposables = new List<CompositeDisposable>(amount);
        }

        public void Dispose()
        {
            _keys.Clear();
            _disposables.ForEach(disposables => disposables.Dispose());
            _disposables.Clear();
        }

        public CompositeDisposable this[TKey key]
        {
            get
            {
                // Every read of a key hands back the same group until that key is disposed.
                var index = _keys.IndexOf(key);
                if (index >= 0)
                {
                    return _disposables[index];
                }
                var result = new CompositeDisposable();
                _keys.Add(key);
                _disposables.Add(result);
                return result;
            }
            set
            {
              // Replaces the stored group without disposing the previous one.
              var index = _keys.IndexOf(key);
              if (index >= 0)
              {
                _disposables[index] = value;
              }
              else
              {
                _keys.Add(key);
                _disposables.Add(value);
              }
            }
        }

        public void Dispose(TKey key)
        {
            var idx = _keys.IndexOf(key);
            // An unknown key is ignored.
            if (idx < 0)
            {
                return;
            }
            var item = _disposables[idx];
            item.Dispose();
            _keys.RemoveAt(idx);
            _disposables.RemoveAt(idx);
        }
    }


}
