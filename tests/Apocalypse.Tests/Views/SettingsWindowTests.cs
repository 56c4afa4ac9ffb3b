/*
 * Creates a UISettingsWindow through its factory, typed as IFactory<UIWindowView>, shows it with
 * TempShow, and then checks Time.timeScale. Data that asks for a pause stops the game until the
 * close button is pressed. Data of another type opens the window without pausing.
 */
using System.Collections.Generic;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services;
using Apocalypse.Settings;
using GameMenu.UI;
using UnityEngine;
using UnityEngine.Audio;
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
            // The AudioMixer is created through reflection, allowing a non-public constructor,
            // because SoundManager takes one and the test has no mixer asset.
            container.Bind<SoundManager>().FromInstance(new SoundManager((AudioMixer) System.Activator.CreateInstance(typeof(AudioMixer), true), null, settings, new GameSettings()));
            var prefab = new GameObject("UiSettingsWindow").AddComponent<UISettingsWindow>();
            container.BindFactory<UISettingsWindow, UISettingsWindow.Factory>().FromPrefab(prefab);
            // Resolving as the base factory interface creates the window through that interface
            // and not the concrete factory.
            IFactory<UIWindowView> factory = container.Resolve<UISettingsWindow.Factory>();
            var window = factory.Create();
            window.TempShow(data, null);
            return window;
        }

        [Fact]
        public void WindowOpenedToPauseHoldsTheGameUntilClosed()
        {
            var window = Open(new StoredSettings(), new UISettingsWindow.Data { DoPauseGame = true });
            // Closing and destroying in finally keeps a failed pause check from leaving timeScale
            // at 0 for later tests.
            try
            {
                Assert.Equal(0f, Time.timeScale);
            }
            finally
            {
                // Pressing the CloseButton child is what brings timeScale back to 1.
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

            // timeScale stays at 1, so non-settings data does not pause the game.
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
