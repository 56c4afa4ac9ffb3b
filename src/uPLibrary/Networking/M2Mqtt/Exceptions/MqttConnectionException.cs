using System;


namespace uPLibrary.Networking.M2Mqtt.Exceptions
{
    /// <summary>
    /// Exception which occurs during issue and processing of CONNECT request
    /// by MQTT client
    /// </summary>
    public class MqttConnectionException : Exception
    {
        /// <summary>
        /// Both the message and the underlying cause are kept for the caller.
        /// </summary>
        public MqttConnectionException(string message, Exception innerException)
            : base(message, innerException)
        {
            
        }
    }
}
