/*
 * Builds the slash-separated topic strings that clients and services publish to. Server topics
 * start with sv and client topics with cl, and entity or player ids are appended as extra
 * segments. The server and client base paths are computed once, from the private constants. The
 * public helpers compose these paths; for example, ServerGameSessionInitChannel(id) gives
 * sv/games/{id}/init.
 */
using System;

namespace Apocalypse.NetClient {
    /// <summary>
    /// Common strings and methods for channel management between Apocalypse services and clients.
    /// </summary>
    public static class Channels {
        public const string SystemChannel = "$SYS";

        /// <summary>
        /// These are MQTT topic wildcards: # matches any number of trailing levels, and + matches
        /// exactly one level.
        /// </summary>
        private const string Wildcard = "#";
        private const string SingleMatch = "+";
        private const string ServerChannelPrefix = "sv";
        private const string ClientChannelPrefix = "cl";

        /// <summary>
        /// The static initializers can call GetServerChannel here because its prefix is a const, so
        /// ServerPlayerChannel is always sv/player.
        /// </summary>
        readonly public static string ServerPlayerChannel = GetServerChannel("player");
        readonly public static string ServerGamesChannel = GetServerChannel("games");
        readonly public static string ServerConfigChannel = GetServerChannel("config");
        readonly public static string ServerBattleChannel = GetServerChannel("battle");
        readonly public static string ServerSyncChannel = GetServerChannel("sync");
        readonly public static string ServerGameTickChannel = GetServerChannel("game-tick");
        readonly public static string ServerDumpChannel = GetServerChannel("dump");
        readonly public static string ServerMetricsChannel = GetServerChannel("metrics");

        /// <summary>
        /// This is cl/events; PlayerEventsChannel(id) extends the same path to cl/events/{id}.
        /// </summary>
        readonly public static string ClientEventsBasePath = GetClientChannelBase("events");

        /// <summary>
        /// For example, ToWildcard("sv/games") yields sv/games/#, which covers every session under
        /// that service.
        /// </summary>
        public static string ToWildcard(string channel) {
            return channel + "/" + Wildcard;
        }

        public static string AddSimpleMatch(string channel) {
            return channel + "/" + SingleMatch;
        }

        public static string PlayerEventsChannel(Guid playerId) {
            return GetPlayerChannel("events", playerId);
        }

        public static string ServerGameSessionChannel(Guid gameSessionId) {
            return GetServiceEntityChannel(ServerGamesChannel, gameSessionId);
        }

        public static string ServerGameBattleChannel(Guid gameSessionId) {
            return GetServiceEntityChannel(ServerBattleChannel, gameSessionId);
        }

        public static string ServerGameDumpChannel(Guid gameSessionId)
        {
            return GetServiceEntityChannel(ServerDumpChannel, gameSessionId);
        }

        public static string ServerGameSyncChannel(Guid gameSessionId) {
            return GetServiceEntityChannel(ServerSyncChannel, gameSessionId);
        }

        public static string ServerGameGameTickChannel(Guid gameSessionId)
        {
            return GetServiceEntityChannel(ServerGameTickChannel, gameSessionId);
        }

        public static string ServerGameSessionInitChannel(Guid gameSessionId) {
            return string.Format("{0}/{1}", ServerGameSessionChannel(gameSessionId), "init");
        }

        /// <summary>
        /// The Guid is concatenated in its default hyphenated form, giving cl/{playerId};
        /// GeneralApi sends its responses and exceptions to this channel.
        /// </summary>
        public static string GetPlayerChannel(Guid playerId) {
            return ClientChannelPrefix + '/' + playerId;
        }

        /// <summary>
        /// Puts the player id last, as in sv/config/{playerId}, which is the segment
        /// GeneralApi.GetPlayerId reads back.
        /// </summary>
        public static string GetCallingPlayerChannel(string service, Guid playerId) {
            return service + '/' + playerId;
        }

        private static string GetServerChannel(string service) {
            return  ServerChannelPrefix + '/' + service;
        }

        private static string GetClientChannelBase(string service) {
            return ClientChannelPrefix + '/' + service;
        }

        private static string GetPlayerChannel(string service, Guid playerId) {
            return GetClientChannelBase(service) + '/' + playerId;
        }

        /// <summary>
        /// Gives sv/games/{id}; appending /init keeps the id second-to-last, where
        /// GeneralApi.GetEntityId reads it.
        /// </summary>
        private static string GetServiceEntityChannel(string service, Guid entityId) {
            return service + '/' + entityId;
        }
    }
}
