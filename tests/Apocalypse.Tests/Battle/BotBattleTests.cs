using System;
using System.Linq;
using Apocalypse.Model;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.Services;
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
                // A cast under fire is interrupted, so the bots' skill use is seen where the cast starts.
                var cast = false;
                foreach (var skill in bots.SelectMany(u => u.AllSkillsIncludeTransformable))
                {
                    skill.State.Subscribe(state => cast |= state == UnitSkill.SkillState.Casting);
                }

                Assert.True(host.RunUntil(() => cast && bots.Sum(u => Fixed4X4.ToFloat(u.HitPoints.Value)) < hitPoints, 20000));
                Assert.Contains(bots, u => WorldPosition.Distance(start[u], u.Position.Value) > 2f);
            }
        }
    }
}
