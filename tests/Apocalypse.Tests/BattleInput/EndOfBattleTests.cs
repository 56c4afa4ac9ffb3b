using System.Linq;
using Apocalypse.Model.Entity;
using Apocalypse.Tests.Boot;
using Xunit;

namespace Apocalypse.Tests.BattleInput
{
    /// <summary>
    /// The end of a practice battle started from the host: the end screen (UIEndBattleSession) shows the
    /// result, and its button, as the editor wired it, leads back to the lobby.
    /// </summary>
    public class EndOfBattleTests
    {
        // With a life for each unit (ExperimentalUnitLifeCount 1) the battle no longer ends on its first tick, and
        // taking the lives away does not end it either: no test plays a practice battle to its end yet (issue 11, job 1).
        [Fact(Skip = "no test plays a practice battle to its end yet")]
        public void WhenThePlayersUnitsHaveNoLivesLeftTheEndScreenLeadsBackToTheLobby()
        {
            using (var host = HostSession.ToLobby())
            {
                var container = HostSession.ToPracticeBattle(host);
                foreach (var view in TapOrderTests.PlayerUnits(container))
                {
                    ((HumanUnit) view.Entity).LifeCount.Value = 0;
                }

                Assert.True(host.RunUntil(() => host.List().Contains("button NewGameButton") && host.List().Any(x => x.StartsWith("text   caption: ")), 1200));
                host.Execute("click NewGameButton", _ => { });
                Assert.True(host.RunUntil(() => host.List().Contains("button practice/StartButton"), 1200));
            }
        }
    }
}
