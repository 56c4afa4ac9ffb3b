/*
 * Shows the resurrect skill's area as a circle labelled "Resurrect". It is centred on the skill's
 * initial position, with the skill's cast radius as its radius.
 */
using Apocalypse.Model.Entity.Skill;
using Zenject;

namespace Apocalypse.View.Effects
{
    public class ResurrectAreaVisualizer : CircleActionVisualizer<ResurrectSkill>
    {
        [Inject]
        public ResurrectAreaVisualizer(ResurrectSkill skill)
            : base(skill, "Resurrect", skill.GetInitialPosition(), skill.CastRadius)
        {
        }
    }
}
