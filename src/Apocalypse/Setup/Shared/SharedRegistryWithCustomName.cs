/*
 * Same list behaviour as SharedRegistry, but Name comes from a serialized sheet name instead of
 * the class name. This lets one asset be mapped to a differently named sheet. Fields are still T's
 * public instance fields. Only the GetRandom overload that uses the injected IRandom exists here.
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
    public class SharedRegistryWithCustomName<T> : ScriptableObject, ISynchronizedList<T> where T : class
    {
        private IRandom _random;

        [SerializeField]
        protected List<T> Data;

        [SerializeField]
        private string _googleSheetName = typeof (T).Name;

        protected SharedRegistryWithCustomName()
        {
            Fields = ClassUtils.GeFieldTypes(typeof(T));
            Data = new List<T>();
        }

        [Zenject.Inject]
        private void Construct(IRandom random)
        {
            _random = random;
        }
        
        public string Name
        {
            get { return _googleSheetName; }
        }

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
            // Membership is checked with List.Contains, a linear scan that uses T's Equals.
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
            // Returns null when the list is empty; otherwise _random must already have been
            // injected through Construct.
            return Data.Count > 0 ? Data[_random.Range(0, Data.Count)] : null;
        }
    }
}
