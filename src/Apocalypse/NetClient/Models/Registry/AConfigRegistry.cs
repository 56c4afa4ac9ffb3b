using System;
using Apocalypse.NetClient.Network;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Registry
{
	/// <summary>
	/// Base of the config registries; each include tag names one registry type on the wire.
	/// </summary>
	[Serializable]
	[ProtoContract]
	[ProtoInclude(100, typeof(ArmorConfigRegistry))]
	[ProtoInclude(101, typeof(EnemyWaveConfigRegistry))]
	[ProtoInclude(102, typeof(EntityUpgradeConfigRegistry))]
	[ProtoInclude(103, typeof(EventConfigRegistry))]
	[ProtoInclude(104, typeof(FocusPointConfigRegistry))]
	[ProtoInclude(105, typeof(HumanUnitConfigRegistry))]
	[ProtoInclude(106, typeof(InventoryConfigRegistry))]
	[ProtoInclude(107, typeof(ModificationConfigRegistry))]
	[ProtoInclude(108, typeof(PowerupConfigRegistry))]
	[ProtoInclude(109, typeof(RobotUnitConfigRegistry))]
	[ProtoInclude(110, typeof(SkillConfigRegistry))]
	[ProtoInclude(111, typeof(SkillEffectConfigRegistry))]
	[ProtoInclude(112, typeof(StructureConfigRegistry))]
	[ProtoInclude(113, typeof(WeaponConfigRegistry))]
	public abstract class AConfigRegistry : ATransportObject
	{
	}
}
