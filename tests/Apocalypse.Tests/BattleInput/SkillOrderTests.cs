/*
 * Drives practice battles on the host through its text commands (clicks, taps, drags and frame
 * runs) and checks skill mode from outside. Each test goes from the lobby into a practice battle
 * and clicks NextUnitButton so that exactly one player unit is active for orders. It then uses
 * SkillButton(Clone) and the TapOrderTests helpers to pick and aim the skill. Results are read
 * from signals in the battle container, from the unit's skill state and energy, and from whether
 * the skill button is listed.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Apocalypse.Commands.UnitAction;
using Apocalypse.Data;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services;
using Apocalypse.Signals;
using Apocalypse.Tests.Boot;
using UnityEngine;
using Xunit;

namespace Apocalypse.Tests.BattleInput
{
    /// <summary>
    /// Skill mode in a practice battle started from the host: the selected unit's skill picked on the
    /// skill panel, aimed and applied by a tap, refused while on cooldown, or cancelled by a drag to the
    /// cancel area (UISkillPanel, UIActivateSkillModeButton, UiSkillCancelDragArea, CommandSignalBridgeInSkillMode).
    /// </summary>
    public class SkillOrderTests
    {
        [Fact]
        public void ASkillPickedOnThePanelIsAppliedWhereTappedAndThenRefusedOnCooldown()
        {
            using (var host = HostSession.ToLobby())
            {
                var container = HostSession.ToPracticeBattle(host);
                var applied = new List<UnitSkill>();
                container.Resolve<PlayerUnitScheduledSkillSignal>().Event += data => applied.Add(data.Skill);
                host.Execute("click NextUnitButton", _ => { });
                // Exactly one player unit must be active after the click; Single fails otherwise.
                var unit = TapOrderTests.PlayerUnits(container).Single(v => v.IsActivatedToExecutePlayerOrder).Entity;

                host.Execute("click SkillButton(Clone)", _ => { });
                // The tap aims at the unit's own position; the scheduled signals must carry
                // exactly the unit's active skills, in order.
                TapOrderTests.Tap(host, container, unit.Position.Value.ToVector3());
                Assert.Equal(unit.ActiveSkills, applied);

                // The order runs at its execution tick, some ticks on; then the skill cools down.
                host.RunUntil(() => !host.List().Contains("button SkillButton(Clone)"), 1200);
                // A click on a button that is not listed prints "no such button", which shows the
                // button stays hidden while the skill cools down.
                var printed = new List<string>();
                host.Execute("click SkillButton(Clone)", printed.Add);
                Assert.Equal(new[] { "no such button" }, printed);
            }
        }

        [Fact]
        public void ASkillWithACastTimeIsInterruptedWhenItsUnitIsHitWhileCasting()
        {
            using (var host = HostSession.ToLobby())
            {
                var container = HostSession.ToPracticeBattle(host);
                var applied = new List<UnitSkill>();
                container.Resolve<UnitStartApplySkillSignal>().Event += data => applied.Add(data.Skill);
                host.Execute("click NextUnitButton", _ => { });
                var unit = TapOrderTests.PlayerUnits(container).Single(v => v.IsActivatedToExecutePlayerOrder).Entity;
                var skill = unit.ActiveSkills.Single();
                // The unit's only skill must have a cast time, or there is no cast to interrupt.
                Assert.True(skill.CastTimeSeconds > 0f);

                host.Execute("click SkillButton(Clone)", _ => { });
                TapOrderTests.Tap(host, container, unit.Position.Value.ToVector3());
                Assert.True(host.RunUntil(() => skill.State.Value == UnitSkill.SkillState.Casting, 1200));
                // A bot hits the caster during the cast.
                var players = container.Resolve<PlayerUnitManager>();
                var bot = container.Resolve<World>().HumanUnits.First(u => !players.IsPlayerEntity(u));
                // A fixed 10 to 10 damage hit, with dodge ignored and push logic off, so the hit
                // always lands.
                container.Resolve<HitController>().Hit(bot, unit, new IntRange(10, 10), new HitSettings { IgnorDodge = true, NoPushLogic = true });

                // The cast ends on the next tick without the skill applied.
                Assert.True(host.RunUntil(() => skill.State.Value != UnitSkill.SkillState.Casting, 1200));
                // Idle, with no start signal seen, shows the cast was dropped rather than
                // completed.
                Assert.Equal(UnitSkill.SkillState.Idle, skill.State.Value);
                Assert.Empty(applied);
            }
        }

        [Fact]
        public void ASkillIsRefusedWithoutTheEnergyItCostsUntilTheEnergyRecovers()
        {
            using (var host = HostSession.ToLobby())
            {
                var container = HostSession.ToPracticeBattle(host);
                host.Execute("click NextUnitButton", _ => { });
                var unit = (HumanUnit) TapOrderTests.PlayerUnits(container).Single(v => v.IsActivatedToExecutePlayerOrder).Entity;
                // The unit's skill costs the settings' default energy.
                unit.Energy.Value = container.Resolve<GameSettings>().EnergyDefaultCostOnApplySkill - 1f;

                // Two frames run before the click, so the panel can follow the new energy value.
                host.Execute("frames 2", _ => { });
                var printed = new List<string>();
                host.Execute("click SkillButton(Clone)", printed.Add);
                Assert.Equal(new[] { "no such button" }, printed);
                // The button must be listed again within the run as energy recovers.
                Assert.True(host.RunUntil(() => host.List().Contains("button SkillButton(Clone)"), 1200));
            }
        }

        [Fact]
        public void ASkillDraggedToTheCancelAreaIsNotApplied()
        {
            using (var host = HostSession.ToLobby())
            {
                var container = HostSession.ToPracticeBattle(host);
                var applied = new List<UnitSkill>();
                container.Resolve<PlayerUnitScheduledSkillSignal>().Event += data => applied.Add(data.Skill);
                host.Execute("click NextUnitButton", _ => { });
                var unit = TapOrderTests.PlayerUnits(container).Single(v => v.IsActivatedToExecutePlayerOrder).Entity;
                // The drag starts at this screen point of the unit.
                var screen = container.Resolve<Camera>().WorldToScreenPoint(unit.Position.Value.ToVector3());

                host.Execute("click SkillButton(Clone)", _ => { });
                // InvariantCulture writes the coordinates with a dot whatever the current culture
                // is.
                host.Execute(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} 50 50", screen.x, screen.y), _ => { });
                Assert.Empty(applied);
                // Skill mode is left: a tap on the unit applies nothing.
                TapOrderTests.Tap(host, container, unit.Position.Value.ToVector3());
                Assert.Empty(applied);
            }
        }
    }
}
