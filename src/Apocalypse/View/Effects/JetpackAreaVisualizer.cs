/*
 * Dynamic-mask circle visualizer for a JetpackSkill, labelled "Jetpack", at the skill's initial
 * position with its cast radius.
 */
using Apocalypse.Model.Entity.Skill;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Effects
{
  public class JetpackAreaVisualizer : DynamicMaskActionVisualizer<JetpackSkill>
  {
    [Inject]
    public JetpackAreaVisualizer(JetpackSkill skill) : base(skill, "Jetpack", skill.GetInitialPosition(), skill.CastRadius)
    {
    }
  }
}
