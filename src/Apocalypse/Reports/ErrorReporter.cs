/*
 * Forwards Unity log errors, exceptions and asserts to an IErrorSender and appends the last
 * non-error log message seen as context. The constructor hooks Application.logMessageReceived and
 * Dispose unhooks it.
 */
using System;
using UnityEngine;

namespace Apocalypse.Reports
{
    public class ErrorReporter : IDisposable
    {
        private readonly IErrorSender _sender;

        public ErrorReporter(IErrorSender errorSender)
        {
            _sender = errorSender;
            Application.logMessageReceived += ApplicationOnLogMessageReceived;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= ApplicationOnLogMessageReceived;
        }

        private void ApplicationOnLogMessageReceived(string condition, string stacktrace, LogType type)
        {
            if (IsError(type))
            {
                // The description is the condition, the stack trace and the last saved log joined
                // by newlines. Before any non-error log has arrived it ends in an empty string,
                // because null concatenates as empty.
                string optionalStacktrace = GetErrorDescription(condition, stacktrace);
                _sender.SendError(optionalStacktrace);
            }
            else
            {
                SaveLog(condition, stacktrace, type);
            }
        }

        private static string GetErrorDescription(string condition, string stacktrace)
        {
            return condition + "\n" + stacktrace + "\n" + GetLog();
        }

        private static bool IsError(LogType type)
        {
            return type == LogType.Error || type == LogType.Exception || type == LogType.Assert;
        }

        /// <summary>
        /// Static, so it is shared by every instance and holds only the most recent non-error
        /// message; each SaveLog call overwrites it.
        /// </summary>
        private static string _tempLogFileContent;

        private void SaveLog(string condition, string stacktrace, LogType type)
        {
            // Stores the type and the condition only; the stack trace is dropped.
            _tempLogFileContent = "Log:\n" + type + "\n" + condition;
        }

        private static string GetLog()
        {
            return _tempLogFileContent;
        }
    }
}
