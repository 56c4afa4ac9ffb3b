/*
 * Builds a container that holds a LanguageDataRegistry with English and Ukrainian texts and a
 * single LocalisationService, then looks up texts by id in the language stored in player settings.
 * A LocalisedLabel instantiated through the container writes its text into the Text beside it.
 * UpdateText fills the text's format placeholders with the given values.
 */
using System.Collections.Generic;
using Apocalypse.Settings;
using Apocalypse.Setup.Registry;
using Apocalypse.View.UI.Components;
using Assets.Scripts.Services.LevelInit;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zenject;

namespace Apocalypse.Tests.Views
{
    /// <summary>
    /// Texts by id in the player's language, as LegacySettingsInstaller binds the language
    /// registry and the localisation service, and a label showing one.
    /// </summary>
    public class LocalisationTests
    {
        /// <summary>
        /// Takes keys and texts in pairs, key first, so the array must have an even length.
        /// </summary>
        private static LanguageData Language(SystemLanguage language, params string[] keysAndTexts)
        {
            var data = new LanguageData { Language = language, Entries = new List<LanguageData.Entry>() };
            for (var i = 0; i < keysAndTexts.Length; i += 2)
            {
                data.Entries.Add(new LanguageData.Entry { Key = keysAndTexts[i], Data = keysAndTexts[i + 1] });
            }
            return data;
        }

        private static DiContainer Build(IPlayerSettings settings)
        {
            var registry = ScriptableObject.CreateInstance<LanguageDataRegistry>();
            registry.Add(Language(SystemLanguage.English, "Lobby.Level", "Level {0}", "Data.FeedbackUrl", "http://127.0.0.1/feedback"));
            // The Ukrainian data has no Data.FeedbackUrl, so that key exists only in English.
            registry.Add(Language(SystemLanguage.Ukrainian, "Lobby.Level", "Рівень {0}"));

            var container = new DiContainer();
            container.Bind<IPlayerSettings>().FromInstance(settings);
            container.Bind<LanguageDataRegistry>().FromInstance(registry);
            // AsSingle means the label and the test resolve one shared LocalisationService.
            container.BindAllInterfacesAndSelf<LocalisationService>().AsSingle().NonLazy();
            return container;
        }

        [Fact]
        public void LabelShowsTheTextOfItsIdInThePlayersLanguageFilledWithItsValues()
        {
            var settings = new StoredSettings();
            // The language is chosen through the LanguageLocale setting, so the test does not
            // depend on the machine's own language.
            settings.Set(PlayerSettingKey.LanguageLocale, SystemLanguage.Ukrainian);
            var container = Build(settings);
            var prefab = new GameObject("Label");
            prefab.AddComponent<Text>();
            prefab.AddComponent<LocalisedLabel>();
            // Instantiating through the container injects the label with the LocalisationService
            // bound above.
            var label = container.InstantiatePrefabForComponent<LocalisedLabel>(prefab);

            label.SetText("Lobby.Level");
            // The value 3 fills the {0} placeholder of the Ukrainian text.
            label.UpdateText(3);

            Assert.Equal("Рівень 3", label.GetComponent<Text>().text);
        }

        [Fact]
        public void TextMissingInTheLanguageShowsItsId()
        {
            // New settings, with no language stored.
            var localisation = Build(new StoredSettings()).Resolve<LocalisationService>();

            Assert.Equal("http://127.0.0.1/feedback", localisation.GetTextById("Data.FeedbackUrl"));
            // An id that has no text in any language comes back unchanged.
            Assert.Equal("Lobby.Unknown", localisation.GetTextById("Lobby.Unknown"));
        }
    }
}
