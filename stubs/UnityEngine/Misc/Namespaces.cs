// Stand-in for the Unity engine: the small namespaces Profiling, Assertions, Serialization and Diagnostics.
using System;

namespace UnityEngine.Profiling
{
    // Nothing is profiled; the switches keep their values.
    public static class Profiler
    {
        public static bool enabled { get; set; }

        public static string logFile { get; set; } = string.Empty;

        public static bool enableBinaryLog { get; set; }
    }
}

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException(string message, string userMessage) : base(userMessage == null ? message : message + "\n" + userMessage)
        {
        }
    }

    public static class Assert
    {
        /// <summary>
        /// This check always runs. Unity marks its Assert methods Conditional on UNITY_ASSERTIONS,
        /// so builds without that symbol drop the call.
        /// </summary>
        public static void IsTrue(bool condition, string message = null)
        {
            if (!condition)
            {
                throw new AssertionException("Value was False", message);
            }
        }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
            this.oldName = oldName;
        }

        public string oldName { get; }
    }
}

namespace UnityEngine.Diagnostics
{
    public enum ForcedCrashCategory
    {
        AccessViolation = 0,
        FatalError = 1,
        Abort = 2,
        PureVirtualFunction = 3
    }
}
