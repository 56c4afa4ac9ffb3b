/*
 * Player command whose only payload is a container name in field 1.
 */
namespace Apocalypse.Services.Network
{
    using System;
    using ProtoBuf;

    [Serializable, ProtoContract]
    public class GotoOpenChestPacket : BattlePlayerCommandPacket
    {
        [ProtoMember(1)]
        public string Container;
    }
}
