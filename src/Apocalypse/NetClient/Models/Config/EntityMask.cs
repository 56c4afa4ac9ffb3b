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
		AreaGeometry = 8,
		// The names the game code uses for the same bits.
		None = 0, FriendlyUnits = Friend, EnemyUnits = Enemy, CoreUnits = Core, Target = Friend | Enemy | Core, Ground = AreaGeometry, Structure = AreaGeometry
	}
}
