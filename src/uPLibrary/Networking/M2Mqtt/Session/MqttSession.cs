using System.Collections;

namespace uPLibrary.Networking.M2Mqtt.Session
{
    /// <summary>
    /// M2Mqtt base session for persistence
    /// </summary>
    public abstract class MqttSession
    {
        /// <summary>
        /// The parameterless form leaves ClientId null, but InflightMessages is still created, so
        /// the session is usable at once.
        /// </summary>
        public MqttSession()
            : this(null)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="clientId">Client identifier for the session</param>
        public MqttSession(string clientId)
        {
            this.ClientId = clientId;
            this.InflightMessages = new Hashtable();
        }

        /// <summary>
        /// Client identifier
        /// </summary>
        public string ClientId { get; set; }

        /// <summary>
        /// Inflight messages collection
        /// </summary>
        public Hashtable InflightMessages { get; set; }

        /// <summary>
        /// Clear session (clean)
        /// </summary>
        public virtual void Clear()
        {
            this.ClientId = null;
            // Empties the existing table instead of replacing it, so any other holder of the same
            // Hashtable sees it emptied too.
            this.InflightMessages.Clear();
        }
    }
}
