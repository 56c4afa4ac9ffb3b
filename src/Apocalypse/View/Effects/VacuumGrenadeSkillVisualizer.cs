using Apocalypse.Model.Entity.Skill;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Effects
{
  public class VacuumGrenadeSkillVisualizer : DynamicMaskActionVisualizer<VacuumGrenadeSkill>
  {
    [Inject]
    public VacuumGrenadeSkillVisualizer(VacuumGrenadeSkill skill)
      : base(skill, "VacuumGrenade", skill.GetInitialPosition(), skill.CastRadius)
    {
    }
  }
}
