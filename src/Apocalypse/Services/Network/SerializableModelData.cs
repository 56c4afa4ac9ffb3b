/*
 * Base network contract for model data, holding a config id and an instance id that ToString
 * prints after the runtime type name.
 */
using System;
using ProtoBuf;
using Apocalypse.NetClient.Network;

namespace Apocalypse.Services.Network {
    [Serializable]
    [ProtoContract]
    [ProtoInclude(100, typeof(SimpleSerializableModel))]
    [ProtoInclude(101, typeof(GameEntityData))]
    [ProtoInclude(102, typeof(PowerupTransportData))]
    [ProtoInclude(103, typeof(WeaponTransportData))]
    [ProtoInclude(104, typeof(SkillTransportData))]
    public class SerializableModelData : ATransportObject {
        [ProtoMember(1)]
        public String ConfigId { get; set; }

        [ProtoMember(2)]
        public String InstanceId { get; set; }

        public override String ToString() {
            return $"{this.GetType().Name}, ConfigId: {this.ConfigId}, InstanceId: {this.InstanceId}";
        }
    }
}
