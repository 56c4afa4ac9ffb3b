/*
 * Dynamic-mask circle visualizer for a RailgunSkill whose radius is capped by the owner's visible
 * range, and which draws no outline.
 */
using Apocalypse.Model.Entity.Skill;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Effects
{
  public class RailgunAreaVisualizer : DynamicMaskActionVisualizer<RailgunSkill>
  {
    [Inject]
    public RailgunAreaVisualizer(RailgunSkill skill) 
      : base(skill, "Railgun", skill.GetInitialPosition(), GetRadius(skill))
    {
      IsOutlineRequired = false;
    }

    private static float GetRadius(RailgunSkill skill)
    {
      // Takes the smaller value: a visible range of 8 and a cast radius of 12 give 8.
      return Mathf.Min(skill.GetOwner().VisibleRange.Value, skill.CastRadius);
    }
  }
}
