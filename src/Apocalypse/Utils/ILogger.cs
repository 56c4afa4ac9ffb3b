using System;

namespace Apocalypse.Utils
{
    /// <summary>
    /// The game's log, by severity; Logger writes it to the Unity console.
    /// </summary>
    public interface ILogger
    {
        void Debug(string msg);

        void Info(string msg);

        void Warning(string msg);

        void Error(string msg);

        void Exception(Exception ex);
    }
}
