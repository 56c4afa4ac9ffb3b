using System.Threading;

namespace uPLibrary.Networking.M2Mqtt
{
    public class Fx
    {
        /// <summary>
        /// Start a thread using the specified delegate
        /// </summary>
        /// <param name="threadStart">Thread start delegate</param>
        public static void StartThread(ThreadStart threadStart)
        {
            // A new Thread is created on every call and no reference is kept, so the caller cannot
            // join, stop or check it later.
            new Thread(threadStart).Start();
        }

        /// <summary>
        /// Suspends the current thread for the specified number of milliseconds
        /// </summary>
        /// <param name="millisecondsTimeout">The number of milliseconds for which the thread is suspended</param>
        public static void SleepThread(int millisecondsTimeout)
        {
            Thread.Sleep(millisecondsTimeout);
        }
    }
}
