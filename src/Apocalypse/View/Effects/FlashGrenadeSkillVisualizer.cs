/*
 * Dynamic-mask circle visualizer for a FlashGrenadeSkill, labelled "FlashGrenade", at the skill's
 * initial position with its cast radius.
 */
using Apocalypse.Model.Entity.Skill;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Effects 
{
  public class FlashGrenadeSkillVisualizer : DynamicMaskActionVisualizer<FlashGrenadeSkill>
  {
    [Inject]
    public FlashGrenadeSkillVisualizer(FlashGrenadeSkill skill)
      : base(skill, "FlashGrenade", skill.GetInitialPosition(), skill.CastRadius)
    {
    }
  }
}
