/*
 * Protobuf request message asking for one leaderboard kind, with Size as the requested entry
 * count.
 */
using ProtoBuf;
using System;

namespace Apocalypse.NetClient.Api.Leaderboard {
    [ProtoBuf.ProtoContract, Serializable]
    public class GetLeaderboardRequest : ALeaderboardMessage, Apocalypse.NetClient.Network.IRequestMessage {
        [ProtoBuf.ProtoMember(1)]
        public uint MessageId { get; set; }

        /// <summary>
        /// Protobuf-net writes the enum as its underlying integer value, so reordering
        /// LeaderboardType members changes the wire meaning.
        /// </summary>
        [ProtoBuf.ProtoMember(2)]
        public LeaderboardType Type { get; set; }

        [ProtoBuf.ProtoMember(3)]
        public int Size { get; set; }
    }
}
