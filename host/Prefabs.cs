using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using Apocalypse.Bootstrap.Menu;
using Apocalypse.GameMenu.UI;
using Apocalypse.GameMenu.UI.Notifications;
using Apocalypse.Model.Config;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Services.Network;
using Apocalypse.Setup.Registry;
using Apocalypse.Setup.Settings;
using Apocalypse.View.UI.Components;
using Assets.Scripts.GameMenu.UI;
using GameMenu;
using GameMenu.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Apocalypse.Host
{
    /// <summary>
    /// What the editor's window prefabs held and no code makes: the rows of widgets their arrays list,
    /// the named children the code looks up. The rest of a prefab is the blank placeholders the engine
    /// stand-in makes.
    /// </summary>
    public static partial class Prefabs
    {
        /// <summary>
        /// The lobby: a battle button per game mode and a widget per squad slot with a model per skin.
        /// </summary>
        public static void FillMenu(MenuPrefabs prefabs, int squadSize, HumanUnitConfig[] units)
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
                foreach (var skin in units.Select(unit => unit.SkinId).Distinct())
                {
                    Set(Child<LobbyCharacterView>((Transform) Get(characters[i], "CharacterModelsContainer"), skin), "SkinName", skin);
                }
            }
            Set(lobby, "CharacterWidgets", characters);
            // The heroes button is the lobby's way back to choosing a game mode and then the squad.
            Object.DestroyImmediate(((Button) Get(lobby, "_goBackButton")).gameObject);
            Set(lobby, "_goBackButton", Get(lobby, "HeroesButton"));
            Child<UIPlayerProfile>(lobby.transform, "PlayerProfile");
            var quests = Child<UIQuestPanel>(lobby.transform, "QuestPanel");
            ((GameObject) Get(Get(quests, "ProgressSlider"), "DotPrefab")).AddComponent<Image>();

            var notificationButton = prefabs.UiNotificationButton;
            EngineHost.AddPersistentListener(notificationButton.gameObject.AddComponent<Button>().onClick, notificationButton, "OnClick");
            var invitation = (UIInviteNotification) Get(prefabs.UiNotificationWindow, "_inviteNotification");
            invitation.gameObject.AddComponent<RectTransform>();

            var friends = prefabs.UiLobbyWindow;
            Child<Text>(((Button) Get(friends, "_startButton")).transform, "Label");
            ((GameObject) Get(friends, "_squadList")).AddComponent<Image>();
            var squadEntry = (GameObject) Get(friends, "_squadEntry");
            squadEntry.AddComponent<Image>();
            Child<Text>(squadEntry.transform, "Label");

            Child<Text>(((Button) Get(prefabs.UiSelectGameModeWindow, "_gameModeEntry")).transform, "Label");
            Child<Text>(((Button) Get(prefabs.UiSelectModificationsWindow, "_entry")).transform, "Label");

            // A unit's row: the row is its checkbox, the mark first, then the unit's label.
            var squad = prefabs.UiSelectCharactersWindow;
            var entry = (GameObject) Get(squad, "_unitEntry");
            entry.AddComponent<Button>();
            Child<Text>(entry.transform, "Mark");
            Child<Text>(entry.transform, "Label");
            Child<Text>(((Button) Get(squad, "_startButton")).transform, "Label");
            foreach (var row in new[] { "Health", "ArmorDR", "ArmorShield", "Weapon", "Skills", "VisionRadius", "MovementSpeed" })
            {
                Child<Text>(Child((Transform) Get(squad, "_characteristicsTable"), row).transform, "ParameterValue");
            }
            foreach (var skin in units.Select(unit => unit.SkinId).Distinct())
            {
                Child(((GameObject) Get(squad, "_modelPlace")).transform, skin);
            }
        }

        /// <summary>
        /// The loading screen: the nag view with the loading tips (a localised text of tips split by '|') and
        /// their next button, which go when the view removes itself.
        /// </summary>
        public static void FillNag()
        {
            var nag = new GameObject("UINagView").AddComponent<UINagView>();
            Set(Child<UIHintLabel>(nag.transform, "UIHintLabel"), "HintStringId", "Loading.Hints");
        }

        /// <summary>
        /// The player's starting state as the settings asset held it: each unit's weapon with its
        /// modification slots.
        /// </summary>
        public static void FillPlayerInitialState(PlayerInitialStateSettings settings, HumanUnitConfig[] units)
        {
            settings.PlayerState.PlayerModifications.ModifiableUnits = units.Select(unit => new ModifiableUnit
            {
                UnitId = unit.Id,
                ModifiableEntities = new[] { new ModifiableEntity { EntityId = unit.WeaponId, Slots = new[] { new SlotInEntity(), new SlotInEntity() } } }
            }).ToArray();
        }

        /// <summary>
        /// The modificator items as the registry asset held them: an item per modification, of its id.
        /// </summary>
        public static void FillModificators(ModificatorConfigRegistry registry, ModificationConfig[] modifications)
        {
            ((List<ModificatorConfig>) Get(registry, "Data")).AddRange(modifications.Select(modification => new ModificatorConfig
            {
                Name = modification.Id,
                Modifications = new[] { new ModificationReference { Id = modification.Id, Level = modification.Level } }
            }));
        }

        private static T Child<T>(Transform parent, string name) where T : Component
        {
            return Child(parent, name).AddComponent<T>();
        }

        private static GameObject Child(Transform parent, string name)
        {
            var child = new GameObject(name);
            child.AddComponent<RectTransform>().SetParent(parent, false);
            return child;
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
