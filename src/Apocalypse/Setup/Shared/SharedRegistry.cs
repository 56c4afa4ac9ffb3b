/*
 * A ScriptableObject list of rows of type T, exposed for synchronization. Name is the concrete
 * class name, and Fields are T's public instance fields. Field reads and writes by name are
 * allowed only on items already in the list. Random picks use either an IRandom injected by
 * Zenject through Construct or a System.Random passed in by the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Services.Common;
using GoogleSettings;
using UnityEngine;

namespace Apocalypse.Setup.Shared
{
    [Serializable]
    public class SharedRegistry<T> : ScriptableObject, ISynchronizedList<T> where T : class
    {
        private IRandom _random;

        [SerializeField]
        protected List<T> Data;

        protected SharedRegistry()
        {
            Name = GetType().Name;
            Fields = ClassUtils.GeFieldTypes(typeof(T));
            Data = new List<T>();
        }

        [Zenject.Inject]
        private void Construct(IRandom random)
        {
            _random = random;
        }
        
        public string Name { get; private set; }
        public Dictionary<string, Type> Fields { get; private set; }

        public void Add(T item)
        {
            Data.Add(item);
        }

        public void Clear()
        {
            Data.Clear();
        }

        public void SetFieldValue<TValue>(T obj, string fieldName, TValue value)
        {
            // Contains scans the list linearly and uses T's Equals, which means reference equality
            // unless T overrides it.
            if (!Data.Contains(obj))
            {
                throw new InvalidOperationException("Object is not part of dataset");
            }
            ClassUtils.SetFieldValue(obj, fieldName, value);
        }

        public object GetFieldValue(T obj, string fieldName)
        {
            if (!Data.Contains(obj))
            {
                throw new InvalidOperationException("Object is not part of dataset");
            }
            return ClassUtils.GetFieldValue(obj,fieldName);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return Data.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public T GetRandom()
        {
            // Returns null for an empty list. Otherwise it needs Construct to have run first,
            // because _random is null until then.
            return Data.Count > 0 ? Data[_random.Range(0, Data.Count)] : null;
        }

        public T GetRandom(System.Random random)
        {
            // Next's upper bound is exclusive, so with three items the index is 0, 1 or 2.
            return Data.Count > 0 ? Data[random.Next(0, Data.Count)] : null;
        }
    }
}
