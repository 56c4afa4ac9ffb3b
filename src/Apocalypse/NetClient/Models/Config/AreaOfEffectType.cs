/*
 * Protobuf-serializable enum of four area-of-effect kinds used by config models.
 */
using System;

namespace Apocalypse.NetClient.Models.Config
{
	[Serializable]
    [ProtoBuf.ProtoContract]
	public enum AreaOfEffectType
	{
		Ray,
		Cone,
		CircleInPoint,
		RayReducingDamage
	}
}
