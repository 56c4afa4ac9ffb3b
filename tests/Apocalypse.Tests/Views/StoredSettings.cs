using System.Collections.Generic;
using Apocalypse.Settings;

namespace Apocalypse.Tests.Views
{
    /// <summary>
    /// The player's settings kept in memory, for views made outside the host.
    /// </summary>
    internal class StoredSettings : IPlayerSettings
    {
        public readonly Dictionary<PlayerSettingKey, object> Values = new Dictionary<PlayerSettingKey, object>();

        public T GetOrDefault<T>(PlayerSettingKey key, T defaultValue)
        {
            return Values.TryGetValue(key, out var value) ? (T)value : defaultValue;
        }

        public void Set<T>(PlayerSettingKey key, T value)
        {
            Values[key] = value;
        }
    }
}
