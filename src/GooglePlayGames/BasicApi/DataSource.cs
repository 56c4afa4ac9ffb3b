namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Where data is read from.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// ReadCacheOrNetwork may give cached data; ReadNetworkOnly always asks the network.
        /// </summary>
        ReadCacheOrNetwork = 0,
        ReadNetworkOnly = 1
    }
}
