using System.Linq;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Services;
using Apocalypse.Services.Network.Service;
using Apocalypse.Settings;
using Apocalypse.Signals;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Tests.Battle;
using Apocalypse.Tests.Boot;
using Xunit;
using Zenject;

namespace Apocalypse.Tests.BattleInput
{
    /// <summary>
    /// A practice battle started from the host played to its end by the game's own rules: the player's
    /// squad is sent through the bots to the farthest bot's spawn and fights on its way, until all units
    /// of one side are dead (UIGameOver, or UIEndBattleSession when the squad won); the end screen's
    /// button, as the editor wired it, leads back to the lobby.
    /// </summary>
    public class EndOfBattleTests
    {
        [Fact]
        public void APracticeBattleFoughtToItsEndLeadsBackToTheLobby()
        {
            using (var host = HostSession.ToLobby())
            {
                var container = HostSession.ToPracticeBattle(host);
                var squad = container.Resolve<PlayerUnitManager>().GetPlayerUnits().OfType<HumanUnit>().ToArray();
                var farthest = container.Resolve<World>().HumanUnits.Except(squad).OrderBy(x => WorldPosition.Distance(x.Position.Value, squad[0].Position.Value)).Last();
                foreach (var unit in squad)
                {
                    container.Resolve<PlayerCommandProcessor>().AddPlayerCommand(PracticeBattleTests.MoveOrder(container, unit, farthest.Position.Value));
                }

                Assert.True(host.RunUntil(() => host.List().Contains("button NewGameButton"), 12000));
                Assert.True(squad.All(x => x.LifeCount.Value == 0) || container.Resolve<World>().HumanUnits.Except(squad).All(x => x.LifeCount.Value == 0));
                host.Execute("click NewGameButton", _ => { });
                Assert.True(host.RunUntil(() => host.List().Contains("button practice/StartButton"), 1200));
            }
        }

        [Fact]
        public void APracticeBattleThatRunsOutOfTimeShowsTheScoreAndLeadsBackToTheLobby()
        {
            using (var host = HostSession.ToLobby(battleSeconds: 5))
            {
                var container = HostSession.ToPracticeBattle(host);
                string reason = null;
                container.Resolve<BattleEndSignal>().Event += data => reason = data.Reason.ToString();

                Assert.True(host.RunUntil(() => host.List().Contains("button NewGameButton"), 8000));
                Assert.Equal("TimeExpired", reason);
                var screen = host.List();
                Assert.Contains(screen, x => x.StartsWith("text   caption: "));
                Assert.Contains(screen, x => x.StartsWith("text   scoreKills: "));
                Assert.Contains("text   allyPlayerRecord(Clone)/PlayerText: Tester", screen);
                host.Execute("click NewGameButton", _ => { });
                Assert.True(host.RunUntil(() => host.List().Contains("button practice/StartButton"), 1200));
            }
        }

        [Fact]
        public void APlayerWithAGooglePlayTokenSeesTheEndScreenThoughTheLeaderboardFailsToLoad()
        {
            using (var host = HostSession.ToLobby(battleSeconds: 5))
            {
                // The stored profile carries a token; the engine's signed-out leaderboard answers its load with a failure.
                var identifier = ProjectContext.Instance.Container.Resolve<IPlayerIdentifier>();
                identifier.Profile.GooglePlayToken = "google-play-token";
                identifier.Update(identifier.Profile);
                var ticks = HostSession.ToPracticeBattle(host).Resolve<TickService>();

                // The battle's time runs out on its last tick; the end screen follows three seconds later.
                Assert.True(host.RunUntil(() => ticks.GetTicksToPlayUntilEndSession() is 0 or 1, 8000));
                Assert.True(host.RunUntil(() => host.List().Contains("button NewGameButton"), 600));
            }
        }

        [Fact]
        public void TheOptionsWindowKeepsItsSwitchesAndItsExitLeadsBackToTheLobby()
        {
            using (var host = HostSession.ToLobby())
            {
                HostSession.ToPracticeBattle(host);
                var settings = ProjectContext.Instance.Container.Resolve<IPlayerSettings>();
                var left = settings.GetOrDefault(PlayerSettingKey.IsPlaceUIUnitAvatarsOnLeft, false);
                var sound = ProjectContext.Instance.Container.Resolve<SoundManager>();
                var music = sound.IsMusicOn.Value;
                // Closed, the window shows none of its switches.
                Assert.Empty(host.List().Intersect(new[] { "button playMusicToggle", "button uiLeftSideUnitAvatarsToggle", "button applySkillInSingleClick", "button autoCameraToggle", "button exitToMenuButton" }));

                foreach (var command in new[] { "click optionsButton", "click uiLeftSideUnitAvatarsToggle", "click playMusicToggle", "click exitToMenuButton" })
                {
                    host.Execute(command, _ => { });
                }

                Assert.Equal(!left, settings.GetOrDefault(PlayerSettingKey.IsPlaceUIUnitAvatarsOnLeft, false));
                Assert.Equal(!music, sound.IsMusicOn.Value);
                Assert.True(host.RunUntil(() => host.List().Contains("button practice/StartButton"), 1200));
            }
        }
    }
}
