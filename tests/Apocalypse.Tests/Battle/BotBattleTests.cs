using System.Collections.Generic;
using System.Linq;
using Apocalypse.Model;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.Services;
using Apocalypse.Signals;
using Apocalypse.Tests.Boot;
using Xunit;
using Zenject;

namespace Apocalypse.Tests.Battle
{
    /// <summary>
    /// A battle of the 2x2 mode against bots, started from the host's lobby: the bots of both
    /// sides (ActiveGameplayBotSequence) walk to their enemies across the level, shoot them and use
    /// their skills through the order path a player's orders take.
    /// </summary>
    public class BotBattleTests
    {
        [Fact]
        public void BotsMoveShootAndUseSkills()
        {
            using (var host = HostSession.ToLobby())
            {
                var container = HostSession.ToBattle(host, "pvp_2v2_bots/StartButton");
                Assert.True(ProjectContext.Instance.Container.Resolve<GameSessionData>().TempHasActiveGameplayBots);
                var players = container.Resolve<PlayerUnitManager>();
                var bots = container.Resolve<World>().HumanUnits.Where(u => !players.IsPlayerEntity(u)).ToArray();
                var start = bots.ToDictionary(u => u, u => u.Position.Value);
                var hitPoints = bots.Sum(u => Fixed4X4.ToFloat(u.HitPoints.Value));
                var skills = new List<string>();
                container.Resolve<UnitStartApplySkillSignal>().Event += data => skills.Add(data.Unit.InstanceId);

                Assert.True(host.RunUntil(() => skills.Intersect(bots.Select(u => u.InstanceId)).Any(), 20000));
                Assert.Contains(bots, u => WorldPosition.Distance(start[u], u.Position.Value) > 2f);
                Assert.True(bots.Sum(u => Fixed4X4.ToFloat(u.HitPoints.Value)) < hitPoints);
            }
        }
    }
}
