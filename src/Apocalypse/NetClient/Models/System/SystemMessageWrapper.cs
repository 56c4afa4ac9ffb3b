/*
 * System message pairing a string Topic with an opaque byte payload; it is include tag 103 in
 * ASystemMessage.
 */
using System;

namespace Apocalypse.NetClient.Models.System
{
    [Serializable]
    [ProtoBuf.ProtoContract]
    public class SystemMessageWrapper : ASystemMessage
    {
        [ProtoBuf.ProtoMember(1)]
        public string Topic;

        [ProtoBuf.ProtoMember(2)]
        public byte[] Message;
    }
}
