/*
 * Identifies one metric series by name and tags and caches its hash at construction. Equals
 * compares the cached hashes before comparing the name and each key and value. The arrays are kept
 * as passed, so callers must not change them afterward, or the cached hash would no longer match
 * the contents.
 */
using System;
using Apocalypse.NetClient.Api.Metrics;

namespace Apocalypse.NetClient.Metrics
{
    /// <summary>
    /// A measurement name with tag keys and values paired by index. Equal name, keys and values
    /// make equal metas, so the collector aggregates them under one entry.
    /// </summary>
    public class MetricsMeta : IEquatable<MetricsMeta>
    {
        private readonly string _name;
        private readonly string[] _keys;
        private readonly string[] _values;
        private readonly int _hash;

        /// <summary>
        /// Empty arrays mean a name-only meta still has non-null keys and values to hash and
        /// compare.
        /// </summary>
        public MetricsMeta(string name) : this(name, new string[0], new string[0])
        {
        }

        public MetricsMeta(string name, string[] keys, string[] values)
            : this(name, keys, values, name.GetHashCode(), GetArrayHashCode(keys))
        {
        }

        /// <summary>
        /// Callers can pass precomputed name and key hashes, so only the values are hashed here.
        /// Because * binds tighter than ^, the result is ((nameHash * 397 ^ keyHash) * 397) ^
        /// valuesHash.
        /// </summary>
        public MetricsMeta(string name, string[] keys, string[] values, int nameHash, int keyHash)
        {
            _name = name;
            _keys = keys;
            _values = values;
            _hash = (nameHash * 397 ^ keyHash) * 397 ^ GetArrayHashCode(values);
        }

        public static int GetArrayHashCode(string[] array)
        {
            // Order matters and null items count as 0. An empty array gives 17, and ["a"] gives 17
            // * 31 + hash("a") = 527 + hash("a").
            var hash = 17;
            foreach (var item in array)
            {
                hash = hash * 31 + (item == null ? 0 : item.GetHashCode());
            }
            return hash;
        }

        public MetricsDescriptor ToMetricsDescriptor()
        {
            return new MetricsDescriptor
            {
                MetricsName = _name,
                MetricsTags = Data.Collections.PairArraysToDictionary(_keys, _values)
            };
        }

        /// <summary>
        /// The tags as a key to value map.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> ToDictionary()
        {
            return Data.Collections.PairArraysToDictionary(_keys, _values);
        }

        public bool Equals(MetricsMeta other)
        {
            // The hash check rejects most unequal metas cheaply. The string comparisons that
            // follow are ordinal.
            return other != null && _hash == other._hash && _name == other._name &&
                   ArraysEqual(_keys, other._keys) && ArraysEqual(_values, other._values);
        }

        public override bool Equals(object obj)
        {
            // The as cast yields null for other types, so Equals returns false.
            return Equals(obj as MetricsMeta);
        }

        public override int GetHashCode()
        {
            return _hash;
        }

        public override string ToString()
        {
            return _name;
        }

        private static bool ArraysEqual(string[] a, string[] b)
        {
            // Arrays of different length are unequal. Otherwise the elements must match pairwise
            // in the same order.
            if (a.Length != b.Length) return false;
            for (var i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i]) return false;
            }
            return true;
        }
    }
}
