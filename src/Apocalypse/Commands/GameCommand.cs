/*
 * Base for stepped commands. FixedStep calls the subclass's PerformStep only while Status is
 * InProgress and stores the result. Once a step returns another status, or Abort is called, later
 * FixedStep calls just return that status.
 */
using System;

namespace Apocalypse.Commands
{
    public abstract class GameCommand : IGameCommand, IDisposable
    {
        private readonly string _typeName;

        protected GameCommand()
        {
            _typeName = GetType().Name;
        }
        protected GameCommand(Type type)
        {
            _typeName = type.Name;
        }

        public abstract void Dispose();

        public GameCommandStatus Status { get; private set; }

        public GameCommandStatus FixedStep()
        {
            if (Status == GameCommandStatus.InProgress)
            {
                Status = PerformStep();
            }
            return Status;
        }

        public void Abort()
        {
            Status = GameCommandStatus.Aborted;
        }

        protected abstract GameCommandStatus PerformStep();
    }
}
