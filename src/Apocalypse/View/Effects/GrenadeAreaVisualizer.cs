/*
 * Shows the grenade skill's area as a dynamic-mask visualizer labelled "Grenade". It is centred on
 * the skill's initial position, with the skill's cast radius as its radius.
 */
using Apocalypse.Model.Entity.Skill;
using Zenject;

namespace Apocalypse.View.Effects
{
    public class GrenadeAreaVisualizer : DynamicMaskActionVisualizer<GrenadeSkill>
    {
        [Inject]
        public GrenadeAreaVisualizer(GrenadeSkill skill) : base(skill, "Grenade", skill.GetInitialPosition(), skill.CastRadius)
        {
        }
    }
}
