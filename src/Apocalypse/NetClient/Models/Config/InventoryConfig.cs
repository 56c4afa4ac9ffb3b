/*
 * An inventory entry that names a single ItemId.
 */
using System;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Config
{
    [Serializable]
    [ProtoContract]
    public class InventoryConfig : AConfig
    {
        [ProtoMember(1)] public string ItemId;
    }
}
