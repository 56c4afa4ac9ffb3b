namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Listener for endpoint discovery.
    /// </summary>
    public interface IDiscoveryListener
    {
        /// <summary>
        /// Called when an endpoint is found.
        /// </summary>
        /// <param name="discoveredEndpoint">Details of the found endpoint.</param>
        void OnEndpointFound(EndpointDetails discoveredEndpoint);

        /// <summary>
        /// Called when an endpoint is lost.
        /// </summary>
        /// <param name="lostEndpointId">Id of the lost endpoint.</param>
        void OnEndpointLost(string lostEndpointId);
    }
}
