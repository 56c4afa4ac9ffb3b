/*
 * Installs the menu's prefab bindings into the container. Each window type gets a factory that
 * builds it from a prefab assigned in the inspector, while the notification button and splash
 * image are bound through InjectionUtils.ToSinglePrefab with their prefab's GameObject.
 */
using Apocalypse.GameMenu.UI;
using Apocalypse.GameMenu.UI.Notifications;
using Apocalypse.Services;
using Apocalypse.View.UI;
using JetBrains.Annotations;
using Zenject;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Apocalypse.Bootstrap.Menu
{
    public class MenuPrefabs : MonoInstaller
    {
        /// <summary>
        /// Prefab references set in the inspector; InstallBindings reads every one of them, so each
        /// needs to be assigned.
        /// </summary>
        public UISelectCharactersWindow UiSelectCharactersWindow;

        public UISelectModificationsWindow UiSelectModificationsWindow;

        public UISelectGameModeWindow UiSelectGameModeWindow;

        public UISplashImage UiSplashImage;

        public UILobbyWindow UiLobbyWindow;

        public UINotificationButton UiNotificationButton;

        public UINotificationWindow UiNotificationWindow;

        public UINewLobbyWindow UiNewLobbyWindow;

        /// <summary>
        /// global:: makes GameMenu resolve to the top-level namespace, since inside Apocalypse the
        /// name would first find Apocalypse.GameMenu.
        /// </summary>
        public global::GameMenu.UI.UISettingsWindow UiSettingsWindow;

        public override void InstallBindings()
        {
            // A factory bound from a prefab instantiates a new copy of that prefab on each Create
            // call.
            Container.BindFactory<UISelectCharactersWindow, UISelectCharactersWindow.Factory>().FromPrefab(UiSelectCharactersWindow);
            Container.BindFactory<UISelectModificationsWindow, UISelectModificationsWindow.Factory>().FromPrefab(UiSelectModificationsWindow);
            Container.BindFactory<UISelectGameModeWindow, UISelectGameModeWindow.Factory>().FromPrefab(UiSelectGameModeWindow);
            Container.BindFactory<UILobbyWindow, UILobbyWindow.Factory>().FromPrefab(UiLobbyWindow);
            Container.BindFactory<UINotificationWindow, UINotificationWindow.Factory>().FromPrefab(UiNotificationWindow);
            Container.BindFactory<UINewLobbyWindow, UINewLobbyWindow.Factory>().FromPrefab(UiNewLobbyWindow);
            Container.BindFactory<global::GameMenu.UI.UISettingsWindow, global::GameMenu.UI.UISettingsWindow.Factory>().FromPrefab(UiSettingsWindow);
            
            ToSinglePrefab<UINotificationButton>(UiNotificationButton.gameObject);
            ToSinglePrefab<UISplashImage>(UiSplashImage.gameObject);
        }

        /// <summary>
        /// Object here is UnityEngine.Object through the alias at the top, matching the GameObjects
        /// passed in.
        /// </summary>
        private void ToSinglePrefab<T>(Object prefab)
        {
            InjectionUtils.ToSinglePrefab<T>(Container, prefab);
        }

    }
}
