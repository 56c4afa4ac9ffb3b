using System;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Config
{
    /// <summary>
    /// Bonuses a structure grants to units attacking from it or sheltering behind it.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class GeometryBuffs
    {
        [ProtoMember(1)] public float Shield;
        [ProtoMember(2)] public float DamageReduction;
        [ProtoMember(3)] public float Dodge;
        [ProtoMember(4)] public float CritChance;
        [ProtoMember(5)] public float CritMultiplier;
        [ProtoMember(6)] public float DamageMultiplier;
    }
}
