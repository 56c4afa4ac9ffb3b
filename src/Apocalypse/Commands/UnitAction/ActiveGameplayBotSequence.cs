/*
 * Gives a unit a bot brain during active gameplay. At construction it checks the unit's alliance
 * once and builds either a friendly or an enemy bot sequence. Every step is then forwarded to that
 * inner sequence, and disposal is forwarded to it too. The nested Factory passes the same shared
 * parameter bundle to every sequence it creates.
 */
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Services.Entity;
using Zenject;

namespace Apocalypse.Commands.UnitAction {
	public class ActiveGameplayBotSequence : UnitActionSequence {
		public class Factory : IFactory<Unit, ActiveGameplayBotSequence> {
			private readonly ActiveGameplayBotSequenceParams _fixedParams;

			public Factory(ActiveGameplayBotSequenceParams fixedParams) {
				_fixedParams = fixedParams;
			}

			public ActiveGameplayBotSequence Create(Unit param) {
				return new ActiveGameplayBotSequence(param, _fixedParams);
			}
		}

		private readonly UnitActionSequence _sequence;

		[Inject]
		public ActiveGameplayBotSequence(Unit unit, ActiveGameplayBotSequenceParams fixedParams) : base(unit, fixedParams.Processor) {
			// The alliance is read only here, so a unit that changes alliance later keeps the
			// behaviour chosen at construction. Any alliance other than SimpleFriendlyHuman gets
			// the enemy sequence.
			if (fixedParams.AlianceManager.GetAliance(unit) == Aliance.SimpleFriendlyHuman) {
				_sequence = fixedParams.FriendlyBotSequenceFactory.Create(unit);
			}
			else {
				_sequence = fixedParams.EnemyBotSequenceFactory.Create(unit);
			}

			// A UnitSkillAction may run in parallel with this sequence, so bots can cast skills
			// while the inner sequence moves and attacks.
			CanRunInParallelWith.Add(typeof(UnitSkillAction));
		}

		protected override ActionStatus Step() {
			// The inner sequence's status is returned unchanged, so when it completes or aborts,
			// this wrapper does the same.
			return _sequence.InvokeStep();
		}

		public override void Dispose() {
			if (_sequence != null) { 
				_sequence.Dispose();
			}
		}

		/// <summary>
		/// Groups the four injected dependencies so that Factory holds one object and can create a
		/// sequence for any unit.
		/// </summary>
		public class ActiveGameplayBotSequenceParams {
			public readonly FriendlyBotSequence.Factory FriendlyBotSequenceFactory;
			public readonly EnemyBotSequence.Factory EnemyBotSequenceFactory;
			public readonly UnitAlianceManager AlianceManager;
			public readonly UnitCommandProcessor Processor;

			public ActiveGameplayBotSequenceParams(FriendlyBotSequence.Factory friendlyBotSequenceFactory,
					EnemyBotSequence.Factory enemyBotSequenceFactory,
					UnitAlianceManager alianceManager, UnitCommandProcessor processor) {
				FriendlyBotSequenceFactory = friendlyBotSequenceFactory;
				EnemyBotSequenceFactory = enemyBotSequenceFactory;
				AlianceManager = alianceManager;
				Processor = processor;
			}
		}
	}
}
