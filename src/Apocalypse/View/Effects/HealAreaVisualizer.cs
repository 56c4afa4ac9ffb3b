/*
 * Plain circle visualizer for a HealSkill, labelled "Heal", with the skill's cast radius.
 */
using Apocalypse.Model.Entity.Skill;
using Zenject;

namespace Apocalypse.View.Effects
{
  public class HealAreaVisualizer : CircleActionVisualizer<HealSkill>
  {
    [Inject]
    public HealAreaVisualizer(HealSkill skill)
      : base(skill, "Heal", skill.GetInitialPosition(), skill.CastRadius)
    {
    }
  }
}
