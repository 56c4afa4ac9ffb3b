/*
 * Protobuf-serializable enum of sixteen skill kinds; implicit numbering makes each value its
 * position, so inserting a member shifts every later number.
 */
using System;

namespace Apocalypse.NetClient.Models.Config
{
	[Serializable]
    [ProtoBuf.ProtoContract]
    public enum SkillType
	{
		Grenade,
		Jetpack,
		Railgun,
		Misidentification,
		Heal,
		FreezeGrenade,
		Resurrect,
		FlashGrenade,
		LaunchScoutDrone,
		ExplodeDrone,
		ContactMine,
		Stealth,
		DeactivateStealth,
		VacuumGrenade,
        Harpoon,
        Shield
	}
}
