/*
 * Dynamic-mask circle visualizer for a ContactMineSkill, labelled "ContactMine", at the skill's
 * initial position with its cast radius.
 */
using Apocalypse.Model.Entity.Skill;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Effects
{
  public class ContactMineSkillVisualizer : DynamicMaskActionVisualizer<ContactMineSkill>
  {
    [Inject]
    public ContactMineSkillVisualizer(ContactMineSkill skill)
      : base(skill, "ContactMine", skill.GetInitialPosition(), skill.CastRadius)
    {
    }
  }
}
