using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;

namespace Apocalypse.View.Effects
{
    /// <summary>
    /// Marks where an ordered skill will land until its cast time is over; own and enemy skills
    /// get their own markers.
    /// </summary>
    public class ScheduledSkillVisualizer
    {
        private readonly EffectFactory _effectFactory;

        public ScheduledSkillVisualizer(EffectFactory effectFactory)
        {
            _effectFactory = effectFactory;
        }

        public IScheduledEffect VisualizeSkillAction(Unit unit, UnitSkill skill, WorldPosition target, bool isOwnUnit)
        {
            return _effectFactory.CreateScheduledEffectFor(skill.ConfigId, isOwnUnit, new ScheduledEffectData
            {
                Unit = unit,
                Skill = skill,
                TapPosition = target.ToVector3(),
                IsToDestroyAfterCastTime = true
            });
        }
    }
}
