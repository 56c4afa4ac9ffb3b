using System.Collections.Generic;
using Apocalypse.Settings;
using GameMenu.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zenject;

namespace Apocalypse.Tests.Views
{
    /// <summary>
    /// The menu's settings window, made by its factory as MenuPrefabs binds it and shown as the
    /// window manager shows a popup.
    /// </summary>
    public class SettingsWindowTests
    {
        private static UIWindowView Open(IPlayerSettings settings, object data)
        {
            var container = new DiContainer();
            container.Bind<IPlayerSettings>().FromInstance(settings);
            var prefab = new GameObject("UiSettingsWindow").AddComponent<UISettingsWindow>();
            container.BindFactory<UISettingsWindow, UISettingsWindow.Factory>().FromPrefab(prefab);
            IFactory<UIWindowView> factory = container.Resolve<UISettingsWindow.Factory>();
            var window = factory.Create();
            window.TempShow(data, null);
            return window;
        }

        private static Toggle Toggle(UIWindowView window, string name)
        {
            return window.transform.Find(name).GetComponent<Toggle>();
        }

        [Fact]
        public void OpenedWindowShowsStoredSettingsAndStoresAChange()
        {
            var settings = new StoredSettings();
            settings.Set(PlayerSettingKey.IsMusicOn, false);

            var window = Open(settings, new UISettingsWindow.Data());

            Assert.False(Toggle(window, "MusicToggle").isOn);
            Assert.False(Toggle(window, "SingleClickSkillsToggle").isOn);
            Toggle(window, "SingleClickSkillsToggle").isOn = true;
            Assert.True(settings.GetOrDefault(PlayerSettingKey.IsSingleClickSkills, false));
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void WindowOpenedToPauseHoldsTheGameUntilClosed()
        {
            var window = Open(new StoredSettings(), new UISettingsWindow.Data { DoPauseGame = true });
            try
            {
                Assert.Equal(0f, Time.timeScale);
            }
            finally
            {
                window.transform.Find("CloseButton").GetComponent<Button>().onClick.Invoke();
                Object.DestroyImmediate(window.gameObject);
            }

            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void DataOfAnotherWindowOpensItWithoutPausing()
        {
            // The window view hands data of a wrong type on as null.
            var window = Open(new StoredSettings(), "not settings data");

            Assert.True(Toggle(window, "MusicToggle").isOn);
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
