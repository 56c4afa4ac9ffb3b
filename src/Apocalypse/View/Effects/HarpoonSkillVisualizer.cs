/*
 * Dynamic-mask circle visualizer for a HarpoonSkill, labelled "Harpoon", at the skill's initial
 * position with its cast radius.
 */
using Apocalypse.Model.Entity.Skill;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Effects
{
  public class HarpoonSkillVisualizer : DynamicMaskActionVisualizer<HarpoonSkill>
  {
    [Inject]
    public HarpoonSkillVisualizer(HarpoonSkill skill)
      : base(skill, "Harpoon", skill.GetInitialPosition(), skill.CastRadius)
    {
    }
  }
}
