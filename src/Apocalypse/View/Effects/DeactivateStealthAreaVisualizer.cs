/*
 * Plain circle visualizer for a DeactivateStealthSkill, labelled "DeactivateStealth", at the
 * skill's initial position with its cast radius.
 */
using Apocalypse.Model.Entity.Skill;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Effects
{
  public class DeactivateStealthAreaVisualizer : CircleActionVisualizer<DeactivateStealthSkill>
  {
    [Inject]
    public DeactivateStealthAreaVisualizer(DeactivateStealthSkill skill)
      : base(skill, "DeactivateStealth", skill.GetInitialPosition(), skill.CastRadius)
    {
    }
  }
}
