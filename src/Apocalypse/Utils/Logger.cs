/*
 * Implements ILogger over the engine console, with errors and exceptions also sent to the crash
 * reporter. Debug messages appear only in debug builds, while Info, Warning and Error always reach
 * the console.
 */
using System;
using Fabric.Crashlytics;
using UnityEngine;

namespace Apocalypse.Utils
{
    public class Logger : ILogger
    {
        public Logger()
        {
        }

        public void Debug(string msg)
        {
            if (UnityEngine.Debug.isDebugBuild)
            {
                UnityEngine.Debug.Log(msg);
            }
        }

        public void Info(string msg)
        {
            UnityEngine.Debug.Log(msg);
        }

        public void Warning(string msg)
        {
            UnityEngine.Debug.LogWarning(msg);
        }

        public void Error(string msg)
        {
            UnityEngine.Debug.LogError(msg);
            Crashlytics.Log(msg);
        }

        public void Exception(Exception ex)
        {
            UnityEngine.Debug.LogException(ex);
            // Records the exception by type name, message and stack trace rather than as the
            // exception object.
            Crashlytics.RecordCustomException(ex.GetType().Name, ex.Message, ex.StackTrace);
        }
    }
}
