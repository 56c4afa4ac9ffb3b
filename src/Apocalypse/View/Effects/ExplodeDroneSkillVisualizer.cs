/*
 * Plain circle visualizer for an ExplodeDroneSkill, labelled "ExplodeDrone", at the skill's
 * initial position with its cast radius.
 */
using Apocalypse.Model.Entity.Skill;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Effects
{
  public class ExplodeDroneSkillVisualizer : CircleActionVisualizer<ExplodeDroneSkill>
  {
    [Inject]
    public ExplodeDroneSkillVisualizer(ExplodeDroneSkill skill)
      : base(skill, "ExplodeDrone", skill.GetInitialPosition(), skill.CastRadius)
    {
    }
  }
}
