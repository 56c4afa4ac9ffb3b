/*
 * Builds MetricsMeta objects for one fixed measurement name and tag key list. The name and key
 * hashes are computed once in the constructor, so each Create call supplies only the tag values.
 */
using System;

namespace Apocalypse.NetClient.Metrics
{
    public class MetricsMetaFactory
    {
        private readonly string _name;
        private readonly string[] _keys;
        private readonly int _nameHash;
        private readonly int _keyHash;

        public MetricsMetaFactory(string name, params string[] keys)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Name should not be empty");
            // Both guards throw ArgumentException, so a factory can never have an empty name or an
            // empty key list.
            if (keys == null || keys.Length == 0) throw new ArgumentException("Keys should be present");

            _name = name;
            _keys = keys;
            _nameHash = name.GetHashCode();
            _keyHash = MetricsMeta.GetArrayHashCode(keys);
        }

        public MetricsMeta Create(string[] values)
        {
            // The cached hashes are passed along so they are not recomputed on every call.
            return new MetricsMeta(_name, _keys, values, _nameHash, _keyHash);
        }
    }
}
