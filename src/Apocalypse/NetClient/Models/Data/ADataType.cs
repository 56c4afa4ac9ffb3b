/*
 * Base of the small protobuf data types. Each ProtoInclude tag tells the serializer which subtype
 * a message holds, so these tags must stay fixed.
 */
using System;
using Apocalypse.NetClient.Network;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Data
{
    [Serializable]
    [ProtoContract]
    [ProtoInclude(100, typeof(Int2))]
    [ProtoInclude(101, typeof(Float2))]
    [ProtoInclude(102, typeof(PairFixed4X4))]
    [ProtoInclude(103, typeof(Int3))]
    [ProtoInclude(104, typeof(Float3))]
    public abstract class ADataType : ATransportObject
    {
    }
}
