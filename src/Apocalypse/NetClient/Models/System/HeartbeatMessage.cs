/*
 * System message with no fields; its type alone, include tag 100 in ASystemMessage, is its
 * content.
 */
using System;

namespace Apocalypse.NetClient.Models.System
{
    [Serializable]
    [ProtoBuf.ProtoContract]
    public class HeartbeatMessage : ASystemMessage
    {
    }
}
