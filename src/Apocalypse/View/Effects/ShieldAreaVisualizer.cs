/*
 * Passes a Zenject-injected ShieldSkill to the circle visualizer base, with the label "Shield",
 * the skill's initial position and its cast radius.
 */
using Apocalypse.Model;
using UnityEngine;
using Zenject;
using Apocalypse.Model.Entity.Skill;
using UniRx;

namespace Apocalypse.View.Effects
{
  public class ShieldAreaVisualizer : CircleActionVisualizer<ShieldSkill>
  {
    [Inject]
    public ShieldAreaVisualizer(ShieldSkill skill)
      : base(skill, "Shield", skill.GetInitialPosition(), skill.CastRadius)
    {
    }
  }
}
