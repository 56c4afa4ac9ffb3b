/*
 * Wraps FullSerializer with one shared fsSerializer to convert objects to compact JSON and back.
 * In both directions, a failed result or one with warnings becomes an exception instead of
 * returning partial data.
 */
using System;
using FullSerializer;
using UnityEngine;

namespace Apocalypse.Utils
{
    public static class JsonSerializer
    {
        private static readonly fsSerializer Serializer = new fsSerializer();

        public static string ToJson<T>(T obj)
        {
            return ToJson(typeof(T), obj);
        }

        public static string ToJson(Type type, object value)
        {
            fsData data;
            Serializer.TrySerialize(type, value, out data).AssertSuccessWithoutWarnings();

            return fsJsonPrinter.CompressedJson(data);
        }
        
        public static T FromJson<T>(string state)
        {
            return (T)FromJson(typeof(T), state);
        }

        public static object FromJson(Type type, string serializedState)
        {
            fsData data = fsJsonParser.Parse(serializedState);
            // Starting from null lets the serializer create the instance itself.
            object obj = null;
            Serializer.TryDeserialize(data, type, ref obj).AssertSuccessWithoutWarnings();
            return obj;
        }

    }
}
