using System.Collections.Generic;
using System.Linq;
using Apocalypse.Model;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services;
using Apocalypse.Signals;
using Apocalypse.Tests.Boot;
using Xunit;
using Zenject;

namespace Apocalypse.Tests.Battle
{
    /// <summary>
    /// A pvp battle that falls back to bots (GameStarter), started from the host: the bots of both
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
                var tutorial = ProjectContext.Instance.Container.Resolve<TutorialSettings>();
                tutorial.IsPracticeButtonEnabled = false;
                tutorial.TimestampsToStartPvBotsAutomatically = new[] { 1f };
                var container = HostSession.ToBattle(host, "pvp_1v1/StartButton");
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
