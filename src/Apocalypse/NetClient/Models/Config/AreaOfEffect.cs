/*
 * Protobuf-serializable enum of five area-of-effect shapes used by config models.
 */
using System;

namespace Apocalypse.NetClient.Models.Config
{
	[Serializable]
    [ProtoBuf.ProtoContract]
	public enum AreaOfEffect
	{
		Point,		
		CircleAroundPoint,
		RayThrough, 
		Ray,
		RayAroundPoint
	}
}
