/*
 * Enumerates the states a unit action can be in: in progress, aborted or complete.
 */
namespace Apocalypse.Commands.UnitAction.Infrastructure
{
    public enum ActionStatus
    {
        InProgress,
        Aborted,
        Complete
    }
}
