/*
 * Clears a unit's VisibleForEnemy state effects when it acts. Whenever a unit starts applying a
 * skill or starts a hunter sequence, every such effect on it is marked for deactivation in the
 * effect storage. Both subscriptions are made in the constructor and removed in Dispose.
 */
using System;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.Signals;

namespace Apocalypse.Services.Entity
{
	public class RulesToUpdateStateEffect : IDisposable
	{
		private readonly StateEffectStorage _effectStorage;

		private readonly UnitStartHunterSignal _startHunterSignal;

		private readonly UnitStartApplySkillSignal _startApplySkillSignal;

		public RulesToUpdateStateEffect(StateEffectStorage effectStorage, UnitStartHunterSignal startHunterSignal, UnitStartApplySkillSignal startApplySkillSignal)
		{
			_effectStorage = effectStorage;
			_startHunterSignal = startHunterSignal;
			_startApplySkillSignal = startApplySkillSignal;
			_startApplySkillSignal.Event += OnStartApplySkill;
			_startHunterSignal.Event += OnStartHunter;
		}

		public void Dispose()
		{
			_startApplySkillSignal.Event -= OnStartApplySkill;
			_startHunterSignal.Event -= OnStartHunter;
		}

		private void OnStartApplySkill(UnitStartApplySkillSignal.Data data)
		{
			MakeVisibleForEnemy(data.Unit);
		}

		private void OnStartHunter(UnitStartHunterSignal.Data data)
		{
			MakeVisibleForEnemy(data.Unit);
		}

		/// <summary>
		/// Both signals lead here, so starting a skill and starting a hunter sequence affect
		/// visibility effects in the same way.
		/// </summary>
		private void MakeVisibleForEnemy(Unit unit)
		{
			_effectStorage.MarkToDeactivateAll(unit, AffectedProperty.VisibleForEnemy);
		}
	}
}
