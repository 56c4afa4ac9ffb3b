/*
 * Exception that carries an MqttClientErrorCode. The constructor passes no message to the base
 * class, so callers read ErrorCode, which can also be reassigned.
 */
using System;


namespace uPLibrary.Networking.M2Mqtt.Exceptions
{
    public class MqttClientException : Exception
    {
        private MqttClientErrorCode errorCode;

        public MqttClientException(MqttClientErrorCode errorCode)
        {
            this.errorCode = errorCode;
        }

        public MqttClientErrorCode ErrorCode
        {
            get { return this.errorCode; }
            set { this.errorCode = value; }
        }
    }
}
