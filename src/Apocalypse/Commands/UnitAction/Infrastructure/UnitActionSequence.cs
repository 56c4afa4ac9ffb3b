/*
 * Base for a multi-step behaviour of one unit, stepped through InvokeStep until it stops returning
 * InProgress. Subclasses set a busy priority and a list of action types they can run beside.
 * Through the processor they can look up another running command of a given type that holds their
 * unit.
 */
namespace Apocalypse.Commands.UnitAction.Infrastructure
{
	using System;
	using System.Collections.Generic;
	using Model.Entity;

	public abstract class UnitActionSequence : IDisposable, IVisualizableAction
	{
		public readonly Unit Unit;
		public int UnitBusyPriority { get; protected set; }
		public List<Type> CanRunInParallelWith { get; protected set; }

		private readonly UnitCommandProcessor _processor;
		private readonly string _typeName;

		protected UnitActionSequence(Unit unit, UnitCommandProcessor processor)
		{
			Unit = unit;
			CanRunInParallelWith = new List<Type>();
			_processor = processor;
			_typeName = GetType().Name;
		}

		public abstract void Dispose();
		protected abstract ActionStatus Step();

		public override string ToString()
		{
			return string.Format("{0} Unit: {1}", GetType().Name, Unit);
		}

		/// <summary>
		/// Returns null when no running command of that logic type holds this unit.
		/// </summary>
		protected TeamActionGameCommand GetParallelCommand(Type type)
		{
			return _processor.GetAction(type, Unit);
		}

		public ActionStatus InvokeStep()
		{
			var result = Step();
			return result;
		}
	}
}
