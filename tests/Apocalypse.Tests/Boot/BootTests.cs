/*
 * Boots the whole game in a GameHost with a fresh data path for each test and checks the first
 * screens. The first test refuses an empty nickname, registers one and checks that configs reach
 * the project container. It then boots again with the same data path, so a returning player lands
 * straight in the menu. The second test points the host at a local HTTP listener that answers its
 * single request with 403 and an update message. The game must then stay on loading.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Apocalypse.Host;
using Apocalypse.NetClient.Models.Registry;
using Xunit;
using Zenject;

namespace Apocalypse.Tests.Boot
{
    public class BootTests
    {
        [Fact]
        public void NewPlayerReachesTheLobbyWithTheConfigsAndReturnsStraightToIt()
        {
            // A new temp directory for each test means no earlier player data is found; the second
            // host in this test reuses the same directory.
            Environment.SetEnvironmentVariable("APOCALYPSE_DATA_PATH", Path.Combine(Path.GetTempPath(), "apocalypse-boot-" + Guid.NewGuid()));
            using (var host = new GameHost())
            {
                host.Start();

                // A new player is asked for a nickname; an empty one is refused.
                Assert.True(host.RunUntil(() => host.List().Any(x => x.StartsWith("button confirmNickname")), 3000));
                host.Execute("type enterNickname", _ => { });
                host.Execute("click confirmNickname", _ => { });
                Assert.Contains("button confirmNickname", host.List());

                host.Execute("type enterNickname Tester", _ => { });
                host.Execute("click confirmNickname", _ => { });
                Assert.True(host.RunUntil(() => HostSession.Scene == "menu", 3000));
                var weapons = ProjectContext.Instance.Container.Resolve<WeaponConfigRegistry>();
                Assert.Equal("Weapon_Rifle_normal", weapons.GetById("Weapon_Rifle_normal").Id);
            }

            // Returning, the player is verified and goes straight to the lobby.
            using (var host = new GameHost())
            {
                host.Start();
                // Waiting for either outcome lets the next assert fail on the nickname screen
                // instead of timing out.
                Assert.True(host.RunUntil(() => HostSession.Scene == "menu" || host.List().Any(x => x.StartsWith("button confirmNickname")), 3000));
                Assert.Equal("menu", HostSession.Scene);
            }
        }

        [Fact]
        public void ARegisterAnsweredWithAWwwErrorShowsTheBlockingMessageAndStaysOnLoading()
        {
            Environment.SetEnvironmentVariable("APOCALYPSE_DATA_PATH", Path.Combine(Path.GetTempPath(), "apocalypse-boot-" + Guid.NewGuid()));
            // Binding to port 0 lets the system pick a free port, which is read and then released
            // just before the HTTP listener takes it.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            var address = "http://127.0.0.1:" + ((IPEndPoint) port.LocalEndpoint).Port;
            port.Stop();
            using (var server = new HttpListener())
            using (var host = new GameHost())
            {
                // A server that refuses every new player with an update message.
                server.Prefixes.Add(address + "/");
                server.Start();
                // This thread answers exactly one request and then ends.
                new Thread(() =>
                {
                    var context = server.GetContext();
                    context.Response.StatusCode = 403;
                    var body = Encoding.UTF8.GetBytes("{\"Msg\":\"Game update required\",\"Url\":\"http://127.0.0.1/update\"}");
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }).Start();
                host.Start("127.0.0.1:1", address);

                Assert.True(host.RunUntil(() => host.List().Contains("text   Text: Game update required"), 10000));
                // 120 more frames show the game stays on loading rather than moving on later.
                host.Execute("frames 120", _ => { });
                Assert.Equal("loading", HostSession.Scene);
                Assert.Contains("button Link", host.List());
                Assert.DoesNotContain(host.List(), x => x.StartsWith("button confirmNickname"));
            }
        }
    }
}
