/*
 * Adapts a team action to the general game command pipeline, passing the action's logic type to
 * the base command. The properties return the action's own objects rather than copies, so removing
 * a unit from UnitPriorities here changes the action's dictionary.
 */
namespace Apocalypse.Commands.UnitAction.Infrastructure
{
	using System;
	using System.Collections.Generic;
	using Model.Entity;

	public sealed class TeamActionGameCommand : GameCommand
	{
		private readonly TeamAction _action;

		public TeamActionGameCommand(TeamAction action)
			: base(action.GetLogicCommandType())
		{
			_action = action;
		}

		public bool IsAppliableWithPartOfUnits
		{
			get { return _action.IsAppliableWithPartOfUnits; }
		}

		public Dictionary<Unit, int> UnitPriorities
		{
			get { return _action.UnitPriorities; }
		}

		public int StartupPriority
		{
			get { return _action.StartupPriority; }
		}

		public List<Type> CanRunInParallelWith
		{
			get { return _action.CanRunInParallelWith; }
		}

		public override void Dispose()
		{
			_action.Dispose();
		}

		protected override GameCommandStatus PerformStep()
		{
			// Each step's action status is mapped onto the command status through the extension
			// method.
			return _action.PerformStep().ToGameCommandStatus();
		}

		public TeamAction GetTeamAction()
		{
			return _action;
		}

		public UnitActionCancellationResult CancelActionsFor(Unit unit)
		{
			return _action.CancelActionFor(unit);
		}

		public Type GetCommandType()
		{
			return _action.GetLogicCommandType();
		}
	}
}
