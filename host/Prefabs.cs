using System.Reflection;
using Apocalypse.Bootstrap.Menu;
using Apocalypse.GameMenu.UI;
using Apocalypse.View.UI.Components;
using GameMenu.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Apocalypse.Host
{
    /// <summary>
    /// What the editor's window prefabs held and no code makes: the rows of widgets their arrays list.
    /// The rest of a prefab is the blank placeholders the engine stand-in makes.
    /// </summary>
    public static partial class Prefabs
    {
        /// <summary>
        /// The lobby: a battle button per game mode and a widget per squad slot.
        /// </summary>
        public static void FillMenu(MenuPrefabs prefabs, int squadSize)
        {
            var lobby = prefabs.UiNewLobbyWindow;
            var modes = new[] { LegacyGameMode.PracticeMode, LegacyGameMode.PvP1X1, LegacyGameMode.PvP2X2, LegacyGameMode.Bots2X2 };
            var buttons = new UINewLobbyWindow.GameModeButton[modes.Length];
            for (var i = 0; i < modes.Length; i++)
            {
                var widget = Child<UIBattleButtonWidget>(lobby.transform, modes[i].Name);
                var start = (Button) Get(widget, "StartButton");
                Child<LocalisedLabel>(start.transform, "Label");
                buttons[i] = new UINewLobbyWindow.GameModeButton { GameModeId = modes[i].Name, ButtonWidget = widget };
            }
            Set(lobby, "GameModeButtons", buttons);

            var characters = new UICharacterLobbyWidget[squadSize];
            for (var i = 0; i < squadSize; i++)
            {
                characters[i] = Child<UICharacterLobbyWidget>(lobby.transform, "Character" + (i + 1));
            }
            Set(lobby, "CharacterWidgets", characters);
        }

        private static T Child<T>(Transform parent, string name) where T : Component
        {
            var child = new GameObject(name);
            child.AddComponent<RectTransform>().SetParent(parent, false);
            return child.AddComponent<T>();
        }

        private static FieldInfo Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy)
                   ?? target.GetType().BaseType.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
        }

        private static object Get(object target, string name) => Field(target, name).GetValue(target);

        private static void Set(object target, string name, object value) => Field(target, name).SetValue(target, value);
    }
}
