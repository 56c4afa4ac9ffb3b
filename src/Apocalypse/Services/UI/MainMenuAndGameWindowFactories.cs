/*
 * Two registries map window-data types to the factories that build their windows: one for the main
 * menu and lobby, one for the in-game scene. WindowManager picks the factory by the exact runtime
 * type of the data it receives, so each data class here opens exactly one window type.
 */
using Apocalypse.GameMenu.UI;
using Apocalypse.GameMenu.UI.Notifications;
using Apocalypse.Services.UI;
using Zenject;

namespace Apocalypse.Services.UI
{
    /// <summary>
    /// Фабрики для окон главного меню и лобби
    /// </summary>
    class MainMenuWindowFactories : UIWindowFactories
    {
        public MainMenuWindowFactories(
            UISelectCharactersWindow.Factory selectCharacterWindowFactory,
            UISelectModificationsWindow.Factory selectModficationsWindowFactory,
            UISelectGameModeWindow.Factory selectGameModeWindowFactory,
            UILobbyWindow.Factory uiLobbyWindowFactory,
            UINotificationWindow.Factory uiNotificationWindowFactory,
            UINewLobbyWindow.Factory uiNewLobbyWindowFactory,
            global::GameMenu.UI.UISettingsWindow.Factory uiSettingsWindowFactory
        )
        {
            // Dictionary.Add throws on a repeated data type, so each type can be registered only
            // once per registry.
            _bindings.Add(typeof(SelectCharacterWindowData), selectCharacterWindowFactory);
            _bindings.Add(typeof(SelectModificationsWindowData), selectModficationsWindowFactory);
            _bindings.Add(typeof(SelectGameModeWindowData), selectGameModeWindowFactory);
            _bindings.Add(typeof(UILobbyWindowData), uiLobbyWindowFactory);
            _bindings.Add(typeof(UINotificationWindowData), uiNotificationWindowFactory);
            _bindings.Add(typeof(NewLobbyWindowData), uiNewLobbyWindowFactory);
            // global:: forces lookup from the root namespace. Inside Apocalypse.Services.UI, a
            // bare GameMenu would resolve to Apocalypse.GameMenu.
            _bindings.Add(typeof(global::GameMenu.UI.UISettingsWindow.Data), uiSettingsWindowFactory);
        }
    }

    /// <summary>
    /// Фабрики для окон игрового интерфейса в игровой сцене
    /// </summary>
    class MainGameWindowFactories : UIWindowFactories
    {
        public MainGameWindowFactories(
           UIChangeWeaponWindow.Factory changeWeaponFactory
           )
        {
            _bindings.Add(typeof(ChangeWeaponWindowData), changeWeaponFactory);
        }
    }
}
