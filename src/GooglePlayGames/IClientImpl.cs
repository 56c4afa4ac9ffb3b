namespace GooglePlayGames
{
    internal interface IClientImpl
    {
        /// <summary>
        /// Creates the platform configuration holding the android specific data.
        /// </summary>
        /// <returns>The platform configuration.</returns>
        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();

        /// <summary>
        /// Creates the platform specific token client.
        /// </summary>
        /// <returns>The token client.</returns>
        /// <param name="playerId">The player id the token client is being requested for.</param>
        /// <param name="reset">If <c>true</c> reset any state in the token client.</param>
        TokenClient CreateTokenClient(string playerId, bool reset);

        /// <summary>
        /// Returns void, so status and stats reach the caller only through callback; the API client
        /// is passed as a raw IntPtr.
        /// </summary>
        void GetPlayerStats(
            System.IntPtr apiClientPtr, System.Action<GooglePlayGames.BasicApi.CommonStatusCodes,
                GooglePlayGames.BasicApi.PlayerStats> callback);
    }
}
