/*
 * Reflection helpers that map public instance field names to their types and read or write such
 * fields by name. Shared settings and registries use them to expose plain data as named, typed
 * columns.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Apocalypse.Setup.Shared
{
    public static class ClassUtils
    {
        /// <summary>
        /// Fields of nested types are added first, then the type's own fields. A name that appears
        /// twice makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public static Dictionary<string, Type> GeFieldTypes(Type type)
        {
            var fields = new Dictionary<string, Type>();
            var nestedClasses = type.GetNestedTypes();
            foreach (var nestedClass in nestedClasses)
            {
                AddTypes(fields, nestedClass.GetFields(BindingFlags.Instance | BindingFlags.Public));
            }

            AddTypes(fields, type.GetFields(BindingFlags.Instance | BindingFlags.Public));
            return fields;
        }

        public static void SetFieldValue<T>(object obj, string name, T value)
        {
            // GetField with no flags finds only public fields; an unknown name gives null, and
            // SetValue then throws NullReferenceException.
            var field = obj.GetType().GetField(name);
            field.SetValue(obj, value);
        }

        public static object GetFieldValue(object obj, string name)
        {
            var field = obj.GetType().GetField(name);
            return field.GetValue(obj);
        }

        private static void AddTypes(IDictionary<string, Type> fields, IEnumerable<FieldInfo> fieldInfo)
        {
            foreach (var field in fieldInfo)
            {
                fields.Add(field.Name, field.FieldType);
            }
        }
    }
}
