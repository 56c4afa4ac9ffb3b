using System;
using System.IO;
using System.Linq;
using Apocalypse.Host;
using Apocalypse.Model;
using Apocalypse.ServerStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

namespace Apocalypse.Tests.Boot
{
    /// <summary>
    /// The game started from the host as a person starts it, against the server stand-in: a new player
    /// (own data folder) who gives a nickname and reaches the lobby, and from there a practice battle.
    /// </summary>
    internal static class HostSession
    {
        public static string Scene => SceneManager.GetActiveScene().name;

        public static GameHost ToLobby(int battleSeconds = 0)
        {
            var host = NewPlayer(battleSeconds: battleSeconds);
            Assert.True(host.RunUntil(() => host.List().Contains("button practice/StartButton"), 3000));
            return host;
        }

        /// <summary>
        /// A new player starts the game and gives a nickname, against the given server (started here) or
        /// the host's own server stand-in.
        /// </summary>
        public static GameHost NewPlayer(GameServer server = null, int battleSeconds = 0)
        {
            Environment.SetEnvironmentVariable("APOCALYPSE_DATA_PATH", Path.Combine(Path.GetTempPath(), "apocalypse-test-" + Guid.NewGuid()));
            var host = new GameHost { BattleSeconds = battleSeconds };
            if (server == null)
            {
                host.Start();
            }
            else
            {
                server.Start();
                host.Start(server.MqttAddress, server.HttpAddress);
            }
            Assert.True(host.RunUntil(() => Scene == "menu" || host.List().Any(x => x.StartsWith("button confirmNickname")), 3000));
            host.Execute("type enterNickname Tester", _ => { });
            host.Execute("click confirmNickname", _ => { });
            return host;
        }

        /// <summary>
        /// Clicks a game mode's start button and runs until the battle's ticks run; answers the battle scene's container.
        /// </summary>
        public static DiContainer ToPracticeBattle(GameHost host)
        {
            return ToBattle(host, "practice/StartButton");
        }

        public static DiContainer ToBattle(GameHost host, string startButton)
        {
            host.Execute("click " + startButton, _ => { });
            DiContainer container = null;
            Assert.True(host.RunUntil(() =>
            {
                // The battle scene loads beside the battle's loading scene, which stays the active one.
                var context = UnityEngine.Object.FindObjectsOfType<SceneContext>().FirstOrDefault(c => c.gameObject.scene.name == "main");
                container = context != null ? context.Container : null;
                return container != null && container.Resolve<GameTime>().Tick > 0;
            }, 6000));
            return container;
        }
    }
}
