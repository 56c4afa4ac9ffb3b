/*
 * Defines a disposable command that is advanced one fixed step at a time and reports whether it is
 * in progress, complete or aborted.
 */
using System;

namespace Apocalypse.Commands
{
    public enum GameCommandStatus
    {
        InProgress,
        Complete,
        Aborted
    }

    public interface IGameCommand : IDisposable
    {
        GameCommandStatus Status { get; }

        GameCommandStatus FixedStep();

        void Abort();
    }
}
