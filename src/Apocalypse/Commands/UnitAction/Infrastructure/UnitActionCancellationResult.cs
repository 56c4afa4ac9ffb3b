/*
 * Tells whether cancelling a unit action aborted its command or left it running.
 */
namespace Apocalypse.Commands.UnitAction.Infrastructure
{
    public enum UnitActionCancellationResult
    {
        CommandAborted,
        CommandContinuesRunning
    }
}
