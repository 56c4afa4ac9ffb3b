/*
 * Plain circle visualizer for a StealthSkill, labelled "Stealth", at the skill's initial position
 * with its cast radius.
 */
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.Services.Input;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Effects
{
  public class StealthAreaVisualizer : CircleActionVisualizer<StealthSkill>
  {
    [Inject]
    public StealthAreaVisualizer(StealthSkill skill)
      : base(skill, "Stealth", skill.GetInitialPosition(), skill.CastRadius)
    {
    }
  }
}
