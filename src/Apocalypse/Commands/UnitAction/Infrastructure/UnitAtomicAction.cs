/*
 * Base for a single low-level action of one unit. InvokeStep returns Aborted without calling Step
 * once the unit is no longer functional, so a subclass's Step does not need that check.
 */
namespace Apocalypse.Commands.UnitAction.Infrastructure
{
	using System;
	using Model.Entity;

	public abstract class UnitAtomicAction : IDisposable
	{
		private readonly string _typeName;

		public readonly Unit Unit;

		protected UnitAtomicAction(Unit unit)
		{
			Unit = unit;
			_typeName = GetType().Name;
		}

		public ActionStatus InvokeStep()
		{
			var result = Unit.IsFunctional.Value ? Step() : ActionStatus.Aborted;
			return result;
		}

		protected abstract ActionStatus Step();
		public abstract void Dispose();
	}
}
