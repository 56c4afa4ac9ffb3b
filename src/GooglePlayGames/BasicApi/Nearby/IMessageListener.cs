namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Listener for messages from remote endpoints.
    /// </summary>
    public interface IMessageListener
    {
        /// <summary>
        /// Called when a message is received.
        /// </summary>
        /// <param name="remoteEndpointId">Id of the sending endpoint.</param>
        /// <param name="data">Message data.</param>
        /// <param name="isReliableMessage">If <c>true</c> the message was sent reliably.</param>
        void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);

        /// <summary>
        /// Called when a remote endpoint disconnects.
        /// </summary>
        /// <param name="remoteEndpointId">Id of the disconnected endpoint.</param>
        void OnRemoteEndpointDisconnected(string remoteEndpointId);
    }
}
