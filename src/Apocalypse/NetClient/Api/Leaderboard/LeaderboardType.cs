/*
 * Enum of two leaderboard kinds, serialized as a protobuf contract.
 */
using System;

namespace Apocalypse.NetClient.Api.Leaderboard
{
	[Serializable]
	[ProtoBuf.ProtoContract]
    public enum LeaderboardType
	{
		Absolute,
		Relative
	}
}
