/*
 * Sends player-service messages from the client: a heartbeat, plus profile, push-token and score
 * updates. Each is addressed to sv/player/{playerId}, built from the client's own PlayerId. The
 * heartbeat uses a plain Send with AtMostOnce. The three updates use AtLeastOnce and SendAndTrack,
 * so a PlayerProfileResponse comes back through the callback, or a CommException through the
 * optional handler. PlayerApiAdapter stores one ICommClient and forwards every call to the
 * matching static method, so callers need not pass the client each time.
 */
using Apocalypse.Services.Network;
using Apocalypse.NetClient.Models.Game;
using Apocalypse.NetClient.Models.System;
using Apocalypse.NetClient.Network;
using Apocalypse.NetClient.Messages.Game;

namespace Apocalypse.NetClient.Api.Player {
    /// <summary>
    /// Methods used to communicate with the player service of Apocalypse
    /// for liveness, profile, push token and score updates.
    /// </summary>
    public class PlayerApi : GeneralApi
    {
        /// <summary>
        /// The private constructor means the API is used only through its static methods.
        /// </summary>
        private PlayerApi() { }

        /// <summary>
        /// Notify the backend that we are alive - this is the heartbeat
        /// message for which player service does liveness detection.
        /// </summary>
        /// <param name="commClient"></param>
        public static void NotifyAlive(ICommClient commClient)
        {
            var responseChannel = Channels.GetCallingPlayerChannel(Channels.ServerPlayerChannel, commClient.PlayerId);
            // AtMostOnce with plain Send means a lost heartbeat is neither retried nor answered,
            // and nothing is tracked for it.
            commClient.Send(
                new CommChannel(responseChannel, QosLevel.AtMostOnce),
                new HeartbeatMessage()
            );
        }

        /// <summary>
        /// Update player profile (only via ws/mqtt protocol)
        /// </summary>
        public static void UpdatePlayerProfile(ICommClient commClient, PlayerProfile profileChanges,
            System.Action<PlayerProfileResponse> callback,
            System.Action<CommException> errorHandler = null, uint timeout = 0)
        {
            var responseChannel = Channels.GetCallingPlayerChannel(Channels.ServerPlayerChannel, commClient.PlayerId);
            // The reply is cast with 'as', so a message of any other type reaches the callback as
            // null instead of throwing.
            commClient.SendAndTrack(
                new CommChannel(responseChannel, QosLevel.AtLeastOnce),
                new UpdatePlayerRequest { Profile = profileChanges },
                message => callback(message as PlayerProfileResponse),
                errorHandler,
                timeout
            );
        }

        /// <summary>
        /// Update player push token
        /// </summary>
        public static void UpdatePushToken(ICommClient commClient, string platform, string pushToken,
            System.Action<PlayerProfileResponse> callback,
            System.Action<CommException> errorHandler = null, uint timeout = 0)
        {
            var responseChannel = Channels.GetCallingPlayerChannel(Channels.ServerPlayerChannel, commClient.PlayerId);
            // Follows the same tracked pattern as the profile update; platform and token are sent
            // as given, with no checks.
            commClient.SendAndTrack(
                new CommChannel(responseChannel, QosLevel.AtLeastOnce),
                new UpdatePushTokenRequest {Platform = platform, Token = pushToken},
                message => callback(message as PlayerProfileResponse),
                errorHandler,
                timeout
            );
        }

        /// <summary>
        /// Update the player score (only via ws/mqtt protocol)
        /// </summary>
        public static void AddScore(ICommClient commClient, int scoreInc,
            System.Action<PlayerProfileResponse> callback,
            System.Action<CommException> errorHandler = null, uint timeout = 0)
        {
            var responseChannel = Channels.GetCallingPlayerChannel(Channels.ServerPlayerChannel, commClient.PlayerId);
            // scoreInc is an increment, not a total, and is passed through unchecked, so a
            // negative value is sent as is.
            commClient.SendAndTrack(
                new CommChannel(responseChannel, QosLevel.AtLeastOnce),
                new AddScoreRequest { ScoreInc = scoreInc },
                message => callback(message as PlayerProfileResponse),
                errorHandler,
                timeout
            );
        }
    }

    /// <summary>
    /// Adapter for the PlayerApi to be used if an ICommClient instance
    /// is kept around.
    /// </summary>
    public class PlayerApiAdapter {
        /// <summary>
        /// Every forwarded call shares this client. It is not null-checked, so a null client fails
        /// only when a method reads its PlayerId.
        /// </summary>
        readonly ICommClient _commClient;

        public PlayerApiAdapter(ICommClient commClient) {
            _commClient = commClient;
        }

        /// <summary>
        /// Each method passes its arguments, defaults included, straight to the PlayerApi method of
        /// the same name, using the stored client.
        /// </summary>
        public void NotifyAlive() {
            PlayerApi.NotifyAlive(_commClient);
        }

        public void UpdatePlayerProfile(PlayerProfile profileChanges, System.Action<PlayerProfileResponse> callback, System.Action<CommException> errorHandler = null, uint timeout = 0) {
            PlayerApi.UpdatePlayerProfile(_commClient, profileChanges, callback, errorHandler, timeout);
        }

        public void UpdatePushToken(string platform, string pushToken, System.Action<PlayerProfileResponse> callback, System.Action<CommException> errorHandler = null, uint timeout = 0) {
            PlayerApi.UpdatePushToken(_commClient, platform, pushToken, callback, errorHandler, timeout);
        }

        public void AddScore(int scoreInc, System.Action<PlayerProfileResponse> callback, System.Action<CommException> errorHandler = null, uint timeout = 0) {
            PlayerApi.AddScore(_commClient, scoreInc, callback, errorHandler, timeout);
        }
    }
}
