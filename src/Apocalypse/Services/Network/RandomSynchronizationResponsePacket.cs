/*
 * Session packet that returns an integer seed in field 1.
 */
namespace Apocalypse.Services.Network
{
    using System;
    using ProtoBuf;

    [Serializable, ProtoContract]
    public class RandomSynchronizationResponsePacket : BattleSessionPacket
    {
        [ProtoMember(1)]
        public int Seed;
    }
}
