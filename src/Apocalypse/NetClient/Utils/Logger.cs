/*
 * Declares format-string logging at debug, info, warning and error level plus logging of
 * exceptions, and a factory that returns a logger for a given type.
 */
namespace Apocalypse.NetClient.Utils
{
    using System;

    public interface ILogger
    {
        void Debug(String format, params Object[] args);

        void Info(String format, params Object[] args);

        void Warning(String format, params Object[] args);

        void Error(String format, params Object[] args);

        void Exception(Exception ex);
    }

    public interface ILoggerFactory
    {
        ILogger GetLoggerFor(Type type);
    }
}
