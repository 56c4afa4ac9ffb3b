using System;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Data
{
    /// <summary>
    /// Fixed-point number; on the wire only its raw value, field 1.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public struct Fixed2X6
    {
        [ProtoMember(1)]
        internal long _data;
    }
}
