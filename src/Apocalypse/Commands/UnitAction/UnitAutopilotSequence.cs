/*
 * Gives a unit an endless action sequence that runs an auto-attack controller once per step. Step
 * never finishes on its own and always reports InProgress, so the sequence runs until something
 * outside it ends it. The nested factory creates one sequence per unit and fills in the shared
 * dependencies.
 */
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model.Entity;
using Zenject;

namespace Apocalypse.Commands.UnitAction {
	public class UnitAutopilotSequence : UnitActionSequence {
		readonly PrototypeAutoAttackController _autoAttackController;

		[Inject]
		public UnitAutopilotSequence(Unit unit, PrototypeAutoAttackController.Factory selfGuardingFactory,
			UnitCommandProcessor processor) : base(unit, processor) {
			// Each sequence gets its own controller, created for this unit.
			_autoAttackController = selfGuardingFactory.Create(unit);
		}

		protected override ActionStatus Step() {
			_autoAttackController.InvokeStep();
			return ActionStatus.InProgress;
		}

		/// <summary>
		/// Nothing needs releasing here, since the sequence subscribes to nothing.
		/// </summary>
		public override void Dispose() {}

		public class Factory : IFactory<Unit, UnitAutopilotSequence> {
			readonly IResolver _resolver;
			PrototypeAutoAttackController.Factory _selfGuardingFactory;
			UnitCommandProcessor _unitCommandProcessor;

			public Factory(IResolver resolver) {
				_resolver = resolver;
			}

			/// <summary>
			/// The processor and the controller factory are resolved on the first Create and
			/// cached, so later units reuse the same instances.
			/// </summary>
			public UnitAutopilotSequence Create(Unit param) {
				_unitCommandProcessor = _unitCommandProcessor ?? _resolver.Resolve<UnitCommandProcessor>();
				_selfGuardingFactory = _selfGuardingFactory ?? _resolver.Resolve<PrototypeAutoAttackController.Factory>();
				return new UnitAutopilotSequence(param, _selfGuardingFactory, _unitCommandProcessor);
			}
		}

	}
}
