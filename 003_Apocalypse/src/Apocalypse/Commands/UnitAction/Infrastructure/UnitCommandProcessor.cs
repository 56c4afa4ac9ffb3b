namespace Apocalypse.Commands.UnitAction.Infrastructure
{
	using System;
	using System.Linq;
	using Model.Entity;
	using Zenject;

	public class UnitCommandProcessor
	{
		private readonly IFactory<Unit, UnitAutopilotSequence> _autopilotFactory;
		private readonly CommandProcessor _commandProcessor;

		public UnitCommandProcessor(CommandProcessor commandProcessor, UnitAutopilotSequence.Factory autopilotFactory)
		{
			_commandProcessor = commandProcessor;
			_autopilotFactory = autopilotFactory;
		}

		public void AddTeamAction(TeamAction teamAction)
		{
			AddTeamGameCommand(new TeamActionGameCommand(teamAction));
		}

		public TeamActionGameCommand GetAction(Type type, Unit unit)
		{
			var teamActionGameCommands = _commandProcessor.GetCommands<TeamActionGameCommand>();
			foreach (var c in teamActionGameCommands)
			{
				if (c.UnitPriorities.ContainsKey(unit) && c.GetCommandType() == type)
				{
					return c;
				}
			}
			return null;
		}

		/// <summary>
		/// The completion handler is subscribed only when the command was accepted, and it fires
		/// only for this command instance.
		/// </summary>
		private void AddTeamGameCommand(TeamActionGameCommand command, bool enableAutopilotOnComplete = true)
		{
			var isAdded = ResolveConflicts(command);
			if (isAdded)
			{
				_commandProcessor.AddCommand(command);
				if (enableAutopilotOnComplete)
				{
					_commandProcessor.CommandComplete += c =>
					{
						if (c == command)
						{
							OnEndCommand(command);
						}
					};
				}
			}
		}

		/// <summary>
		/// Returns false when the new order loses on any unit and cannot run with fewer units.
		/// Running orders it outranks lose the unit unless either side lists the other's type as
		/// parallel. Equal priority counts as losing.
		/// </summary>
		private bool ResolveConflicts(TeamActionGameCommand command)
		{
			var priorities = command.UnitPriorities.ToArray();
			foreach (var unitPriority in priorities)
			{
				var affectedUnit = unitPriority.Key;
				var allCurrentCommands = _commandProcessor.GetCommands<TeamActionGameCommand>((c) =>
					c.UnitPriorities.ContainsKey(affectedUnit)
				);

				// Example: a new order with unit priority 0 and startup 100 reaches 100, so it
				// takes a unit held at 99 but not one held at 100.
				var priority = unitPriority.Value + command.StartupPriority;
				foreach (var currentCommand in allCurrentCommands)
				{
					var existedPriority = currentCommand.UnitPriorities[affectedUnit];
					if (priority > existedPriority)
					{
						if (currentCommand.CanRunInParallelWith.Contains(command.GetCommandType()) ||
						    command.CanRunInParallelWith.Contains(currentCommand.GetCommandType()))
						{
							continue;
						}

						// Cancellation is asked before the unit is removed, so the current order
						// still sees the unit while it cancels.
						var result = currentCommand.CancelActionsFor(affectedUnit);
						currentCommand.UnitPriorities.Remove(affectedUnit);
						if (result == UnitActionCancellationResult.CommandAborted)
						{
							currentCommand.Abort();
						}

					}
					else
					{
						// Dropping the unit from the new order here can leave it with no units,
						// and it is still added.
						if (command.IsAppliableWithPartOfUnits)
						{
							command.UnitPriorities.Remove(affectedUnit);
						}
						else
						{
							// Orders already cancelled for earlier units in this loop stay
							// cancelled even though the new order is rejected.
							return false;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Every human or core unit that no other order claims gets an autopilot order, so it is
		/// never left idle.
		/// </summary>
		private void OnEndCommand(TeamActionGameCommand command)
		{
			foreach (var humanUnit in command.UnitPriorities.Keys.OfType<HumanUnit>())
			{
				if (IsNoOtherCommandForUnit(humanUnit, command))
				{
					var unitAutopilotSequence = _autopilotFactory.Create(humanUnit);
					var singleUnitInTeamAction = new SingleUnitInTeamAction(unitAutopilotSequence);
					// The autopilot order resolves conflicts like any other; it also subscribes
					// its own completion handler, so autopilot replaces itself when it ends.
					AddTeamGameCommand(new TeamActionGameCommand(singleUnitInTeamAction));
				}
			}

			foreach (var coreUnit in command.UnitPriorities.Keys.OfType<CoreUnit>())
			{
				if (IsNoOtherCommandForUnit(coreUnit, command))
				{
					var unitAutopilotSequence = _autopilotFactory.Create(coreUnit);
					var singleUnitInTeamAction = new SingleUnitInTeamAction(unitAutopilotSequence);
					AddTeamGameCommand(new TeamActionGameCommand(singleUnitInTeamAction));
				}
			}
		}

		private bool IsNoOtherCommandForUnit(Unit unit, TeamActionGameCommand command)
		{
			// Excludes the ending command, which may still be listed while its completion event
			// runs.
			var commands = _commandProcessor.GetCommands<TeamActionGameCommand>().Where(x => x != command);
			foreach (var c in commands)
			{
				if (c.UnitPriorities.ContainsKey(unit))
				{
					return false;
				}
			}
			return true;
		}
	}
}
