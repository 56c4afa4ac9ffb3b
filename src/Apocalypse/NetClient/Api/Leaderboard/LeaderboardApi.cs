/*
 * Requests a leaderboard by sending a GetLeaderboardRequest with the given type and size. The
 * request goes on the calling player's sub-channel of the player service. The reply, or a
 * CommException through the optional handler, is passed back through the callback.
 */
using Apocalypse.NetClient.Network;
using System;

namespace Apocalypse.NetClient.Api.Leaderboard {
    public class LeaderboardApi : GeneralApi {

        private LeaderboardApi() { }

        /// <summary>
        /// Request Leaderboard from Server
        /// </summary>
        /// <param name="commClient"></param>
        public static void GetLeaderboard(ICommClient commClient, LeaderboardType type, int size,
            Action<LeaderboardResponse> callback,
            Action<CommException> errorHandler = null, uint timeout = 0) {
            // No leaderboard channel exists in Channels, so the request uses sv/player/{playerId},
            // the same channel as the player requests.
            var responseChannel = Channels.GetCallingPlayerChannel(Channels.ServerPlayerChannel, commClient.PlayerId);
            commClient.SendAndTrack(
                new CommChannel(responseChannel, QosLevel.AtLeastOnce),
                new GetLeaderboardRequest { Type = type, Size = size },
                message => callback(message as LeaderboardResponse),
                errorHandler,
                timeout
            );
        }
    }
}
