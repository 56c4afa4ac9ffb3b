/*
 * Session packet with no fields, so its subtype tag 0x66 alone identifies it.
 */
namespace Apocalypse.Services.Network
{
    using System;
    using ProtoBuf;

    [Serializable, ProtoContract]
    public class RequestRandomSynchronizationPacket : BattleSessionPacket
    {
    }
}
