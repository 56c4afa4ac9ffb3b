/*
 * Dynamic-mask circle visualizer for a LaunchScoutDroneSkill, labelled "LaunchDrone", at the
 * skill's initial position with its cast radius.
 */
using Apocalypse.Model.Entity.Skill;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Effects
{
  public class LaunchDroneSkillVisualizer : DynamicMaskActionVisualizer<LaunchScoutDroneSkill>
  {
    [Inject]
    public LaunchDroneSkillVisualizer(LaunchScoutDroneSkill skill)
      : base(skill, "LaunchDrone", skill.GetInitialPosition(), skill.CastRadius)
    {
    }
  }
}
