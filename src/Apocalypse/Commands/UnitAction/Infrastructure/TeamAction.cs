/*
 * Base for an order over a set of units, with the fields that conflict resolution reads. Each unit
 * starts at priority 0, and StartupPriority is added to it when a new order competes for units. By
 * default the order is not applicable to only part of its units and runs in parallel with no other
 * type.
 */
namespace Apocalypse.Commands.UnitAction.Infrastructure
{
	using System;
	using System.Collections.Generic;

	public abstract class TeamAction : IDisposable, IVisualizableAction
	{
		public Dictionary<Model.Entity.Unit, int> UnitPriorities { get; private set; }
		public bool IsAppliableWithPartOfUnits { get; protected set; }
		public int StartupPriority { get; protected set; }
		public List<Type> CanRunInParallelWith { get; protected set; }

		protected TeamAction(IList<Model.Entity.Unit> units)
		{
			UnitPriorities = new Dictionary<Model.Entity.Unit, int>();

			for (var i = 0; i < units.Count; i++)
			{
				UnitPriorities.Add(units[i], 0);
			}

			IsAppliableWithPartOfUnits = false;
			StartupPriority = 100;
			CanRunInParallelWith = new List<Type>();
		}

		public abstract void Dispose();
		public abstract ActionStatus PerformStep();
		public abstract UnitActionCancellationResult CancelActionFor(Model.Entity.Unit unit);

		public override string ToString()
		{
			return GetType().Name;
		}

		/// <summary>
		/// Parallel checks and lookups compare this type, so a wrapper can report the type of the
		/// logic it wraps.
		/// </summary>
		public virtual Type GetLogicCommandType()
		{
			return GetType();
		}
	}
}
