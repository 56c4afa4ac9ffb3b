using System;

namespace Apocalypse.NetClient.Models.Config
{
	/// <summary>
	/// Bit flags; a mask may hold Friend, Enemy, Core and AreaGeometry at once.
	/// </summary>
	[Serializable]
    [ProtoBuf.ProtoContract]
	[Flags]
	public enum EntityMask
	{
		Friend = 1,
		Enemy = 2,
		Core = 4,
		AreaGeometry = 8
	}
}
