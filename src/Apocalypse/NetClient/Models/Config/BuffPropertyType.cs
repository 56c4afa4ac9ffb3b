/*
 * Protobuf-serializable enum of buffable properties with explicit values, so reordering members
 * keeps numbers; None is zero and the default.
 */
using System;

namespace Apocalypse.NetClient.Models.Config
{
	[Serializable]
    [ProtoBuf.ProtoContract]
	public enum BuffPropertyType
	{
		None = 0,
		UnitSpeed = 1,
		VisibleRange = 2,
		AttackRadius = 3,
		WarmupTime = 4,
	    CritChance = 5,
	    WeaponDamage = 6,
	}
}
