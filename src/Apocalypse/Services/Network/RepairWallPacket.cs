/*
 * Player command whose only payload is a wall name in field 1.
 */
namespace Apocalypse.Services.Network
{
    using System;
    using ProtoBuf;

    [Serializable, ProtoContract]
    public class RepairWallPacket : BattlePlayerCommandPacket
    {
        [ProtoMember(1)]
        public string Wall;
    }
}
