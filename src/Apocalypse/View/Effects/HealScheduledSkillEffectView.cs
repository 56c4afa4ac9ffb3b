/*
 * Scheduled heal effect that, after the base setup, tracks the casting unit's position on each
 * update, so the effect stays on the unit until this component is destroyed.
 */
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.Utils;
using UniRx;

namespace Apocalypse.View.Effects
{
	public class HealScheduledSkillEffectView : ScheduledSkillEffectView
	{
		public override void InitScheduled(Apocalypse.Model.Entity.Unit unit, UnitSkill skill, UnityEngine.Vector3 tapPosition, bool isToDestroyAfterCastTime)
		{
			base.InitScheduled(unit, skill, tapPosition, isToDestroyAfterCastTime);
			
			unit.Position.ObserveOnUpdate().ProfiledSubscribe(
				x => { transform.position = x.ToVector3(); }, "HealScheduledSkillEffectView").AddTo(this);
		}
	}
}
