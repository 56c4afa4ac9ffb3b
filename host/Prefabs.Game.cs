using System.Reflection;
using Apocalypse.Bootstrap;
using Apocalypse.Bootstrap.Game;
using Apocalypse.Settings.Prefabs;
using Apocalypse.Setup.Settings;
using Apocalypse.View.Entity;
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
            // A unit view's body collider is on the view itself, which moves with the unit.
            foreach (BaseUnitView view in new BaseUnitView[] { installer.HumanUnitViewPrefab, installer.RobotViewPrefab, installer.DroneUnitViewPrefab, installer.CorePrefab })
            {
                Set(view, "_bulletHitCollider", view.gameObject.AddComponent<CapsuleCollider>());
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
            var ui = prefabs.UiPrefabs;
            // A unit's hud shows its name, icons and bars for every kind of unit.
            var hud = ui.UiUnitHudPrefab;
            hud.StatusIconVisiblity = hud.NameVisiblity = hud.HpBarVisiblity = hud.EnergyBarVisibility = hud.ReloadBarVisiblity =
                UIUnitHud.DisplayType.OwnUnit | UIUnitHud.DisplayType.OwnUnitSelected | UIUnitHud.DisplayType.EnemyUnit | UIUnitHud.DisplayType.AlliedUnit;
            ui.UiOptionsViewPrefab = EngineHost.CreateAsset("UiOptionsView").AddComponent<UIOptionsView>();
            ui.UiDebugViewPrefab = EngineHost.CreateAsset("UiDebugView").AddComponent<UIDebugView>();
            Child<UINextUnitButton>(ui.UiControlsPrefab.transform, "NextUnitButton");
            foreach (var field in typeof(UiPrefabs).GetFields())
            {
                UiTree(((Object) field.GetValue(ui) as Component)?.gameObject);
            }
            UiTree(installer.MobAlertViewPrefab.gameObject);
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
