using System;

namespace Apocalypse.Bootstrap
{
    /// <summary>
    /// Where the game's server is: the MQTT broker and the HTTP auth endpoints. The addresses
    /// default to this machine; the host sets them to the server it runs or is given.
    /// </summary>
    [Serializable]
    public class CommSettings
    {
        /// <summary>
        /// The servers the choose-server panel offers; the choice also keys the stored profile.
        /// </summary>
        public enum Server
        {
            TalnovikBuildAndLocalhost,
            Apoc1,
            Apoc2
        }

        public Server TargetServer = Server.TalnovikBuildAndLocalhost;

        /// <summary>
        /// "host:port" of the MQTT broker.
        /// </summary>
        public string MqttServerAddress = "127.0.0.1:1883";

        /// <summary>
        /// Base of the auth endpoints, without a trailing slash.
        /// </summary>
        public string HttpServerAddress = "http://127.0.0.1:8080";
    }
}
