/*
 * Feeds team actions into the general command processor, deciding through unit priorities which
 * orders start and which running orders lose units. Accepted orders are tracked, and when a
 * tracked order completes, each human or core unit it still held that no other order holds gets a
 * fresh autopilot order. The autopilot order is itself tracked, so the cycle repeats.
 */
namespace Apocalypse.Commands.UnitAction.Infrastructure
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Model.Entity;
	using Zenject;

	public class UnitCommandProcessor
	{
		private readonly IFactory<Unit, UnitAutopilotSequence> _autopilotFactory;
		private readonly CommandProcessor _commandProcessor;
		/// <summary>
		/// Orders whose completion should start autopilot; removal from this set makes each order
		/// trigger its completion handling at most once.
		/// </summary>
		private readonly HashSet<TeamActionGameCommand> _autopilotOnCompleteCommands = new HashSet<TeamActionGameCommand>();

		public UnitCommandProcessor(CommandProcessor commandProcessor, UnitAutopilotSequence.Factory autopilotFactory)
		{
			_commandProcessor = commandProcessor;
			_autopilotFactory = autopilotFactory;
			_commandProcessor.CommandComplete += c =>
			{
				var completed = c as TeamActionGameCommand;
				if (completed != null && _autopilotOnCompleteCommands.Remove(completed))
				{
					OnEndCommand(completed);
				}
			};
			// An aborted order gets no autopilot; it is only forgotten.
			_commandProcessor.CommandAborted += c =>
			{
				var aborted = c as TeamActionGameCommand;
				if (aborted != null)
				{
					_autopilotOnCompleteCommands.Remove(aborted);
				}
			};
		}

		public void AddTeamAction(TeamAction teamAction)
		{
			AddTeamGameCommand(new TeamActionGameCommand(teamAction));
		}

		/// <summary>
		/// Returns the first running team command that holds the unit and whose logic type equals
		/// the given type, or null if none does.
		/// </summary>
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
		/// The command is tracked for completion only when it was accepted, and the completion
		/// handler acts only for tracked command instances.
		/// </summary>
		private void AddTeamGameCommand(TeamActionGameCommand command, bool enableAutopilotOnComplete = true)
		{
			var isAdded = ResolveConflicts(command);
			if (isAdded)
			{
				_commandProcessor.AddCommand(command);
				if (enableAutopilotOnComplete)
				{
					_autopilotOnCompleteCommands.Add(command);
				}
			}
		}

		private bool ResolveConflicts(TeamActionGameCommand command)
		{
			// A copy, because the loop below may remove units from the new command's own
			// dictionary while iterating.
			var priorities = command.UnitPriorities.ToArray();
			// First pass: an order that needs all its units is rejected before anything is
			// cancelled if any unit is already held at an equal or higher stored priority.
			if (!command.IsAppliableWithPartOfUnits)
			{
				foreach (var unitPriority in priorities)
				{
					var unit = unitPriority.Key;
					// The new order's priority is its per-unit value plus StartupPriority, while
					// running orders are compared by their stored value only; a new single-unit
					// order with busy priority 10 and the default startup 100 competes at 110
					// against a running one stored at 10, and wins.
					var newPriority = unitPriority.Value + command.StartupPriority;
					if (_commandProcessor.GetCommands<TeamActionGameCommand>((c) =>
						    c.UnitPriorities.ContainsKey(unit) &&
						    c.UnitPriorities[unit] >= newPriority).Any())
					{
						return false;
					}
				}
			}
			// Second pass: for each unit, every running order holding it is either overridden,
			// left alone as parallel, or wins over the new order.
			foreach (var unitPriority in priorities)
			{
				var affectedUnit = unitPriority.Key;
				var allCurrentCommands = _commandProcessor.GetCommands<TeamActionGameCommand>((c) =>
					c.UnitPriorities.ContainsKey(affectedUnit)
				);

				var priority = unitPriority.Value + command.StartupPriority;
				foreach (var currentCommand in allCurrentCommands)
				{
					var existedPriority = currentCommand.UnitPriorities[affectedUnit];
					if (priority > existedPriority)
					{
						// If either side lists the other's logic type as parallel, the running
						// order keeps the unit and both run.
						if (currentCommand.CanRunInParallelWith.Contains(command.GetCommandType()) ||
						    command.CanRunInParallelWith.Contains(currentCommand.GetCommandType()))
						{
							continue;
						}

						// The running order is told first, then loses the unit from its
						// priorities; it is aborted only when its cancellation reports that the
						// whole command cannot go on.
						var result = currentCommand.CancelActionsFor(affectedUnit);
						currentCommand.UnitPriorities.Remove(affectedUnit);
						if (result == UnitActionCancellationResult.CommandAborted)
						{
							currentCommand.Abort();
						}

					}
					else
					{
						// A partial order simply gives up this unit and keeps the others.
						if (command.IsAppliableWithPartOfUnits)
						{
							command.UnitPriorities.Remove(affectedUnit);
						}
						else
						{
							// The check above rejects such an order before any running order
							// is cancelled.
							return false;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Only units still in the completed order's priorities get autopilot; units taken away by
		/// other orders were removed from it during conflict resolution.
		/// </summary>
		private void OnEndCommand(TeamActionGameCommand command)
		{
			foreach (var humanUnit in command.UnitPriorities.Keys.OfType<HumanUnit>())
			{
				if (IsNoOtherCommandForUnit(humanUnit, command))
				{
					var unitAutopilotSequence = _autopilotFactory.Create(humanUnit);
					var singleUnitInTeamAction = new SingleUnitInTeamAction(unitAutopilotSequence);
					// The autopilot order resolves conflicts like any other and is tracked for
					// completion too, so autopilot replaces itself when it ends.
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

		/// <summary>
		/// The ended order is excluded so its own entry for the unit does not count.
		/// </summary>
		private bool IsNoOtherCommandForUnit(Unit unit, TeamActionGameCommand command)
		{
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
