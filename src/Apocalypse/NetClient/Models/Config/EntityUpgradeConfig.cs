/*
 * An entity upgrade level: its cost, level and modification references. EnitiyId is protobuf field
 * 2 as written.
 */
using System;
using Apocalypse.Services.Network;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Config
{
    [Serializable]
    [ProtoContract]
    public class EntityUpgradeConfig : AConfig
    {
        [ProtoMember(1)] public PlayerResources Cost;
        [ProtoMember(2)] public string EnitiyId;
        [ProtoMember(3)] public int Level;
        [ProtoMember(4)] public ModificationReference[] Modifications;
    }
}
