/*
 * Protobuf-serializable enum of five powerup kinds, numbered by position from Heal.
 */
using System;

namespace Apocalypse.NetClient.Models.Config
{
	[Serializable]
    [ProtoBuf.ProtoContract]
	public enum PowerupType
	{
		Heal,
		Cooldown,
		BuffPowerup,
		Reload,
        Energy
	}
}
