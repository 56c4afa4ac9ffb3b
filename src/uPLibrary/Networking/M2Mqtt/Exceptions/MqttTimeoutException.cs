using System;


namespace uPLibrary.Networking.M2Mqtt.Exceptions
{
    /// <summary>
    /// Exception which occurs when a timeout elapses
    /// </summary>
    public class MqttTimeoutException : Exception
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public MqttTimeoutException()
            : base()
        {
        }
    }
}
