/*
 * Protobuf contracts for a battle's line-up, nested as alliance, then player, then unit. Each
 * class numbers its own members from 1, and those numbers, not the names, fix the wire format.
 */
using System;
using ProtoBuf;

namespace Apocalypse.Services.Network
{
    /// <summary>
    /// The teams of a battle: each alliance holds its players, each player its units.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class BattlePlayerAliances
    {
        [ProtoMember(1)]
        public BattleAlianceData[] Aliances;
    }

    [Serializable]
    [ProtoContract]
    public class BattleAlianceData
    {
        /// <summary>
        /// protobuf-net writes nothing for an empty array, so an empty Players or Units array reads
        /// back as null.
        /// </summary>
        [ProtoMember(1)]
        public BattlePlayerData[] Players;
    }

    [Serializable]
    [ProtoContract]
    public class BattlePlayerData
    {
        [ProtoMember(1)]
        public Guid PlayerId;

        [ProtoMember(2)]
        public BattleUnitData[] Units;

        [ProtoMember(3)]
        public bool Core;

        [ProtoMember(4)]
        public Coordinates StartPosition;
    }

    [Serializable]
    [ProtoContract]
    public class BattleUnitData
    {
        [ProtoMember(1)]
        public string UnitId;

        [ProtoMember(2)]
        public ModifiedEntity[] ModifiedEntities;
    }
}
