/*
 * Powerup message adding power and duration as fields 1 and 2, numbered apart from the base's
 * ConfigId and InstanceId.
 */
using System;
using ProtoBuf;

namespace Apocalypse.Services.Network {
    [Serializable]
    [ProtoContract]
    public class PowerupTransportData : SerializableModelData {
        [ProtoMember(1)]
        public float Power;

        [ProtoMember(2)]
        public float Duration;

        public override String ToString() {
            return $"{base.ToString()}, Duration: {Duration}, Power: {Power}";
        }
    }
}
