/*
 * Plain circle visualizer for a MisidentificationSkill, labelled "Misidentification", at the
 * skill's initial position with its cast radius.
 */
using Apocalypse.Model.Entity.Skill;
using Zenject;

namespace Apocalypse.View.Effects
{
  public class MisidentificationAreaVisualizer : CircleActionVisualizer<MisidentificationSkill>
  {
    [Inject]
    public MisidentificationAreaVisualizer(MisidentificationSkill skill)
      : base(skill, "Misidentification", skill.GetInitialPosition(), skill.CastRadius)
    {
    }
  }
}
