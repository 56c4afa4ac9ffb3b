/*
 * Base for settings objects exposed as a key-value set. The set's name is the concrete class name,
 * and its keys are the public instance fields. Those fields are captured once in the constructor,
 * and because it uses GetType, fields declared in subclasses are included.
 */
using System;
using System.Collections.Generic;
using GoogleSettings;

namespace Apocalypse.Setup.Shared
{
    [Serializable]
    public class SharedKeyValueSettings : ISynchronizedKeyValue
    {
        private readonly Dictionary<string, Type> _fields;

        protected SharedKeyValueSettings()
        {
            _fields = ClassUtils.GeFieldTypes(GetType());
        }

        public string Name
        {
            get { return GetType().Name; }
        }

        public Dictionary<string, Type> Fields
        {
            get { return _fields; }
        }

        public void SetFieldValue<T>(string name, T value)
        {
            ClassUtils.SetFieldValue(this, name, value);
        }

        public object GetFieldValue(string name)
        {
            return ClassUtils.GetFieldValue(this, name);
        }
    }
}
