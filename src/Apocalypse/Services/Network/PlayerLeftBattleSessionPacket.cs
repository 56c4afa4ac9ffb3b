/*
 * Session packet naming a game and a player by id; GameId is field 1 here but field 4 in
 * DumpBattleStatePacket.
 */
namespace Apocalypse.Services.Network
{
    using System;
    using ProtoBuf;

    [Serializable, ProtoContract]
    public class PlayerLeftBattleSessionPacket : BattleSessionPacket
    {
        [ProtoMember(1)]
        public Guid GameId;
        [ProtoMember(2)]
        public Guid PlayerId;
    }
}
