/*
 * Converts dictionaries to and from flat arrays, either as one array of alternating keys and
 * values or as two parallel arrays. Also computes a hash that ignores element order. Null input
 * gives a null result, or null outputs, instead of throwing.
 */
using System;
using System.Collections.Generic;

namespace Apocalypse.NetClient.Data {
    /// <summary>
    /// Utility class for passing common collection structures over the network.
    /// </summary>
    public static class Collections {
        public static int GetOrderIndependentHashCode<T>(IEnumerable<T> source) {
            // XOR makes order irrelevant, but equal elements cancel out: {a, a} hashes to 0, the
            // same as an empty source.
            int hash = 0;
            foreach (T element in source) {
                hash = hash ^ EqualityComparer<T>.Default.GetHashCode(element);
            }
            return hash;
        }

        #region Dictionary<T, T>

        /// <summary>
        /// Even slots hold keys and odd slots hold values, so [k1, v1, k2, v2] becomes {k1: v1, k2:
        /// v2}; a repeated key makes Add throw.
        /// </summary>
        public static Dictionary<T, T> PairArrayToDictionary<T>(T[] source) {
            if (source == null) return null;
            if (source.Length % 2 != 0) throw new ArgumentException("Source must have odd size");

            Dictionary<T, T> result = new Dictionary<T, T>();
            for (int i = 0; i < source.Length; i += 2) {
                result.Add(source[i], source[i + 1]);
            }
            return result;
        }

        public static Dictionary<TKey, TVal> PairArraysToDictionary<TKey, TVal>(TKey[] keys, TVal[] values)
        {
            if (keys == null || values == null) return null;
            // Values pair with keys by index, and Add throws on a duplicate key.
            if (keys.Length != values.Length) throw new ArgumentException("Key count must match value count");

            Dictionary<TKey, TVal> result = new Dictionary<TKey, TVal>();
            for (int i = 0; i < keys.Length; ++i)
                result.Add(keys[i], values[i]);
            return result;
        }

        public static T[] DictionaryToPairArray<T>(IDictionary<T, T> source) {
            if (source == null) return null;

            // Output order follows the dictionary's enumeration order, and PairArrayToDictionary
            // turns the result back into the same entries.
            T[] result = new T[source.Count * 2];
            int i = 0;
            foreach (var kvp in source) {
                result[i++] = kvp.Key;
                result[i++] = kvp.Value;
            }
            return result;
        }

        public static void DictionaryToPairArrays<TKey, TVal>(IDictionary<TKey, TVal> source, out TKey[] keys, out TVal[] values)
        {
            if (source == null)
            {
                keys = null;
                values = null;
                return;
            }

            // Both arrays are filled in the same pass, so keys[i] and values[i] always come from
            // the same entry.
            keys = new TKey[source.Count];
            values = new TVal[source.Count];
            int i = 0;
            foreach (var kvp in source)
            {
                keys[i] = kvp.Key;
                values[i] = kvp.Value;
                ++i;
            }
        }

        #endregion
    }
}
