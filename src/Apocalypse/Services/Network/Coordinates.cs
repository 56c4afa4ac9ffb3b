/*
 * Protobuf-tagged integer X, Y pair as a struct, so it copies by value and defaults to 0, 0.
 */
using System;

namespace Apocalypse.Services.Network
{
	[Serializable]
    [ProtoBuf.ProtoContract]
	public struct Coordinates
	{
        [ProtoBuf.ProtoMember(1)]
		public int X;

        [ProtoBuf.ProtoMember(2)]
		public int Y;
	}
}
