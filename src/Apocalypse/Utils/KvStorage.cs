/*
 * Stores strings in PlayerPrefs and, through JsonSerializer, whole objects as JSON strings under
 * the same keys.
 */
using Apocalypse.Utils;
using UnityEngine;

namespace Apocalypse.Utils
{
    /// <summary>
    /// Хранит значения по ключу в PlayerPrefs
    /// </summary>
    public class KvStorage : IKvStorage
    {
        public string GetValue(string key)
        {
            return PlayerPrefs.GetString(key);
        }

        public void SetValue(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public T GetValue<T>(string key) where T : class 
        {
            var str = GetValue(key);
            // A missing key reads as an empty string, so it yields null instead of a parse
            // attempt.
            return string.IsNullOrEmpty(str) ? null : JsonSerializer.FromJson<T>(str);
        }

        public void SetValue<T>(string key, T value)
        {
            SetValue(key, JsonSerializer.ToJson(value));
        }
    }
}
