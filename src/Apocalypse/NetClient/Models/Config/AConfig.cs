/*
 * Abstract protobuf-net contract root for config models, carrying a shared Id as field 1 and
 * letting a value typed as AConfig round-trip as its concrete subclass.
 */
using System;
using Apocalypse.NetClient.Network;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Config
{
    /// <summary>
    /// Subclass tags 100-113 are written on the wire, so renumbering one breaks reading earlier
    /// serialized data.
    /// </summary>
    [Serializable]
    [ProtoContract]
    [ProtoInclude(100, typeof(ArmorConfig))]
    [ProtoInclude(101, typeof(EnemyWaveConfig))]
    [ProtoInclude(102, typeof(EntityUpgradeConfig))]
    [ProtoInclude(103, typeof(EventConfig))]
    [ProtoInclude(104, typeof(FocusPointConfig))]
    [ProtoInclude(105, typeof(HumanUnitConfig))]
    [ProtoInclude(106, typeof(InventoryConfig))]
    [ProtoInclude(107, typeof(ModificationConfig))]
    [ProtoInclude(108, typeof(PowerupConfig))]
    [ProtoInclude(109, typeof(RobotUnitConfig))]
    [ProtoInclude(110, typeof(SkillConfig))]
    [ProtoInclude(111, typeof(SkillEffectConfig))]
    [ProtoInclude(112, typeof(StructureConfig))]
    [ProtoInclude(113, typeof(WeaponConfig))]
    public abstract class AConfig : ATransportObject, IConfig
    {
        [ProtoMember(1)]
        public string Id { get; set; }
    }
}
