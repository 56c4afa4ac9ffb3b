using System;
using ProtoBuf;

namespace Apocalypse.Services.Network {
    /// <summary>
    /// These subtype tags are numbered separately from the base's includes, which lets 100–104
    /// repeat here without clashing.
    /// </summary>
    [Serializable]
    [ProtoContract]
    [ProtoInclude(100, typeof(InventorySlot))]
    [ProtoInclude(101, typeof(Item))]
    [ProtoInclude(102, typeof(Modification))]
    [ProtoInclude(103, typeof(Armor))]
    [ProtoInclude(104, typeof(EntityUpgrade))]
    public abstract class SimpleSerializableModel : SerializableModelData, ISerializableModel<SerializableModelData> {
        /// <summary>
        /// Returns the model itself, so serializing it sends this very object rather than a copy.
        /// </summary>
        public SerializableModelData GetSerializationData() => this;
    }
}
