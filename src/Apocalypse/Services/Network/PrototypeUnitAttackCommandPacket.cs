/*
 * Player command naming a single target unit by its id string.
 */
namespace Apocalypse.Services.Network
{
    using System;
    using ProtoBuf;

    [Serializable, ProtoContract]
    public class PrototypeUnitAttackCommandPacket : BattlePlayerCommandPacket
    {
        [ProtoMember(1)]
        public string TargetUnitId;
    }
}
