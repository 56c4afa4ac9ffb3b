/*
 * Defines the matchmaking packet family, in which only the successful subtype carries data:
 * alliances, game mode, map, game id and the player list.
 */
using System;
using System.Collections.Generic;
using Apocalypse.NetClient.Models.Game;
using ProtoBuf;

namespace Apocalypse.Services.Network
{
    /// <summary>
    /// Tag 101 nests SuccessfulMatchmakingPacket's fields inside this base message, so no field
    /// added to the base may use that tag.
    /// </summary>
    [Serializable]
    [ProtoContract]
    [ProtoInclude(101, typeof(SuccessfulMatchmakingPacket))]
    public class MatchmakingPacket : NetworkPacket
    {
    }

    [Serializable]
    [ProtoContract]
    public class SuccessfulMatchmakingPacket : MatchmakingPacket
    {
        [ProtoMember(1)]
        public BattlePlayerAliances PlayerAliances;

        [ProtoMember(2)]
        public Guid GameModeId;

        [ProtoMember(3)]
        public BattleMapData MapData;

        [ProtoMember(4)]
        public Guid GameId;

        [ProtoMember(5)]
        public List<PlayerInfo> Players;
    }
}
