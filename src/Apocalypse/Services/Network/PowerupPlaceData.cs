/*
 * Powerup place message with no members of its own; it serializes only what GameEntityData
 * declares.
 */
using System;
using ProtoBuf;

namespace Apocalypse.Services.Network {
    [Serializable]
    [ProtoContract]
    public class PowerupPlaceData : GameEntityData {
        public override string ToString() {
            return $"{base.ToString()}";
        }
    }
}
