/*
 * Protobuf-serializable enum of seventeen effect kinds with implicit values, so each member's
 * number is its position, from Damage as zero to Harpoon as sixteen.
 */
using System;

namespace Apocalypse.NetClient.Models.Config
{
	[Serializable]
    [ProtoBuf.ProtoContract]
    public enum EffectType
	{
		Damage,
        NoReducableDamage,
        ObstacleAreaDamage,
		PushEffect,
		MisidentificationEffect,
		HealEffect,
		ResurrectEffect,
		ChangeSpeed,
		TeleportEffect,
		VisibleRadius,
		LaunchDrone,
		ExplodeDrone,
		AttackRadius,
		Invisible,
		BuffProperty,
		Vacuum,
        Harpoon
	}
}
