namespace GooglePlayGames
{
    using System;
    using GooglePlayGames.BasicApi;

    /// <summary>
    /// Platform specific client for account tokens.
    /// </summary>
    internal interface TokenClient
    {
        /// <summary>
        /// Gets the email of the current account.
        /// </summary>
        /// <returns>The email.</returns>
        string GetEmail();

        /// <summary>
        /// Gets the email of the current account asynchronously.
        /// </summary>
        /// <param name="callback">Callback receiving the status and the email.</param>
        void GetEmail(Action<CommonStatusCodes, string> callback);

        /// <summary>
        /// Gets the access token.
        /// </summary>
        /// <returns>The access token.</returns>
        string GetAccessToken();

        /// <summary>
        /// Gets the id token for the given server client id.
        /// </summary>
        /// <param name="serverClientId">Server client id.</param>
        /// <param name="idTokenCallback">Callback receiving the id token.</param>
        void GetIdToken(string serverClientId, Action<string> idTokenCallback);

        /// <summary>
        /// Sets the rationale shown when requesting permissions.
        /// </summary>
        /// <param name="rationale">Rationale text.</param>
        void SetRationale(string rationale);
    }
}
