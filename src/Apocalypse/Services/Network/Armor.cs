using System;
using ProtoBuf;

namespace Apocalypse.Services.Network
{
    /// <summary>
    /// An armor instance worn by a unit; ConfigId and InstanceId come from SerializableModelData.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class Armor : SimpleSerializableModel
    {
        [ProtoMember(1)]
        public float DamageReduction;

        [ProtoMember(2)]
        public float DodgeChance;

        [ProtoMember(3)]
        public float ShieldValue;
    }
}
