/*
 * Shortens the remaining cooldown of every skill of a human unit, including each skill's transform
 * target, and returns the total time removed. Other units are left as they are, and Clear does
 * nothing because the reduction is not undone.
 */
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.NetClient.Models.Config;
using UniRx;
using UniRx.Triggers;
using UnityEngine.SceneManagement;
using Zenject;
using Unit = Apocalypse.Model.Entity.Unit;

namespace Apocalypse.Model
{
    public class CooldownPowerup : AbstractPowerup
    {
        private readonly GameTime _gameTime;

        public CooldownPowerup(PowerupConfig config, GameTime gameTime) : base(config)
        {
            _gameTime = gameTime;
        }

        public override float Apply(Unit unit)
        {
            var total = ApplyToHumanUnitSkills(unit as HumanUnit);
            return total;
        }

        private float ApplyToHumanUnitSkills(HumanUnit humanUnit)
        {
            if (humanUnit == null)
                return 0;
            var humanSkills = humanUnit.AllSkillsIncludeTransformable;
            float total = 0;
            for (int i = 0; i < humanSkills.Length; i++)
            {
                UnitSkill skill = humanSkills[i];
                total += ReduceCooldown(skill);
                // A transform target is reduced as well and adds to the total.
                if (skill.SkillToTransform != null)
                {
                    total += ReduceCooldown(skill.SkillToTransform);
                }
            }
            return total;
        }

        private float ReduceCooldown(UnitSkill unitSkill)
        {
            var currentTimerTick = _gameTime.TotalSeconds.Value;
            // Time left before the skill may be used again; a skill that is already ready
            // contributes 0.
            var skillTime = unitSkill.NextTimeToUse - currentTimerTick;
            if (skillTime > 0)
            {
                // The cut is the configured cooldown × 60 × Power, truncated, then capped at the
                // time left: cooldown 10 with Power 0.2 gives 120, so with 50 left only 50 is
                // removed.
                var reducedCooldown = (int) (unitSkill.ConfigCooldownSeconds * 60 * Power);
                reducedCooldown = reducedCooldown > skillTime ? skillTime : reducedCooldown;
                unitSkill.ReduceCurrentCooldown(reducedCooldown, _gameTime);
                return reducedCooldown;
            }
            return 0;
        }

        public override void Clear(Unit unit)
        {
        }
    }
}
