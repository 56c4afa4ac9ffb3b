/*
 * Dynamic-mask circle visualizer for a FreezeGrenadeSkill, labelled "FreezeGrenade", at the
 * skill's initial position with its cast radius.
 */
using Apocalypse.Model.Entity.Skill;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Effects 
{
  public class FreezeGrenadeAreaVisualizer : DynamicMaskActionVisualizer<FreezeGrenadeSkill>
  {
    [Inject]
    public FreezeGrenadeAreaVisualizer(FreezeGrenadeSkill skill)
      : base(skill, "FreezeGrenade", skill.GetInitialPosition(), skill.CastRadius)
    {
    }
  }
}
