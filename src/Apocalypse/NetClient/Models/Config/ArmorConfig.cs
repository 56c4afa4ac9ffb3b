/*
 * Armor stats read from protobuf data. ProtoMember numbers are wire tags and must not change.
 */
using System;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Config
{
    [Serializable]
    [ProtoContract]
    public class ArmorConfig : AConfig
    {
        [ProtoMember(1)] public float DamageReduction;
        [ProtoMember(2)] public float DodgeChance;
        [ProtoMember(3)] public float ShieldValue;
    }
}
