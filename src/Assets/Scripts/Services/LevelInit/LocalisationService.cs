using System.Collections.Generic;
using System.Linq;
using Apocalypse.Settings;
using Apocalypse.Setup.Registry;
using UnityEngine;

namespace Assets.Scripts.Services.LevelInit
{
    /// <summary>
    /// Texts of the player's language (English unless the player chose another), by id; a language
    /// the registry lacks falls back to its first one.
    /// </summary>
    public class LocalisationService
    {
        private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

        public LocalisationService(LanguageDataRegistry languages, IPlayerSettings playerSettings)
        {
            var language = playerSettings.GetOrDefault(PlayerSettingKey.LanguageLocale, SystemLanguage.English);
            var data = languages.FirstOrDefault(x => x.Language == language) ?? languages.FirstOrDefault();
            if (data?.Entries == null)
            {
                return;
            }

            foreach (var entry in data.Entries)
            {
                _texts[entry.Key] = entry.Data;
            }
        }

        /// <summary>
        /// An id with no text is returned as it is, so a missing text shows its id.
        /// </summary>
        public string GetTextById(string id)
        {
            string text;
            return _texts.TryGetValue(id, out text) ? text : id;
        }
    }
}
