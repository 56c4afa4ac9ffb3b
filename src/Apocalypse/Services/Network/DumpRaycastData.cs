/*
 * A protobuf transport object recording one ray. It holds an index, the start point, vector and
 * maximum distance, the hit point and hit position, the entities and walls involved as string
 * arrays, and the ray type as an int.
 */
using System;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.NetClient.Network;
using ProtoBuf;

namespace Apocalypse.Services.Network
{
    /// <summary>
    /// One ray cast and what it hit, dumped for debugging.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class DumpRaycastData : ATransportObject
    {
        [ProtoMember(1)]
        public int Index;

        [ProtoMember(2)]
        public Float3 StartPoint;

        [ProtoMember(3)]
        public Float3 Vector;

        [ProtoMember(4)]
        public float MaxDistance;

        [ProtoMember(5)]
        public Float3 HitInfoPoint;

        [ProtoMember(6)]
        public Float3 HitInfoPosition;

        /// <summary>
        /// protobuf-net writes nothing for an empty array, so empty Entities or Walls read back as
        /// null.
        /// </summary>
        [ProtoMember(7)]
        public string[] Entities;

        [ProtoMember(8)]
        public string[] Walls;

        [ProtoMember(9)]
        public int RaycastTypeIndex;
    }
}
