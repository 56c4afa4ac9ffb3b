/*
 * Abstract protobuf-net base shared by nine settings types; it adds no members.
 */
using System;
using Apocalypse.NetClient.Network;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Settings
{

	/// <summary>
	/// Tags 100 to 108 identify which subclass is encoded, so each must stay fixed and unique to
	/// deserialize into the right type.
	/// </summary>
	[Serializable]
	[ProtoContract]
	[ProtoInclude(100, typeof(CameraSettings))]
	[ProtoInclude(101, typeof(EnemyRobotSpawnSettings))]
	[ProtoInclude(102, typeof(GameSettings))]
	[ProtoInclude(103, typeof(LevelGeneratorSettings))]
	[ProtoInclude(104, typeof(LevelGeometrySettings))]
	[ProtoInclude(105, typeof(NetworkSettings))]
	[ProtoInclude(106, typeof(PracticeModeSettings))]
	[ProtoInclude(107, typeof(TutorialSettings))]
	[ProtoInclude(108, typeof(ActiveBotSettings))]
	public abstract class AKeyValueSettings : ATransportObject
	{
	}
}
