using System;


namespace uPLibrary.Networking.M2Mqtt.Exceptions
{
    /// <summary>
    /// Exception that occur during publish/subscribe operation
    /// </summary>
    public class MqttCommunicationException : Exception
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public MqttCommunicationException()
            : base()
        {
        }

        /// <summary>
        /// The message is empty, so the cause is available only through InnerException.
        /// </summary>
        public MqttCommunicationException(Exception e)
            : base(string.Empty, e)
        {

        }
    }
}
