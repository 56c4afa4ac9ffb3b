/*
 * Protobuf response message returning a leaderboard's entries as PlayerInfo items.
 */
using System.Collections.Generic;
using Apocalypse.NetClient.Models.Game;
using ProtoBuf;

namespace Apocalypse.NetClient.Api.Leaderboard {
    [ProtoBuf.ProtoContract, System.Serializable]
    public class LeaderboardResponse : ALeaderboardMessage, Apocalypse.NetClient.Network.IResponseMessage {
        /// <summary>
        /// Matches the MessageId of the request this answers.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public uint RequestMessageId { get; set; }

        /// <summary>
        /// Repeats the requested kind, so the receiver can tell leaderboard responses apart without
        /// tracking each request.
        /// </summary>
        [ProtoBuf.ProtoMember(2)]
        public LeaderboardType Type { get; set; }

        /// <summary>
        /// Serialized as a repeated embedded message; each PlayerInfo must itself be a protobuf
        /// contract.
        /// </summary>
        [ProtoBuf.ProtoMember(3)]
        public List<PlayerInfo> Data { get; set; }
    }
}
