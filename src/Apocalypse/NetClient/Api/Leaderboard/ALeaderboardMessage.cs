/*
 * Base contract for leaderboard messages, with GetLeaderboardRequest at subtype tag 100 and
 * LeaderboardResponse at 0x65 (101).
 */
namespace Apocalypse.NetClient.Api.Leaderboard
{
    using System;
    using System.Runtime.CompilerServices;
    using Apocalypse.NetClient.Network;
    using ProtoBuf;

    [Serializable, ProtoContract, ProtoInclude(100, typeof(GetLeaderboardRequest)), ProtoInclude(0x65, typeof(LeaderboardResponse))]
    public class ALeaderboardMessage : ATransportObject
    {
    }
}
