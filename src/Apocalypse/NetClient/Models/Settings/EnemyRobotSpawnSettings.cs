/*
 * Enemy robot spawn values stored as protobuf fields 1 to 6, with no logic of their own.
 */
using System;
using Apocalypse.NetClient.Models.Data;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Settings
{
	[Serializable]
	[ProtoContract]
	public class EnemyRobotSpawnSettings : AKeyValueSettings
	{
		[ProtoMember(1)]
		public int DebugWavesMultiplier;
		[ProtoMember(2)]
  		public Int2 DistanceFromPlayerArea;
		[ProtoMember(3)]
		public int MaxWavesCount;
		[ProtoMember(4)]
		public int StartSpawnCalculationHour;
		/// <summary>
		/// The pair comes straight from data; this class applies no check to it.
		/// </summary>
		[ProtoMember(5)]
		public Int2 WaveMinMaxDelay;
		[ProtoMember(6)]
		public float WaveMinStrengthPart;
	}
}
