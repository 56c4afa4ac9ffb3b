/*
 * A team action that completes on its first step and reports CommandAborted whenever cancelled for
 * any unit.
 */
using System.Collections.Generic;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model.Entity;

namespace Apocalypse.Services.Network {
	public class CancelledTeamAction : TeamAction {
		public CancelledTeamAction(IList<Unit> units) : base(units) {}

		public override void Dispose() {}

		public override ActionStatus PerformStep() {
			return ActionStatus.Complete;
		}

		public override UnitActionCancellationResult CancelActionFor(Unit unit) {
			return UnitActionCancellationResult.CommandAborted;
		}
	}
}
