/*
 * Defines the protobuf-net wire contracts for network packets and for the player state they carry.
 * NetworkPacket is the polymorphic root: its ProtoInclude tags let a receiver that deserializes as
 * NetworkPacket get the concrete packet class back. PlayerState nests resources, an Inventory of
 * slots and PlayerModifications, which goes down through units and entities to slots that name a
 * modificator by id. Modifications are referred to through ModificationReference, a string id plus
 * a level.
 */
using System;
using Apocalypse.NetClient.Network;
using ProtoBuf;

namespace Apocalypse.Services.Network
{
  /// <summary>
  /// Each ProtoInclude number is written on the wire to mark the subtype. A number must stay bound
  /// to its class on both ends, a new packet type needs a number not used here, and the numbers
  /// must not clash with any ProtoMember declared on this class.
  /// </summary>
  [Serializable]
  [ProtoContract]
  [ProtoInclude(100, typeof(BattleSessionPacket))]
  [ProtoInclude(101, typeof(TempMessagePacket))]
  [ProtoInclude(102, typeof(MatchmakingPacket))]
  [ProtoInclude(103, typeof(BattleInvitationPacket))]
  [ProtoInclude(104, typeof(TickPacket))]
  [ProtoInclude(106, typeof(SynchronizeBattleStartPacket))]
  [ProtoInclude(107, typeof(DumpBattleStatePacket))]
  [ProtoInclude(108, typeof(StartDumpingSessionPacket))]
  [ProtoInclude(109, typeof(ErrorStatesAreOutOfSyncPacket))]
  [ProtoInclude(110, typeof(DumpBattleRaycastPacket))]
  [ProtoInclude(111, typeof(Apocalypse.NetClient.Messages.Game.GameSessionStatePacket))]
  public class NetworkPacket : ATransportObject { }

  [Serializable]
  [ProtoContract]
  public class TempMessagePacket : NetworkPacket
  {
    [ProtoMember(1)]
    public string Message;
  }

  [Serializable]
  [ProtoContract]
  public class BattleInvitationPacket : NetworkPacket
  {
    /// <summary>
    /// Members are identified on the wire by these field numbers, not by their names. Renaming a
    /// member is harmless, but renumbering one breaks messages exchanged with peers that use the
    /// old numbers.
    /// </summary>
    [ProtoMember(1)]
    public Guid WhoInvites;

    [ProtoMember(2)]
    public Guid InviteFriendId;

    [ProtoMember(3)]
    public string GameMode;

    [ProtoMember(4)]
    public long StartInvitationTime;
  }

  [Serializable]
  [ProtoContract]
  public class TickPacket : NetworkPacket
  {
    [ProtoMember(1)]
    public int TickIndex;
  }

  [Serializable]
  [ProtoContract]
  public class PlayerState
  {
    [ProtoMember(1)]
    public PlayerResources PlayerResources;

    [ProtoMember(2)]
    public Inventory Inventory;

    [ProtoMember(3)]
    public PlayerModifications PlayerModifications;
  }

  /// <summary>
  /// Unlike ModifiableEntity, this carries the full ModificatorItem objects inline rather than
  /// slots that hold only a modificator id.
  /// </summary>
  [Serializable]
  [ProtoContract]
  public class ModifiedEntity
  {
    [ProtoMember(1)]
    public string EntityId;

    [ProtoMember(2)]
    public int UpgradeLevel;

    [ProtoMember(3)]
    public ModificatorItem[] Modificators;
  }

  /// <summary>
  /// Tag 100 lets a serialized Item come back as a ModificatorItem with its Modifications intact,
  /// instead of as a bare Item.
  /// </summary>
  [Serializable]
  [ProtoContract]
  [ProtoInclude(100, typeof(ModificatorItem))]
  public class Item : SimpleSerializableModel { }

  [Serializable]
  [ProtoContract]
  public class ModificatorItem : Item
  {
    [ProtoMember(1)]
    public ModificationReference[] Modifications;
  }

  [Serializable]
  [ProtoContract]
  public class ModificationReference
  {
    [ProtoMember(1)]
    public string Id;

    [ProtoMember(2)]
    public int Level;
  }

  [Serializable]
  [ProtoContract]
  public class Modification : SimpleSerializableModel
  {
    [ProtoMember(1)]
    public string Name;

    [ProtoMember(2)]
    public int Level;

    [ProtoMember(3)]
    public ParameterType Parameter;

    [ProtoMember(4)]
    public float Value;
  }

  [Serializable]
  [ProtoContract]
  public class Inventory
  {
    [ProtoMember(1)]
    public InventorySlot[] Slots;
  }

  [Serializable]
  [ProtoContract]
  public class InventorySlot : SimpleSerializableModel
  {
    [ProtoMember(1)]
    public string ItemId;

    /// <summary>
    /// A null ItemId and an empty ItemId both count as an empty slot, so code that clears a slot
    /// may use either value.
    /// </summary>
    public bool IsEmpty()
    {
      return string.IsNullOrEmpty(ItemId);
    }
  }

  [Serializable]
  [ProtoContract]
  public class SlotInEntity
  {
    [ProtoMember(1)]
    public string ModificatorId;

    /// <summary>
    /// This follows the same rule as InventorySlot: a null or empty ModificatorId means that
    /// nothing is fitted.
    /// </summary>
    public bool IsEmpty()
    {
      return string.IsNullOrEmpty(ModificatorId);
    }
  }

  [Serializable]
  [ProtoContract]
  public class PlayerModifications
  {
    [ProtoMember(1)]
    public ModifiableUnit[] ModifiableUnits;
  }

  [Serializable]
  [ProtoContract]
  public class ModifiableUnit
  {
    [ProtoMember(1)]
    public string UnitId;

    [ProtoMember(2)]
    public ModifiableEntity[] ModifiableEntities;
  }

  /// <summary>
  /// This is one entity of a unit at a given UpgradeLevel, whose Slots each name a modificator by
  /// id or are empty.
  /// </summary>
  [Serializable]
  [ProtoContract]
  public class ModifiableEntity
  {
    [ProtoMember(1)]
    public string EntityId;

    [ProtoMember(2)]
    public int UpgradeLevel;

    [ProtoMember(3)]
    public SlotInEntity[] Slots;
  }

  /// <summary>
  /// This pairs an entity id and a level with the modification references tied to that level and a
  /// PlayerResources cost.
  /// </summary>
  [Serializable]
  [ProtoContract]
  public class EntityUpgrade : SimpleSerializableModel, IConfigurabeModelContract
  {
    [ProtoMember(1)]
    public string EnitiyId;

    [ProtoMember(2)]
    public int Level;

    [ProtoMember(3)]
    public ModificationReference[] Modifications;

    [ProtoMember(4)]
    public PlayerResources Cost;
  }
}
