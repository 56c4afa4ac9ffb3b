using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Apocalypse.Bootstrap;
using Apocalypse.Model.Entity;
using Apocalypse.ServerStandIn;
using Apocalypse.View.Entity;
using Apocalypse.View.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;

namespace Apocalypse.Host
{
    /// <summary>
    /// Unity's part of running the game: the server to talk to (the stand-in, in-process, unless an
    /// address is given), the scenes, the player loop and a person's input as typed commands.
    /// </summary>
    public class GameHost : IDisposable
    {
        public const string Help = "commands: list | click NAME | type NAME TEXT | tap X Y | drag X1 Y1 X2 Y2 | frames N | scene | quit";

        private GameServer _server;

        /// <summary>
        /// How long the server stand-in's battles last, in seconds; 0 keeps each game mode's own length.
        /// </summary>
        public int BattleSeconds;

        /// <summary>
        /// Starts the game at its first scene; without addresses the server stand-in starts on free
        /// loopback ports. The engine stand-in prints the game's log.
        /// </summary>
        public void Start(string mqttServerAddress = null, string httpServerAddress = null)
        {
            EngineHost.Reset();
            if (mqttServerAddress == null)
            {
                // The stand-in keeps its players beside the game's data, so a returning player is known.
                _server = new GameServer(new GameServerSettings { MqttPort = 0, HttpPort = 0, PlayersPath = System.IO.Path.Combine(Application.persistentDataPath, "server", "players.json"), BattleSeconds = BattleSeconds });
                _server.Start();
                mqttServerAddress = _server.MqttAddress;
                httpServerAddress = _server.HttpAddress;
            }

            Scenes.Register(mqttServerAddress, httpServerAddress);
            SceneManager.LoadScene("loading");
            EngineHost.RunFrames(1);
        }

        /// <summary>
        /// Runs frames until the condition holds, at most the given number; answers whether it held.
        /// </summary>
        public bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (var i = 0; i < maxFrames; i++)
            {
                if (condition())
                {
                    return true;
                }
                EngineHost.RunFrames(1);
                // Answers from the server arrive on other threads; a frame leaves them a moment.
                System.Threading.Thread.Sleep(1);
            }
            return condition();
        }

        /// <summary>
        /// Carries out one typed command and answers what it printed; false once the command is quit.
        /// </summary>
        public bool Execute(string line, Action<string> print)
        {
            var words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }

            switch (words[0])
            {
                case "list":
                    foreach (var entry in List())
                    {
                        print(entry);
                    }
                    break;
                case "click":
                    var name = string.Join(" ", words.Skip(1));
                    var target = (Component) Find<Selectable>(name) ?? Find<IPointerClickHandler>(name) as Component;
                    if (target == null)
                    {
                        print("no such button");
                        break;
                    }
                    ExecuteEvents.Execute(target.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
                    EngineHost.RunFrames(1);
                    break;
                case "type":
                    var field = Find<InputField>(words.Length > 1 ? words[1] : "");
                    if (field == null)
                    {
                        print("no such field");
                        break;
                    }
                    field.text = words.Length > 2 ? words[2] : "";
                    field.onEndEdit.Invoke(field.text);
                    EngineHost.RunFrames(1);
                    break;
                case "tap":
                    var position = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0f);
                    // A finger on a phone: the touch lasts from the press to the frame of the release.
                    EngineHost.SetMousePosition(position);
                    EngineHost.SetTouches(new Touch { position = position });
                    EngineHost.SetMouseButton(0, true);
                    EngineHost.RunFrames(1);
                    EngineHost.SetMouseButton(0, false);
                    EngineHost.RunFrames(1);
                    EngineHost.SetTouches();
                    EngineHost.RunFrames(1);
                    break;
                case "drag":
                    var points = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Skip(1).Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
                    // A finger pressed at the first point, moved to the second over ten frames, then lifted.
                    EngineHost.SetMouseButton(0, true);
                    for (var i = 0; i <= 10; i++)
                    {
                        var point = Vector3.Lerp(new Vector3(points[0], points[1], 0f), new Vector3(points[2], points[3], 0f), i / 10f);
                        EngineHost.SetMousePosition(point);
                        EngineHost.SetTouches(new Touch { position = point });
                        EngineHost.RunFrames(1);
                    }
                    EngineHost.SetMouseButton(0, false);
                    EngineHost.RunFrames(1);
                    EngineHost.SetTouches();
                    EngineHost.RunFrames(1);
                    break;
                case "frames":
                    RunUntil(() => false, int.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "scene":
                    print(SceneManager.GetActiveScene().name);
                    break;
                case "quit":
                    return false;
                default:
                    print(Help);
                    break;
            }
            return true;
        }

        /// <summary>
        /// What a person sees: the active buttons and fields that can be used, and the texts shown; in a battle
        /// also the entity views on screen, at their screen points, and the hud bars with their fill.
        /// </summary>
        public IEnumerable<string> List()
        {
            var active = EngineHost.AllGameObjects.Where(g => g.activeInHierarchy).ToList();
            var byName = active.ToLookup(g => g.name);
            // The battle's camera, through which a tap is cast.
            var battle = UnityEngine.Object.FindObjectOfType<GameInstaller>();
            var camera = battle != null ? battle.GetComponent<SceneContext>().Container.Resolve<Camera>() : null;
            foreach (var go in active)
            {
                var selectable = go.GetComponent<Selectable>();
                if (selectable != null && selectable.enabled && selectable.interactable)
                {
                    yield return (selectable is InputField ? "field  " : "button ") + Name(go, byName) + (selectable is InputField input ? " = " + input.text : "");
                }
                else if (selectable == null && go.GetComponent<IPointerClickHandler>() is Behaviour handler && handler.enabled)
                {
                    // A plain clickable area, such as the battle's next unit button.
                    yield return "button " + Name(go, byName);
                }
                var text = go.GetComponent<Text>();
                if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
                {
                    yield return "text   " + Name(go, byName) + ": " + text.text;
                }
                var bar = go.GetComponent<UIDoubleSlider>();
                if (bar != null)
                {
                    yield return "bar    " + Name(go, byName) + ": " + bar.PrimaryBar.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
                }
                // A unit, ally or enemy, a chest or another entity that can be selected, or a powerup; named by its
                // entity (a powerup by its view).
                var entity = go.GetComponent<ISelectableView>()?.Entity ?? go.GetComponent<PowerupPlaceView>()?.State;
                if (camera != null && entity != null && (entity is HumanUnit unit ? unit.IsVisibleAndFunctional.Value : entity.IsVisibleForLocalPlayer.Value))
                {
                    var point = camera.WorldToScreenPoint(go.transform.position);
                    if (point.z > 0f && new Rect(0f, 0f, Screen.width, Screen.height).Contains(point))
                    {
                        yield return string.Format(CultureInfo.InvariantCulture, "view   {0} at {1:0} {2:0}", entity.InstanceId ?? go.name, point.x, point.y);
                    }
                }
            }
        }

        /// <summary>
        /// An object's name, led by its parent's where another active object has the same name.
        /// </summary>
        private static string Name(GameObject go, ILookup<string, GameObject> byName)
        {
            var parent = go.transform.parent;
            // What a unit's hud shows is led by the hud's unit, as every hud has children of the same names.
            var hud = go.GetComponentInParent<UIUnitHud>();
            if (hud != null)
            {
                var unit = (GameEntity) typeof(UIUnitHud).GetField("_unit", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(hud);
                return unit.InstanceId + "/" + (parent == hud.transform ? go.name : parent.name + "/" + go.name);
            }
            return parent == null || byName[go.name].Count() == 1 ? go.name : parent.name + "/" + go.name;
        }

        private static T Find<T>(string name) where T : class
        {
            var active = EngineHost.AllGameObjects.Where(g => g.activeInHierarchy).ToList();
            var byName = active.ToLookup(g => g.name);
            return active
                .Where(g => string.Equals(g.name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(Name(g, byName), name, StringComparison.OrdinalIgnoreCase))
                .Select(g => g.GetComponent<T>())
                .FirstOrDefault(c => c != null && !(c is Selectable s && !s.interactable))
                // Rows a list clones from one template share a name: such a button is named by the text it shows.
                ?? active
                .Where(g => g.GetComponentsInChildren<Text>().Any(t => string.Equals(t.text, name, StringComparison.OrdinalIgnoreCase)))
                .Select(g => g.GetComponent<T>())
                .FirstOrDefault(c => c != null && !(c is Selectable s && !s.interactable));
        }

        public void Dispose()
        {
            EngineHost.Quit();
            if (_server != null)
            {
                _server.Dispose();
            }
        }
    }
}
