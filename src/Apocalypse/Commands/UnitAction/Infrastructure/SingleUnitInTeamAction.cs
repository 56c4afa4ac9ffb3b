/*
 * Wraps one unit's action sequence as a team action over just that unit, so it goes through the
 * same priority and conflict handling as orders for many units. The sequence's busy priority and
 * parallel list are copied onto the team action, and stepping, disposal and the reported command
 * type all forward to the sequence.
 */
namespace Apocalypse.Commands.UnitAction.Infrastructure
{
	using System;
	using Model.Entity;

	public sealed class SingleUnitInTeamAction : TeamAction
	{
		private readonly UnitActionSequence _actionSequence;

		public SingleUnitInTeamAction(UnitActionSequence unitActionSequence)
			: base(new[]
			{
				unitActionSequence.Unit
			})
		{
			_actionSequence = unitActionSequence;
			// Replaces the zero priority the base constructor gave the unit.
			UnitPriorities[unitActionSequence.Unit] = unitActionSequence.UnitBusyPriority;
			CanRunInParallelWith = unitActionSequence.CanRunInParallelWith;
		}

		public override ActionStatus PerformStep()
		{
			return _actionSequence.InvokeStep();
		}

		public override UnitActionCancellationResult CancelActionFor(Unit unit)
		{
			// With its only unit taken there is nothing left to run, so losing the unit aborts the
			// whole command.
			return UnitActionCancellationResult.CommandAborted;
		}
		public override void Dispose()
		{
			_actionSequence.Dispose();
		}


		public UnitActionSequence GetUnitSequence()
		{
			return _actionSequence;
		}

		public override Type GetLogicCommandType()
		{
			return _actionSequence.GetType();
		}

		public override string ToString()
		{
			return string.Format("{0}", _actionSequence);
		}
	}
}
