namespace uPLibrary.Networking.M2Mqtt.Session
{
    /// <summary>
    /// M2Mqtt client session for persistence
    /// </summary>
    public class MqttClientSession : MqttSession
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="clientId">Client identifier</param>
        public MqttClientSession(string clientId)
            : base(clientId)
        {
        }
    }
}
