/*
 * Protobuf-serializable two-member enum; Male is zero and therefore the default.
 */
using System;

namespace Apocalypse.NetClient.Models.Config
{
	[Serializable]
    [ProtoBuf.ProtoContract]
	public enum Gender
	{
		Male,
		Female
	}
}
