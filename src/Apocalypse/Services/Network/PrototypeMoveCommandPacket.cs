/*
 * Player command carrying a 2D position; protobuf-net writes each float as a fixed four-byte
 * value.
 */
namespace Apocalypse.Services.Network
{
    using System;
    using ProtoBuf;

    [Serializable, ProtoContract]
    public class PrototypeMoveCommandPacket : BattlePlayerCommandPacket
    {
        [ProtoMember(1)]
        public float PosX;
        [ProtoMember(2)]
        public float PosY;
    }
}
