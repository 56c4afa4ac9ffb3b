/*
 * Plain camera values as protobuf fields 1 to 9, without logic or checks.
 */
using System;
using Apocalypse.NetClient.Models.Data;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Settings
{
	[Serializable]
	[ProtoContract]
	public class CameraSettings : AKeyValueSettings
	{
		[ProtoMember(1)]
		public float AngleY;
		[ProtoMember(2)]
		public float AngleZ;
		[ProtoMember(3)]
		public bool DebugFreeMovement;
		[ProtoMember(4)]
		public float MaxAngleX;
		[ProtoMember(5)]
		public float MaxZoom;
		/// <summary>
		/// Nothing here checks that the Min values stay at or below their Max counterparts; readers
		/// get whatever the data holds.
		/// </summary>
		[ProtoMember(6)]
    	public float MinAngleX;
		[ProtoMember(7)]
        public float MinZoom;
		[ProtoMember(8)]
   		public Float3 ObserveScenePosition;
		[ProtoMember(9)]
		public float PerspectiveZoomSpeed;
	}
}
