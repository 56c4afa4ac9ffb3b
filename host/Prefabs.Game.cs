using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Registry;
using Apocalypse.Bootstrap;
using Apocalypse.Bootstrap.Game;
using Apocalypse.Bootstrap.Global;
using Apocalypse.Data.Spatial;
using Apocalypse.Model.Config;
using Apocalypse.Settings.Prefabs;
using Apocalypse.Setup.Settings;
using Apocalypse.View.Entity;
using Apocalypse.View.Spatial;
using Apocalypse.View.UI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Apocalypse.Host
{
    /// <summary>
    /// What the battle scene's prefabs held and no code makes: the window and hud prefabs are UI
    /// (rect transforms throughout), the alert is an image, the options window a prefab of its own,
    /// a page of the level a mesh.
    /// </summary>
    public static partial class Prefabs
    {
        public static void FillGame(GameInstaller installer, GamePrefabs prefabs)
        {
            // A unit view's body collider is on the view itself, which moves with the unit, on the layer
            // that bullets are cast against.
            foreach (BaseUnitView view in new BaseUnitView[] { installer.HumanUnitViewPrefab, installer.RobotViewPrefab, installer.DroneUnitViewPrefab, installer.CorePrefab })
            {
                Set(view, "_bulletHitCollider", view.gameObject.AddComponent<CapsuleCollider>());
                view.gameObject.layer = LayerMask.NameToLayer("Bullet Hits");
            }
            // A unit is picked by a tap on its body: a collider on the selection layer.
            ProjectContext.Instance.Container.Resolve<GestureSettings>().EnableEntitySelectionByClickOn3dModel = true;
            var select = new GameObject("SelectCollider");
            select.layer = LayerMask.NameToLayer("SelectEntityView");
            select.AddComponent<SphereCollider>().radius = 0.5f;
            select.transform.SetParent(installer.HumanUnitViewPrefab.transform, false);
            // A unit's skin is a model that its animator plays.
            foreach (var skin in Resources.LoadAll<GameObject>("Entities/Skins/Units/"))
            {
                new GameObject("Model").AddComponent<Animator>().transform.SetParent(skin.transform, false);
            }
            installer.MobAlertViewPrefab.gameObject.AddComponent<Image>();
            installer.PageViewPrefab.gameObject.AddComponent<MeshFilter>();
            installer.PageViewPrefab.gameObject.AddComponent<MeshRenderer>();
            // A wall is a mesh on the level: a view per wall type (a door's and a window's of their own), shared
            // by its subtypes, each with a blank mesh per health step (the two that must be there).
            prefabs.BuildingPrefabs.Walls = System.Enum.GetValues(typeof(WallType)).Cast<WallType>().Select(type =>
            {
                var prefab = WallPrefab(type);
                return new BuildingPrefabs.WallViewBinding
                {
                    Type = type,
                    Connections = new BuildingPrefabs.ConnectionBinding[0],
                    Subtypes = System.Enum.GetValues(typeof(WallSubtype)).Cast<WallSubtype>()
                        .Select(subtype => new BuildingPrefabs.SubtypeViewBinding { Subtype = subtype, HealthMeshStates = new[] { new Mesh(), new Mesh() }, Prefab = prefab }).ToArray()
                };
            }).ToArray();
            var ui = prefabs.UiPrefabs;
            // A unit's hud shows its name, icons and bars for every kind of unit.
            var hud = ui.UiUnitHudPrefab;
            hud.StatusIconVisiblity = hud.NameVisiblity = hud.HpBarVisiblity = hud.EnergyBarVisibility = hud.ReloadBarVisiblity =
                UIUnitHud.DisplayType.OwnUnit | UIUnitHud.DisplayType.OwnUnitSelected | UIUnitHud.DisplayType.EnemyUnit | UIUnitHud.DisplayType.AlliedUnit;
            // The status icons among the hud's icon group: an indicator of each kind, one per state it tells apart.
            foreach (var name in new[] { "UIDefenceBuffIndicator", "UIPowerupStateIndicator", "UIPropertyUpdatedIndicator", "UIStateEffectIndicator", "UIReloadIndicator", "UIWarmupIndicator", "UIEnergyIndicator", "UILifeCountIconIndicator", "UISpeedIndicator" })
            {
                var type = typeof(UIUnitHud).Assembly.GetType("Apocalypse.View.UI." + name);
                var state = type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic).FirstOrDefault(x => x.FieldType.IsEnum);
                foreach (var value in state == null ? new object[] { null } : System.Enum.GetValues(state.FieldType).Cast<object>())
                {
                    var indicator = Child(hud.IconGroup, name).AddComponent(type);
                    state?.SetValue(indicator, value);
                }
            }
            // The options window's switches and exit lie on the panel that it shows and hides; its options button
            // stays beside the panel.
            var options = EngineHost.CreateAsset("UiOptionsView").AddComponent<UIOptionsView>();
            foreach (var field in new[] { "_playMusicToggle", "_uiLeftSideUnitAvatarsToggle", "_applySkillInSingleClick", "_autoCameraToggle", "_exitToMenuButton", "_closeButton" })
            {
                ((Component) Get(options, field)).transform.SetParent(((GameObject) Get(options, "_debugWindow")).transform, false);
            }
            ui.UiOptionsViewPrefab = options;
            ui.UiDebugViewPrefab = EngineHost.CreateAsset("UiDebugView").AddComponent<UIDebugView>();
            Child<UINextUnitButton>(ui.UiControlsPrefab.transform, "NextUnitButton");
            FillCanvas(installer.CanvasPrefab.transform);
            FillControls(ui.UiControlsPrefab.transform);
            // A weapon is shown by its model (a blank one), as the weapon model bindings name it.
            var weaponModels = (List<ViewBindingConfig>) Get(Object.FindObjectOfType<LegacySettingsInstaller>().WeaponModelBindingRegistry, "Data");
            if (weaponModels.Count == 0)
            {
                weaponModels.AddRange(ProjectContext.Instance.Container.Resolve<WeaponConfigRegistry>().Data.Select(x => new ViewBindingConfig { Name = x.Id, EntityId = x.Id, EffectId = "Entities/Weapons/" + x.Id }));
            }
            // The change weapon window compares the weapons line by line in its table (a rect transform, as
            // the field then holds: adding one replaces the object's transform).
            var table = ((Transform) Get(ui.UiChangeWeaponWindowPrefab, "_comparsionTable")).gameObject.AddComponent<RectTransform>();
            Set(ui.UiChangeWeaponWindowPrefab, "_comparsionTable", table);
            foreach (var row in new[] { "Damage", "Range", "FireRate", "PushChance" })
            {
                var line = Child(table, row).transform;
                Child<Text>(line, "ParameterValue");
                Child<Text>(line, "Comparsion");
            }
            // The end screens' buttons lead back to the lobby, as the editor wired them.
            var newGame = Child<Button>(ui.UiGameOverPrefab.transform, "NewGameButton");
            EngineHost.AddPersistentListener(newGame.onClick, ui.UiGameOverPrefab, "ClickNewGame");
            newGame = ((Image) Get(ui.UiEndBattleSessionPrefab, "_buttonImage")).gameObject.AddComponent<Button>();
            newGame.name = "NewGameButton";
            EngineHost.AddPersistentListener(newGame.onClick, ui.UiEndBattleSessionPrefab, "ClickNewGame");
            // A player's record shows an icon per unit of his squad, by unit config id.
            foreach (var record in new[] { "_allyPlayerRecord", "_enemyPlayerRecord" })
            {
                ((UIEndBattlePlayerRecord) Get(ui.UiEndBattleSessionPrefab, record)).Sprites = Avatars(ProjectContext.Instance.Container.Resolve<HumanUnitConfigRegistry>().Data);
            }
            foreach (var field in typeof(UiPrefabs).GetFields())
            {
                UiTree(((Object) field.GetValue(ui) as Component)?.gameObject);
            }
            UiTree(installer.MobAlertViewPrefab.gameObject);
        }

        /// <summary>
        /// The unit panel (an icon per unit, its avatar by unit config id) and the skill panel (a slot per
        /// skill, a button whose editor-wired click is a persistent call, a sprite per skill config id).
        /// </summary>
        private static void FillControls(Transform controls)
        {
            var units = Child<UIPlayerEntitySelectionPanel>(controls, "UnitPanel");
            ((UISelectPlayerEntityIcon) Get(units, "_iconPrefab")).name = "UnitIcon";
            Set((UISelectPlayerEntityIcon) Get(units, "_iconPrefab"), "_avatars", Avatars(ProjectContext.Instance.Container.Resolve<HumanUnitConfigRegistry>().Data));
            var skills = Child<UISkillPanel>(controls, "SkillPanel");
            // Beside the skill panel, the button that cancels the chosen skill.
            var cancelSkill = Child<TempUiActivateSkillModeButton>(controls, "CancelSkillButton");
            EngineHost.AddPersistentListener(cancelSkill.gameObject.AddComponent<Button>().onClick, cancelSkill, "Click");
            var button = (UIActivateSkillModeButton) Get(skills, "_buttonPrefab");
            button.name = "SkillButton";
            Set(button, "_sprites", Avatars(ProjectContext.Instance.Container.Resolve<SkillConfigRegistry>().Data));
            EngineHost.AddPersistentListener(button.gameObject.AddComponent<Button>().onClick, button, "Click");
            for (var i = 0; i < 4; i++)
            {
                Child(((GameObject) Get(skills, "_buttonPanel")).transform, "Slot" + i).AddComponent<RectTransform>();
            }
            // The cancel area lies in the screen's bottom left corner.
            var cancel = ((UiSkillCancelDragArea) Get(skills, "_skillCancelDragArea")).gameObject.AddComponent<RectTransform>();
            cancel.pivot = Vector2.zero;
            cancel.sizeDelta = new Vector2(200f, 200f);
            var area = Child(cancel, "Area").AddComponent<RectTransform>();
            area.anchorMin = area.pivot = Vector2.zero;
            area.anchorMax = Vector2.one;
            area.sizeDelta = Vector2.zero;
        }

        /// <summary>
        /// The battle canvas's own views: the message log, the time left with the squads' alive and dead markers
        /// (each side's panel within a group that a training battle hides; a marker, cloned from its side's hidden
        /// template, starts alive), and the kill feed.
        /// </summary>
        private static void FillCanvas(Transform canvas)
        {
            Child<UITextMessages>(canvas, "UITextMessages");
            var timer = Child<UIBattleSessionTimer>(canvas, "UIBattleSessionTimer");
            var counter = timer.gameObject.AddComponent<UIBattleWinCounter>();
            counter.LeftCounterPanel.SetParent(Child(timer.transform, "LeftCounter").transform, false);
            counter.RightCounterPanel.SetParent(Child(timer.transform, "RightCounter").transform, false);
            foreach (var unit in new[] { counter.LeftUnit, counter.RightUnit })
            {
                unit.Image.sprite = unit.AliveUnit;
                unit.gameObject.SetActive(false);
            }
            Child<UIFragPanel>(canvas, "UIFragPanel");
        }

        private static WallView WallPrefab(WallType type)
        {
            var prefab = EngineHost.CreateAsset("Wall" + type);
            WallView view = type == WallType.Door || type == WallType.DoorInner ? prefab.AddComponent<DoorView>()
                : type == WallType.Window ? prefab.AddComponent<WindowView>() : prefab.AddComponent<WallView>();
            Set(view, "MeshRenderer", prefab.AddComponent<MeshRenderer>());
            Set(view, "VisualMesh", prefab.AddComponent<MeshFilter>());
            return view;
        }

        /// <summary>
        /// A pair of blank sprites per config, by its id.
        /// </summary>
        private static UITwoSpriteBinding[] Avatars(IEnumerable<AConfig> configs)
        {
            return configs.Select(x => new UITwoSpriteBinding { Id = x.Id }).ToArray();
        }

        private static void UiTree(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            go.AddComponent<RectTransform>();
            if (go.GetComponent<UIDoubleSlider>() != null)
            {
                go.AddComponent<Image>();
            }
            foreach (Transform child in go.transform)
            {
                UiTree(child.gameObject);
            }
        }
    }
}
