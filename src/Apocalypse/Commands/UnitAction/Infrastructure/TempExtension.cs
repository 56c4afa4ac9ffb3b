/*
 * Maps each action status one-to-one onto the game command status of the same name, so team
 * actions can report to the command pipeline.
 */
using System;

namespace Apocalypse.Commands.UnitAction.Infrastructure
{
	public static class TempExtension
	{
		public static GameCommandStatus ToGameCommandStatus(this ActionStatus status)
		{
			switch (status)
			{
				case ActionStatus.InProgress:
					return GameCommandStatus.InProgress;

				case ActionStatus.Aborted:
					return GameCommandStatus.Aborted;

				case ActionStatus.Complete:
					return GameCommandStatus.Complete;

				default:
					// Any value outside the three mapped ones throws instead of being guessed.
					throw new ArgumentOutOfRangeException("status", status, null);
			}
		}
	}
}
