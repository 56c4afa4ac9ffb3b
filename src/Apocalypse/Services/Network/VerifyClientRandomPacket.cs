/*
 * Session packet reporting a random value together with the command type and tick it belongs to,
 * plus the player id.
 */
namespace Apocalypse.Services.Network
{
    using System;
    using ProtoBuf;

    [Serializable, ProtoContract]
    public class VerifyClientRandomPacket : BattleSessionPacket
    {
        [ProtoMember(1)]
        public string CommandType;
        [ProtoMember(2)]
        public int CommandTick;
        [ProtoMember(3)]
        public int RandomValue;
        [ProtoMember(4)]
        public Guid PlayerId;
    }
}
