using Apocalypse.Bootstrap;
using Apocalypse.Bootstrap.Game;
using Apocalypse.Bootstrap.Global;
using Apocalypse.Bootstrap.Loading;
using Apocalypse.Bootstrap.Menu;
using Apocalypse.NetClient.Models.Registry;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Setup.Settings;
using Apocalypse.Settings.Prefabs;
using Apocalypse.Setup.Registry;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace Apocalypse.Host
{
    /// <summary>
    /// The content of each scene the game loads by name, as the scene files held it: the contexts with
    /// their installers and the MonoBehaviours that stand in the scene, and the wiring the editor did
    /// that no code does. The installers' prefab fields are assets, so their placeholders stay out of
    /// the scene.
    /// </summary>
    public static class Scenes
    {
        public static void Register(string mqttServerAddress, string httpServerAddress)
        {
            EngineHost.RegisterScene("loading", () => BuildLoading(mqttServerAddress, httpServerAddress));
            EngineHost.RegisterScene("menu", () => BuildScene(context =>
            {
                AddWindowsRoot(context.GetComponent<MenuInstaller>().CanvasPrefab);
                var global = ProjectContext.Instance.Container;
                var units = global.Resolve<HumanUnitConfigRegistry>().Data.ToArray();
                Prefabs.FillMenu(context.GetComponent<MenuPrefabs>(), global.Resolve<GameSettings>().PlayerUnitCount, units);
                if (global.Resolve<PlayerInitialStateSettings>().PlayerState.PlayerModifications.ModifiableUnits == null)
                {
                    Prefabs.FillPlayerInitialState(global.Resolve<PlayerInitialStateSettings>(), units);
                    Prefabs.FillModificators(global.Resolve<ModificatorConfigRegistry>(), global.Resolve<ModificationConfigRegistry>().Data.ToArray());
                }
                new GameObject("MenuInit").AddComponent<MenuInit>();
            }, typeof(MenuInstaller), typeof(MenuPrefabs)));
            EngineHost.RegisterScene("nag", () => BuildScene(context => Prefabs.FillNag()));
            EngineHost.RegisterScene("main", () => BuildScene(context =>
            {
                AddWindowsRoot(context.GetComponent<GameInstaller>().CanvasPrefab);
                Prefabs.FillGame(context.GetComponent<GameInstaller>(), context.GetComponent<GamePrefabs>());
                new GameObject("GameInit").AddComponent<GameInit>();
            }, typeof(GameInstaller), typeof(GamePrefabs)));
        }

        private static void BuildLoading(string mqttServerAddress, string httpServerAddress)
        {
            if (ProjectContext.Instance == null)
            {
                EngineHost.ReferencesAreAssets = true;
                var global = new GameObject("ProjectInstallers");
                var settings = global.AddComponent<LegacySettingsInstaller>();
                settings.CommSettings.MqttServerAddress = mqttServerAddress;
                settings.CommSettings.HttpServerAddress = httpServerAddress;
                // The assets the editor wired into the installers, kept as data under Resources.
                settings.TileTextureRegistry = Resources.Load<TileTextureRegistry>("Registry/TileTextureRegistry");
                // A room's light is one tint, as the installer's inline shader settings held it.
                settings.ShaderSettings.RoomTints = new[] { Color.white };
                var prefabs = global.AddComponent<GlobalPrefabs>();
                prefabs.StructurePrefabs = Resources.Load<StructurePrefabs>("Prefabs/StructurePrefabs");
                var installers = new MonoInstaller[] { global.AddComponent<GlobalInstaller>(), settings, prefabs };
                EngineHost.ReferencesAreAssets = false;
                ProjectContext.Create(installers);
            }

            BuildScene(BuildLoadingContent);
        }

        /// <summary>
        /// The canvas prefab's child that the window manager opens windows under.
        /// </summary>
        private static void AddWindowsRoot(Canvas canvasPrefab)
        {
            new GameObject("Windows").AddComponent<RectTransform>().SetParent(canvasPrefab.transform);
        }

        private static void BuildLoadingContent(SceneContext context)
        {
            var menuLoader = new GameObject("MenuLoader").AddComponent<MenuLoader>();
            var controls = menuLoader.GetComponentsInChildren<Component>(true);
            foreach (var control in controls)
            {
                if (control is InputField || control is Button || control is Text || control.name == "errorMessage")
                {
                    control.gameObject.SetActive(false);
                }
            }
            menuLoader.GetComponentInChildren<Button>(true).onClick.AddListener(menuLoader.ConfirmUsername);
            var errorMessage = menuLoader.transform.Find("errorMessage");
            new GameObject("Text").AddComponent<Text>().transform.SetParent(errorMessage);
            new GameObject("Link").AddComponent<Button>().transform.SetParent(errorMessage);

            var panel = new GameObject("ChooseServerPanel").AddComponent<ChooseServerPanel>();
            Object.DestroyImmediate(panel.MenuLoader.gameObject);
            panel.MenuLoader = menuLoader;
            panel.Apoc1Button.onClick.AddListener(panel.OnClickApoc1);
            panel.Apoc2Button.onClick.AddListener(panel.OnClickApoc2);
            panel.LocalServerButton.onClick.AddListener(panel.OnClickLocalServer);
            foreach (var button in new[] { panel.Apoc1Button, panel.Apoc2Button, panel.LocalServerButton })
            {
                button.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// A scene context with the given installers, an event system and the scene's own content; the
        /// context runs last, as Zenject's does when the scene has loaded.
        /// </summary>
        private static void BuildScene(System.Action<SceneContext> content, params System.Type[] installerTypes)
        {
            var context = new GameObject("SceneContext").AddComponent<SceneContext>();
            EngineHost.ReferencesAreAssets = true;
            foreach (var type in installerTypes)
            {
                context.Installers.Add((MonoInstaller) context.gameObject.AddComponent(type));
            }
            EngineHost.ReferencesAreAssets = false;
            new GameObject("EventSystem").AddComponent<EventSystem>();
            content(context);
            context.Run();
        }
    }
}
