using System;
using System.IO;
using System.Linq;
using Apocalypse.Host;
using Apocalypse.NetClient.Models.Registry;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

namespace Apocalypse.Tests.Boot
{
    public class BootTests
    {
        private static string Scene => SceneManager.GetActiveScene().name;

        [Fact]
        public void PlayerStartsTheGameAndReachesTheLobbyWithTheConfigs()
        {
            Environment.SetEnvironmentVariable("APOCALYPSE_DATA_PATH", Path.Combine(Path.GetTempPath(), "apocalypse-boot-" + Guid.NewGuid()));
            using (var host = new GameHost())
            {
                host.Start();

                // A new player is asked for a nickname; a returning one goes straight on.
                Assert.True(host.RunUntil(() => Scene == "menu" || host.List().Any(x => x.StartsWith("button confirmNickname")), 3000));
                if (Scene != "menu")
                {
                    host.Execute("type enterNickname", _ => { });
                    host.Execute("click confirmNickname", _ => { });
                    Assert.Contains("button confirmNickname", host.List());

                    host.Execute("type enterNickname Tester", _ => { });
                    host.Execute("click confirmNickname", _ => { });
                }

                Assert.True(host.RunUntil(() => Scene == "menu", 3000));
                var weapons = ProjectContext.Instance.Container.Resolve<WeaponConfigRegistry>();
                Assert.Equal("Weapon_Rifle_normal", weapons.GetById("Weapon_Rifle_normal").Id);
            }
        }
    }
}
