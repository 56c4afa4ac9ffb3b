/*
 * Keeps a human unit's stealth skill slot in line with its visibility when its VisibleForEnemy
 * property changes. The slot should hold DeactivateStealthSkill while hidden and StealthSkill
 * while visible. A transform signal is fired when it does not. The subscription lasts from
 * construction until Dispose.
 */
using System;
using System.Linq;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.Signals;

namespace Apocalypse.Services.Entity
{
	public class RulesToSwitchUnitSkill : IDisposable
	{
		private readonly Apocalypse.Signals.TransformateUnitSkillSignal.Trigger _transformSkillTrigger;

		private readonly UpdatedEntityPropertySignal _updatedPropertySignal;

		public RulesToSwitchUnitSkill(Apocalypse.Signals.TransformateUnitSkillSignal.Trigger transformSkillTrigger, UpdatedEntityPropertySignal updatedPropertySignal)
		{
			_transformSkillTrigger = transformSkillTrigger;
			_updatedPropertySignal = updatedPropertySignal;
			_updatedPropertySignal.Event += OnUpdatedProperty;
		}

		public void Dispose()
		{
			_updatedPropertySignal.Event -= OnUpdatedProperty;
		}

		private void OnUpdatedProperty(UpdatedEntityPropertySignal.Data data)
		{
			if (data.Property == AffectedProperty.VisibleForEnemy && data.Entity is HumanUnit)
			{
				UpdateStealthSkill(data);
			}
		}

		private void UpdateStealthSkill(UpdatedEntityPropertySignal.Data data)
		{
			HumanUnit humanUnit = (HumanUnit)data.Entity;
			// The new value must be a bool here; the cast throws otherwise.
			bool isVisible = (bool)data.NewValue;
			bool isHidden = !isVisible;
			// Units holding neither skill are left alone. SingleOrDefault throws if a unit holds
			// more than one of them.
			UnitSkill unitSkill = humanUnit.ActiveSkills.SingleOrDefault((UnitSkill x) => x is StealthSkill || x is DeactivateStealthSkill);
			if (unitSkill == null)
			{
				return;
			}
			// Example: a unit becoming hidden while still holding StealthSkill does not match, so
			// the transform is requested.
			bool isSkillMatchingState = (isHidden && unitSkill is DeactivateStealthSkill) || (isVisible && unitSkill is StealthSkill);
			if (!isSkillMatchingState)
			{
				_transformSkillTrigger.Fire(new Apocalypse.Signals.TransformateUnitSkillSignal.Data
				{
					Unit = humanUnit,
					Skill = unitSkill
				});
			}
		}
	}
}
