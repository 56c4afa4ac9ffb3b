namespace uPLibrary.Networking.M2Mqtt.Utility
{
    public static class Trace
    {
        public static TraceLevel TraceLevel;
        public static WriteTrace TraceListener;

        /// <summary>
        /// Calls to Debug are left out at compile time unless DEBUG is defined where they are made,
        /// and Debug ignores TraceLevel.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public static void Debug(string format, params object[] args)
        {
            if (Trace.TraceListener != null)
            {
                Trace.TraceListener(format, args);
            }
        }

        /// <summary>
        /// Each WriteLine overload forwards only when a listener is set and the message level
        /// shares a bit with TraceLevel. For example, a level bit of 2 against TraceLevel 3 gives 2
        /// and is written, while against TraceLevel 1 it gives 0 and is dropped.
        /// </summary>
        public static void WriteLine(TraceLevel level, string format)
        {
            if ((Trace.TraceListener != null) && ((level & TraceLevel) > 0))
            {
                // An empty argument array is passed so the listener always receives a non-null
                // args array.
                Trace.TraceListener(format, new object[0]);
            }
        }

        public static void WriteLine(TraceLevel level, string format, object arg1)
        {
            if ((Trace.TraceListener != null) && ((level & TraceLevel) > 0))
            {
                Trace.TraceListener(format, arg1);
            }
        }

        public static void WriteLine(TraceLevel level, string format, object arg1, object arg2)
        {
            if ((Trace.TraceListener != null) && ((level & TraceLevel) > 0))
            {
                Trace.TraceListener(format, arg1, arg2);
            }
        }

        public static void WriteLine(TraceLevel level, string format, object arg1, object arg2, object arg3)
        {
            if ((Trace.TraceListener != null) && ((level & TraceLevel) > 0))
            {
                Trace.TraceListener(format, arg1, arg2, arg3);
            }
        }
    }
}
