/*
 * Stores typed player settings in Unity PlayerPrefs, which can hold only ints, floats and strings.
 * A per-key type table, filled in the constructor, picks the encoding for each key. Bools are
 * stored as 0/1 ints and string arrays are joined with a newline. PlayerState is serialized with
 * ObjectUtils and then Base64-encoded, and SystemLanguage is stored as its enum name. Set writes
 * one value and saves at once; GetOrDefault returns the default only when the key is absent from
 * PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Apocalypse.Services.Common;
using Apocalypse.Services.Network;
using UnityEngine;

namespace Apocalypse.Settings
{
    [Serializable]
    public class PlayerSettings : IPlayerSettings
    {
        
        /// <summary>
        /// Every key must be registered here. Set on an unregistered key throws
        /// KeyNotFoundException. GetOrDefault does the same, but only when a pref with that name
        /// already exists.
        /// </summary>
        private readonly Dictionary<PlayerSettingKey, Type> _keyTypes = new Dictionary<PlayerSettingKey, Type>();
        /// <summary>
        /// Only the first character is used when splitting, so this must stay one character long
        /// for Set's Join and GetOrDefault's Split to round-trip.
        /// </summary>
        private readonly String _stringArraySeparator = "\n";
        private PlayerSettings()
        {
            _keyTypes.Add(PlayerSettingKey.IsPlaceUIUnitAvatarsOnLeft, typeof(bool));
            _keyTypes.Add(PlayerSettingKey.IsFogOfWarEnabled, typeof(bool));
            _keyTypes.Add(PlayerSettingKey.IsMusicOn, typeof(bool));
            _keyTypes.Add(PlayerSettingKey.UseHexasquareNavigation, typeof(bool));
            _keyTypes.Add(PlayerSettingKey.DefaultUnitsInSquad, typeof(string[]));
            _keyTypes.Add(PlayerSettingKey.IsTakeCoreInPvp, typeof(bool));
            _keyTypes.Add(PlayerSettingKey.TechnicalDebugMode, typeof(bool));
            _keyTypes.Add(PlayerSettingKey.IsTutorialRequired, typeof(bool));
            _keyTypes.Add(PlayerSettingKey.MaxPvp1X1Battles, typeof(int));
            _keyTypes.Add(PlayerSettingKey.MaxPvp2X2Battles, typeof(int));
            _keyTypes.Add(PlayerSettingKey.PlayerEfficiencyLevel, typeof(int));
            _keyTypes.Add(PlayerSettingKey.IsSingleClickSkills, typeof(bool));
            _keyTypes.Add(PlayerSettingKey.LanguageLocale, typeof(SystemLanguage));
            _keyTypes.Add(PlayerSettingKey.IsAutoCamera, typeof(bool));
            _keyTypes.Add(PlayerSettingKey.PlayerStateVersion, typeof(string));
            _keyTypes.Add(PlayerSettingKey.PlayerState, typeof(PlayerState));
        }

        /// <summary>
        /// T must be exactly the type registered for the key, or the (T)(object) cast throws
        /// InvalidCastException; for example, reading a bool key as int fails.
        /// </summary>
        public T GetOrDefault<T>(PlayerSettingKey key, T defaultValue)
        {
            var stringKey = key.ToString();
            if (!PlayerPrefs.HasKey(stringKey))
            {
                return defaultValue;
            }

            if (_keyTypes[key] == typeof(Single))
            {
                return (T)(object)PlayerPrefs.GetFloat(stringKey);
            }

            if (_keyTypes[key] == typeof(bool))
            {
                // A stored 1 reads as true and 0 as false; any other nonzero int also reads as
                // true.
                return (T)(object)Convert.ToBoolean(PlayerPrefs.GetInt(stringKey));
            }

            if (_keyTypes[key] == typeof(string[]))
            {
                // An empty array is saved as "" and comes back as [""], one empty element. An
                // element that contains a newline comes back split in two, so ["a\nb"] is read as
                // ["a","b"].
                return (T)(object)PlayerPrefs.GetString(stringKey).Split(_stringArraySeparator[0]);
            }

            if (_keyTypes[key] == typeof(String))
            {
                return (T)(object)PlayerPrefs.GetString(stringKey);
            }

            if (_keyTypes[key] == typeof(int))
            {
                return (T)(object)PlayerPrefs.GetInt(stringKey);
            }

            if (_keyTypes[key] == typeof(PlayerState))
            {
                // Reverses Set: the Base64 string is decoded to bytes, which ObjectUtils then
                // deserializes.
                return  (T)(object)ObjectUtils.Deserialize<PlayerState>(Convert.FromBase64String(PlayerPrefs.GetString(stringKey)));
            }

            if (_keyTypes[key] == typeof(SystemLanguage))
            {
                var value = PlayerPrefs.GetString(stringKey);
                // Enum.Parse throws if the stored text is not a SystemLanguage member name.
                return (T) Enum.Parse(typeof (SystemLanguage), value);
            }

            throw new NotSupportedException();
        }

        public void Set<T>(PlayerSettingKey key, T value)
        {
            var stringKey = key.ToString();
            if (_keyTypes[key] == typeof (Single))
            {
                PlayerPrefs.SetFloat(stringKey, (float)(object)value);
            }
            else if (_keyTypes[key] == typeof (bool))
            {
                // Convert.ToInt32 turns true into 1 and false into 0, the values GetOrDefault's
                // ToBoolean expects.
                PlayerPrefs.SetInt(stringKey, Convert.ToInt32(value));
            }
            else if (_keyTypes[key] == typeof (string[]))
            {
                PlayerPrefs.SetString(stringKey, String.Join(_stringArraySeparator, (string[])(object)value));
            }
            else if (_keyTypes[key] == typeof(String))
            {
                PlayerPrefs.SetString(stringKey, (String)(object)value);
            }
            else if (_keyTypes[key] == typeof(int))
            {
                PlayerPrefs.SetInt(stringKey, (int)(object)value);
            }
            else if (_keyTypes[key] == typeof(PlayerState))
            {
                PlayerPrefs.SetString(stringKey, Convert.ToBase64String(ObjectUtils.Serialize(value)));
            }
            else if (_keyTypes[key] == typeof(SystemLanguage))
            {
                PlayerPrefs.SetString(stringKey, value.ToString());
            }
            else
            {
                throw new NotSupportedException();
            }

            // Flushes PlayerPrefs to storage after every single write, not in batches.
            PlayerPrefs.Save();
        }
        
    }
}
