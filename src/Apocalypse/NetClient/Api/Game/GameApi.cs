using Apocalypse.Services.Network;
using Apocalypse.NetClient.Models.Game;
using Apocalypse.NetClient.Network;
using Apocalypse.NetClient.Messages.Game;
using System.Collections.Generic;
using System.Linq;

namespace Apocalypse.NetClient.Api.Game {
    /// <summary>
    /// Methods used to communicate with the Apocalypse service for
    /// non-gameplay fetching of game session and connection information.
    /// </summary>
    public class GameApi : GeneralApi {
        private GameApi() { }

        /// <summary>
        /// Request all active game modes from Apocalypse.
        /// </summary>
        public static void GetCurrentGameModes(ICommClient commClient,
            System.Action<GameModesResponse> callback,
            System.Action<CommException> errorHandler = null, uint timeout = 0) {
            // Game-mode and find-game requests both use the player's channel under the games
            // service, sv/games/{playerId}.
            var responseChannel = Channels.GetCallingPlayerChannel(Channels.ServerGamesChannel, commClient.PlayerId);
            commClient.SendAndTrack(
                new CommChannel(responseChannel, QosLevel.AtLeastOnce),
                new GameModesRequest(),
                message => callback(message as GameModesResponse),
                errorHandler,
                timeout
            );
        }

        /// <summary>
        /// Find an active, existing game session.
        /// </summary>
        /// <param name="commClient"></param>
        /// <param name="playerData"></param>
        /// <param name="callback"></param>
        /// <param name="errorHandler"></param>
        /// <param name="timeout"></param>
        public static void FindGameSession(ICommClient commClient, BattlePlayerData playerData, string gameMode,
            System.Action<GameSessionResponse> callback,
            System.Action<CommException> errorHandler = null, uint timeout = 0) {
            var channel = Channels.GetCallingPlayerChannel(Channels.ServerGamesChannel, commClient.PlayerId);
            commClient.SendAndTrack(new CommChannel(channel, QosLevel.AtLeastOnce),
                new FindGameRequest { PlayerData = playerData, GameMode = gameMode },
                message => callback(message as GameSessionResponse), errorHandler, timeout);
        }

        /// <summary>
        /// Notify relevant game sessions that a player has updated with new capabilities,
        /// achievements, names, etc. and the session may need to respond accordingly.
        /// </summary>
        public static void NotifyGameUpdate(ICommClient commClient, GameSession gameSession, List<PlayerInfo> players)
        {
            // Goes to the session's channel, sv/games/{sessionId}, not a player channel. Nothing
            // is tracked and no reply is expected.
            var channel = Channels.ServerGameSessionChannel(gameSession.Id);
            commClient.Send(new CommChannel(channel, QosLevel.AtLeastOnce),
                new GameSessionStatePacket { GameSession = gameSession, Players = players });
        }

        /// <summary>
        /// Notify the game session that a player has left and that we don't
        /// know the status of their connectivity.
        /// </summary>
        public static void NotifyPlayerLeft(ICommClient commClient, GameSession gameSession, System.Guid playerId)
        {
            // Uses the battle service, sv/battle/{sessionId}. The session id is also carried in
            // the packet as GameId.
            var channel = Channels.ServerGameBattleChannel(gameSession.Id);
            commClient.Send(new CommChannel(channel, QosLevel.AtLeastOnce),
                new PlayerLeftBattleSessionPacket { PlayerId = playerId, GameId = gameSession.Id });
        }

        /// <summary>
        /// Notify the game session that we're starting the battle.
        /// </summary>
        public static void NotifyGameStart(ICommClient commClient, SuccessfulMatchmakingPacket matchmaking)
        {
            // Uses the init subchannel, sv/games/{gameId}/init. The matchmaking packet is
            // forwarded unchanged.
            var channel = Channels.ServerGameSessionInitChannel(matchmaking.GameId);
            commClient.Send(new CommChannel(channel, QosLevel.AtLeastOnce), matchmaking);
        }

        /// <summary>
        /// Notify the game session that we're aborting the battle.
        /// </summary>
        public static void NotifyGameAborted(ICommClient commClient, GameSession gameSession)
        {
            // This is the same channel and packet type as NotifyGameUpdate. A null GameSession and
            // Players are all that mark this as an abort.
            var channel = Channels.ServerGameSessionChannel(gameSession.Id);
            commClient.Send(new CommChannel(channel, QosLevel.AtLeastOnce),
                new GameSessionStatePacket { GameSession = null, Players = null });
        }

        /// <summary>
        /// Notify all the clients that we've waited long enough and are starting without some clients.
        /// These clients have already given up waiting prior to this notification.
        /// </summary>
        public static void NotifyWaitTimeout(ICommClient commClient, System.Guid gameSessionId, IEnumerable<System.Guid> missingPlayers)
        {
            // Uses sv/sync/{sessionId}. ToArray takes a snapshot of missingPlayers at send time,
            // and a null sequence throws ArgumentNullException.
            var channel = Channels.ServerGameSyncChannel(gameSessionId);
            commClient.Send(new CommChannel(channel, QosLevel.AtLeastOnce),
                new BattleStartFailedPacket { MissingPlayers = missingPlayers.ToArray() });
        }
    }
}
