/*
 * Serializes unit state to and from the Protocol Buffers wire format for a TypeModel, covering a
 * base unit record and three concrete subtypes. WriteUnitEntityData first emits the concrete
 * subtype's own fields as a nested message under field 100, 101 or 102. It then appends the base
 * fields 1 to 23, leaving out any that hold null, zero or false. ReadUnitEntityData walks field
 * headers in whatever order they arrive and creates a base instance only when the first field
 * needs one. When a subtype field appears, it swaps the object for the matching subtype and hands
 * the nested message to that subtype's reader. Each write helper and its reader must agree on
 * field numbers and wire types, because the reader dispatches on those numbers alone.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
public sealed partial class PacketSerializer : TypeModel {
  /// <summary>
  /// Writes one unit as a message body. The subtype block is written before any base field, so a
  /// reader can switch to the concrete type before base values are stored, though
  /// ReadUnitEntityData also copes with other orders. A plain UnitEntityData writes no subtype
  /// block. A runtime type that is none of the three subtypes makes ThrowUnexpectedSubtype throw
  /// before any base field is written.
  /// </summary>
  private static void WriteUnitEntityData(global::Apocalypse.Services.Network.UnitEntityData value, ProtoWriter writer) {
    global::Apocalypse.Services.Network.CoreUnitData coreUnit = value as global::Apocalypse.Services.Network.CoreUnitData;
    if (value is global::Apocalypse.Services.Network.CoreUnitData) {
      // Wire type String marks a length-delimited nested message. The tag is (100 << 3) | 2 = 802,
      // which goes out as the varint bytes 0xA2 0x06. StartSubItem is given null here, whereas the
      // nested Damage and Float3 values below pass their own object.
      ProtoWriter.WriteFieldHeader(100, WireType.String, writer);
      SubItemToken token = ProtoWriter.StartSubItem(null, writer);
      WriteCoreUnitData(coreUnit, writer);
      // EndSubItem needs the token from the matching StartSubItem so that it can close the block
      // with the right length prefix. Nested blocks must therefore be closed in the reverse order
      // they were opened.
      ProtoWriter.EndSubItem(token, writer);
    } else {
      global::Apocalypse.Services.Network.RobotUnitData robotUnit = value as global::Apocalypse.Services.Network.RobotUnitData;
      if (value is global::Apocalypse.Services.Network.RobotUnitData) {
        ProtoWriter.WriteFieldHeader(101, WireType.String, writer);
        SubItemToken token = ProtoWriter.StartSubItem(null, writer);
        WriteRobotUnitData(robotUnit, writer);
        ProtoWriter.EndSubItem(token, writer);
      } else {
        global::Apocalypse.Services.Network.HumanUnitData humanUnit = value as global::Apocalypse.Services.Network.HumanUnitData;
        if (value is global::Apocalypse.Services.Network.HumanUnitData) {
          ProtoWriter.WriteFieldHeader(102, WireType.String, writer);
          SubItemToken token = ProtoWriter.StartSubItem(null, writer);
          WriteHumanUnitData(humanUnit, writer);
          ProtoWriter.EndSubItem(token, writer);
        } else if (((object) value).GetType() != typeof(global::Apocalypse.Services.Network.UnitEntityData)) {
          TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.UnitEntityData), ((object) value).GetType());
        }
      }
    }
    // Each base field is written only when it differs from its default (null, 0 or false), so a
    // freshly built base unit produces no bytes at all. ReadUnitEntityData sets only the fields it
    // sees, so an omitted field keeps whatever the target object already held.
    global::Apocalypse.NetClient.Models.Data.Int2 damage = value.Damage;
    if (damage != null) {
      ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
      SubItemToken token = ProtoWriter.StartSubItem(damage, writer);
      // Int2 and Float3 values share the WriteATransportObject helper. ReadUnitEntityData reads
      // them back with ReadATransportObject and casts the result to the concrete type expected for
      // that field number.
      WriteATransportObject(damage, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
    int navFlags = value.NavFlags;
    if (navFlags != 0) {
      // As a Variant, a small non-negative int32 takes one or two bytes, but a negative value is
      // sign-extended and takes ten. Negative flag or tick values therefore cost more on the wire.
      ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
      ProtoWriter.WriteInt32(navFlags, writer);
    }
    float speed = value.Speed;
    // The comparison with 0 also skips -0.0, since -0.0 equals 0. NaN is not equal to 0, so it is
    // written as four Fixed32 bytes.
    if (speed != 0) {
      ProtoWriter.WriteFieldHeader(3, WireType.Fixed32, writer);
      ProtoWriter.WriteSingle(speed, writer);
    }
    int frameWhenSavedVelocityImpulse = value.FrameWhenSavedVelocityImpulse;
    if (frameWhenSavedVelocityImpulse != 0) {
      ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
      ProtoWriter.WriteInt32(frameWhenSavedVelocityImpulse, writer);
    }
    global::Apocalypse.NetClient.Models.Data.Float3 savedVelocityImpulse = value.SavedVelocityImpulse;
    if (savedVelocityImpulse != null) {
      ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
      SubItemToken token = ProtoWriter.StartSubItem(savedVelocityImpulse, writer);
      WriteATransportObject(savedVelocityImpulse, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
    global::Apocalypse.NetClient.Models.Data.Float3 destination = value.Destination;
    if (destination != null) {
      ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
      SubItemToken token = ProtoWriter.StartSubItem(destination, writer);
      WriteATransportObject(destination, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
    bool isFunctional = value.IsFunctional;
    // A flag is written only when true, and then as the single Variant byte 1. A false flag is
    // left to the reader's default.
    if (isFunctional) {
      ProtoWriter.WriteFieldHeader(7, WireType.Variant, writer);
      ProtoWriter.WriteBoolean(isFunctional, writer);
    }
    bool isMoving = value.IsMoving;
    if (isMoving) {
      ProtoWriter.WriteFieldHeader(8, WireType.Variant, writer);
      ProtoWriter.WriteBoolean(isMoving, writer);
    }
    int lastAttackTick = value.LastAttackTick;
    if (lastAttackTick != 0) {
      // Field number 9 is not produced here. An incoming field 9 reaches the reader's final branch
      // and is skipped like any other unrecognised number.
      ProtoWriter.WriteFieldHeader(10, WireType.Variant, writer);
      ProtoWriter.WriteInt32(lastAttackTick, writer);
    }
    string weaponInstanceId = value.WeaponInstanceId;
    // Only a null id is omitted. Any other string is written as a length-prefixed UTF-8 block.
    if (weaponInstanceId != null) {
      ProtoWriter.WriteFieldHeader(11, WireType.String, writer);
      ProtoWriter.WriteString(weaponInstanceId, writer);
    }
    global::Apocalypse.NetClient.Models.Data.Float3 tempRigidbodyData = value.TempRigidbodyData;
    if (tempRigidbodyData != null) {
      ProtoWriter.WriteFieldHeader(12, WireType.String, writer);
      SubItemToken token = ProtoWriter.StartSubItem(tempRigidbodyData, writer);
      WriteATransportObject(tempRigidbodyData, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
    float drag = value.Drag;
    if (drag != 0) {
      ProtoWriter.WriteFieldHeader(13, WireType.Fixed32, writer);
      ProtoWriter.WriteSingle(drag, writer);
    }
    float pathDistance = value.PathDistance;
    if (pathDistance != 0) {
      ProtoWriter.WriteFieldHeader(14, WireType.Fixed32, writer);
      ProtoWriter.WriteSingle(pathDistance, writer);
    }
    float pushDamageModifier = value.PushDamageModifier;
    if (pushDamageModifier != 0) {
      ProtoWriter.WriteFieldHeader(15, WireType.Fixed32, writer);
      ProtoWriter.WriteSingle(pushDamageModifier, writer);
    }
    float pushFragileModifier = value.PushFragileModifier;
    if (pushFragileModifier != 0) {
      ProtoWriter.WriteFieldHeader(16, WireType.Fixed32, writer);
      ProtoWriter.WriteSingle(pushFragileModifier, writer);
    }
    bool isAttacking = value.IsAttacking;
    if (isAttacking) {
      ProtoWriter.WriteFieldHeader(17, WireType.Variant, writer);
      ProtoWriter.WriteBoolean(isAttacking, writer);
    }
    bool isReloadingDuringAttack = value.IsReloadingDuringAttack;
    if (isReloadingDuringAttack) {
      ProtoWriter.WriteFieldHeader(18, WireType.Variant, writer);
      ProtoWriter.WriteBoolean(isReloadingDuringAttack, writer);
    }
    float speedBaseValue = value.SpeedBaseValue;
    if (speedBaseValue != 0) {
      ProtoWriter.WriteFieldHeader(19, WireType.Fixed32, writer);
      ProtoWriter.WriteSingle(speedBaseValue, writer);
    }
    // Each element gets its own field 20 header with wire type Fixed32, so the array is not
    // written packed. An empty array writes nothing, just like null. For example, { 1.5, 2 }
    // produces two headers, each followed by four bytes.
    float[] speedMultiplicators = value.SpeedMultiplicators;
    if (speedMultiplicators != null) {
      foreach (float multiplicator in speedMultiplicators) {
        ProtoWriter.WriteFieldHeader(20, WireType.Fixed32, writer);
        ProtoWriter.WriteSingle(multiplicator, writer);
      }
    }
    float speedMultiplicator = value.SpeedMultiplicator;
    if (speedMultiplicator != 0) {
      ProtoWriter.WriteFieldHeader(21, WireType.Fixed32, writer);
      ProtoWriter.WriteSingle(speedMultiplicator, writer);
    }
    float speedAdditiveValue = value.SpeedAddititveValue;
    if (speedAdditiveValue != 0) {
      ProtoWriter.WriteFieldHeader(22, WireType.Fixed32, writer);
      ProtoWriter.WriteSingle(speedAdditiveValue, writer);
    }
    bool isAttackingThisTick = value.IsAttackingThisTick;
    if (isAttackingThisTick) {
      ProtoWriter.WriteFieldHeader(23, WireType.Variant, writer);
      ProtoWriter.WriteBoolean(isAttackingThisTick, writer);
    }
  }
  /// <summary>
  /// Reads fields until ReadFieldHeader returns zero at the end of the current message or sub-item.
  /// It merges into value when one is passed in and otherwise creates a base instance on the first
  /// field. The returned object can differ from the argument, because a subtype field replaces it
  /// with a CoreUnitData, RobotUnitData or HumanUnitData, so callers must use the return value. An
  /// empty message still returns a new base instance rather than null.
  /// </summary>
  private static global::Apocalypse.Services.Network.UnitEntityData ReadUnitEntityData(global::Apocalypse.Services.Network.UnitEntityData value, ProtoReader reader) {
    int field;
    while ((field = reader.ReadFieldHeader()) > 0) {
      SubItemToken token;
      if (field == 1) {
        // This creation step repeats in every branch so that an instance exists before any
        // property is set. NoteObject registers the new object with the reader straight after
        // construction, before any of its fields are filled.
        if (value == null) {
          global::Apocalypse.Services.Network.UnitEntityData created = new global::Apocalypse.Services.Network.UnitEntityData();
          ProtoReader.NoteObject(created, reader);
          value = created;
        }
        global::Apocalypse.NetClient.Models.Data.Int2 existingDamage = value.Damage;
        token = ProtoReader.StartSubItem(reader);
        // The existing Damage is passed in so the nested message can merge into it. A null result
        // leaves the current Damage in place instead of clearing it.
        global::Apocalypse.NetClient.Models.Data.Int2 damage = (global::Apocalypse.NetClient.Models.Data.Int2)(object) ReadATransportObject(existingDamage, reader);
        ProtoReader.EndSubItem(token, reader);
        if (damage != null) {
          value.Damage = damage;
        }
      } else {
        int intValue;
        if (field == 2) {
          if (value == null) {
            global::Apocalypse.Services.Network.UnitEntityData created = new global::Apocalypse.Services.Network.UnitEntityData();
            ProtoReader.NoteObject(created, reader);
            value = created;
          }
          intValue = reader.ReadInt32();
          value.NavFlags = intValue;
        } else {
          float floatValue;
          if (field == 3) {
            if (value == null) {
              global::Apocalypse.Services.Network.UnitEntityData created = new global::Apocalypse.Services.Network.UnitEntityData();
              ProtoReader.NoteObject(created, reader);
              value = created;
            }
            // Fixed32 floats are read back bit for bit, so a NaN written by WriteUnitEntityData
            // survives the round trip.
            floatValue = reader.ReadSingle();
            value.Speed = floatValue;
          } else if (field == 4) {
            if (value == null) {
              global::Apocalypse.Services.Network.UnitEntityData created = new global::Apocalypse.Services.Network.UnitEntityData();
              ProtoReader.NoteObject(created, reader);
              value = created;
            }
            intValue = reader.ReadInt32();
            value.FrameWhenSavedVelocityImpulse = intValue;
          } else {
            global::Apocalypse.NetClient.Models.Data.Float3 float3Value;
            if (field == 5) {
              if (value == null) {
                global::Apocalypse.Services.Network.UnitEntityData created = new global::Apocalypse.Services.Network.UnitEntityData();
                ProtoReader.NoteObject(created, reader);
                value = created;
              }
              global::Apocalypse.NetClient.Models.Data.Float3 existingImpulse = value.SavedVelocityImpulse;
              token = ProtoReader.StartSubItem(reader);
              // The same Float3 pattern is used for fields 5, 6 and 12. The current value is
              // merged into, and a null result never overwrites it.
              float3Value = (global::Apocalypse.NetClient.Models.Data.Float3)(object) ReadATransportObject(existingImpulse, reader);
              ProtoReader.EndSubItem(token, reader);
              if (float3Value != null) {
                value.SavedVelocityImpulse = float3Value;
              }
            } else if (field == 6) {
              if (value == null) {
                global::Apocalypse.Services.Network.UnitEntityData created = new global::Apocalypse.Services.Network.UnitEntityData();
                ProtoReader.NoteObject(created, reader);
                value = created;
              }
              global::Apocalypse.NetClient.Models.Data.Float3 existingDestination = value.Destination;
              token = ProtoReader.StartSubItem(reader);
              float3Value = (global::Apocalypse.NetClient.Models.Data.Float3)(object) ReadATransportObject(existingDestination, reader);
              ProtoReader.EndSubItem(token, reader);
              if (float3Value != null) {
                value.Destination = float3Value;
              }
            } else {
              bool boolValue;
              if (field == 7) {
                if (value == null) {
                  global::Apocalypse.Services.Network.UnitEntityData created = new global::Apocalypse.Services.Network.UnitEntityData();
                  ProtoReader.NoteObject(created, reader);
                  value = created;
                }
                boolValue = reader.ReadBoolean();
                value.IsFunctional = boolValue;
              } else if (field == 8) {
                if (value == null) {
                  global::Apocalypse.Services.Network.UnitEntityData created = new global::Apocalypse.Services.Network.UnitEntityData();
                  ProtoReader.NoteObject(created, reader);
                  value = created;
                }
                boolValue = reader.ReadBoolean();
                value.IsMoving = boolValue;
              } else if (field == 10) {
                if (value == null) {
                  global::Apocalypse.Services.Network.UnitEntityData created = new global::Apocalypse.Services.Network.UnitEntityData();
                  ProtoReader.NoteObject(created, reader);
                  value = created;
                }
                intValue = reader.ReadInt32();
                value.LastAttackTick = intValue;
              } else if (field == 11) {
                if (value == null) {
                  global::Apocalypse.Services.Network.UnitEntityData created = new global::Apocalypse.Services.Network.UnitEntityData();
                  ProtoReader.NoteObject(created, reader);
                  value = created;
                }
                // A null from ReadString does not clear a WeaponInstanceId that the object already
                // holds.
                string weaponInstanceId = reader.ReadString();
                if (weaponInstanceId != null) {
                  value.WeaponInstanceId = weaponInstanceId;
                }
              } else if (field == 12) {
                if (value == null) {
                  global::Apocalypse.Services.Network.UnitEntityData created = new global::Apocalypse.Services.Network.UnitEntityData();
                  ProtoReader.NoteObject(created, reader);
                  value = created;
                }
                global::Apocalypse.NetClient.Models.Data.Float3 existingRigidbodyData = value.TempRigidbodyData;
                token = ProtoReader.StartSubItem(reader);
                float3Value = (global::Apocalypse.NetClient.Models.Data.Float3)(object) ReadATransportObject(existingRigidbodyData, reader);
                ProtoReader.EndSubItem(token, reader);
                if (float3Value != null) {
                  value.TempRigidbodyData = float3Value;
                }
              } else if (field == 13) {
                if (value == null) {
                  global::Apocalypse.Services.Network.UnitEntityData created = new global::Apocalypse.Services.Network.UnitEntityData();
                  ProtoReader.NoteObject(created, reader);
                  value = created;
                }
                floatValue = reader.ReadSingle();
                value.Drag = floatValue;
              } else if (field == 14) {
                if (value == null) {
                  global::Apocalypse.Services.Network.UnitEntityData created = new global::Apocalypse.Services.Network.UnitEntityData();
                  ProtoReader.NoteObject(created, reader);
                  value = created;
                }
                floatValue = reader.ReadSingle();
                value.PathDistance = floatValue;
              } else if (field == 15) {
                if (value == null) {
                  global::Apocalypse.Services.Network.UnitEntityData created = new global::Apocalypse.Services.Network.UnitEntityData();
                  ProtoReader.NoteObject(created, reader);
                  value = created;
                }
                floatValue = reader.ReadSingle();
                value.PushDamageModifier = floatValue;
              } else if (field == 16) {
                if (value == null) {
                  global::Apocalypse.Services.Network.UnitEntityData created = new global::Apocalypse.Services.Network.UnitEntityData();
                  ProtoReader.NoteObject(created, reader);
                  value = created;
                }
                floatValue = reader.ReadSingle();
                value.PushFragileModifier = floatValue;
              } else if (field == 17) {
                if (value == null) {
                  global::Apocalypse.Services.Network.UnitEntityData created = new global::Apocalypse.Services.Network.UnitEntityData();
                  ProtoReader.NoteObject(created, reader);
                  value = created;
                }
                boolValue = reader.ReadBoolean();
                value.IsAttacking = boolValue;
              } else if (field == 18) {
                if (value == null) {
                  global::Apocalypse.Services.Network.UnitEntityData created = new global::Apocalypse.Services.Network.UnitEntityData();
                  ProtoReader.NoteObject(created, reader);
                  value = created;
                }
                boolValue = reader.ReadBoolean();
                value.IsReloadingDuringAttack = boolValue;
              } else if (field == 19) {
                if (value == null) {
                  global::Apocalypse.Services.Network.UnitEntityData created = new global::Apocalypse.Services.Network.UnitEntityData();
                  ProtoReader.NoteObject(created, reader);
                  value = created;
                }
                floatValue = reader.ReadSingle();
                value.SpeedBaseValue = floatValue;
              } else if (field == 20) {
                if (value == null) {
                  global::Apocalypse.Services.Network.UnitEntityData created = new global::Apocalypse.Services.Network.UnitEntityData();
                  ProtoReader.NoteObject(created, reader);
                  value = created;
                }
                // Repeated floats are appended, not replaced. Values read now are placed after
                // whatever array the object already holds.
                float[] existingMultiplicators = value.SpeedMultiplicators;
                List<float> readMultiplicators = new List<float>();
                // Both encodings are accepted. With a Fixed32 header each value carries its own
                // header, and TryReadFieldHeader keeps consuming as long as the next header is
                // again field 20. With a String header the values are packed into one
                // length-delimited block, which is read until HasSubValue reports no more Fixed32
                // data.
                if (reader.WireType != WireType.String) {
                  intValue = reader.FieldNumber;
                  do {
                    readMultiplicators.Add(reader.ReadSingle());
                  } while (reader.TryReadFieldHeader(intValue));
                } else {
                  SubItemToken packedToken = ProtoReader.StartSubItem(reader);
                  while (ProtoReader.HasSubValue(WireType.Fixed32, reader)) {
                    readMultiplicators.Add(reader.ReadSingle());
                  }
                  ProtoReader.EndSubItem(packedToken, reader);
                }
                int existingLength;
                if (existingMultiplicators == null) {
                  existingLength = 0;
                } else {
                  existingLength = existingMultiplicators.Length;
                }
                intValue = existingLength;
                // For example, an existing { 1.5 } plus incoming 2 and 3 gives intValue 1 and a
                // new array of length 3, producing { 1.5, 2, 3 }. With no existing array, intValue
                // is 0, the copy of old values is skipped, and the read values start at index 0.
                float[] mergedMultiplicators = new float[intValue + readMultiplicators.Count];
                if (intValue != 0) {
                  existingMultiplicators.CopyTo(mergedMultiplicators, 0);
                }
                readMultiplicators.CopyTo(mergedMultiplicators, intValue);
                if (mergedMultiplicators != null) {
                  value.SpeedMultiplicators = mergedMultiplicators;
                }
              } else if (field == 21) {
                if (value == null) {
                  global::Apocalypse.Services.Network.UnitEntityData created = new global::Apocalypse.Services.Network.UnitEntityData();
                  ProtoReader.NoteObject(created, reader);
                  value = created;
                }
                floatValue = reader.ReadSingle();
                value.SpeedMultiplicator = floatValue;
              } else if (field == 22) {
                if (value == null) {
                  global::Apocalypse.Services.Network.UnitEntityData created = new global::Apocalypse.Services.Network.UnitEntityData();
                  ProtoReader.NoteObject(created, reader);
                  value = created;
                }
                floatValue = reader.ReadSingle();
                value.SpeedAddititveValue = floatValue;
              } else if (field == 23) {
                if (value == null) {
                  global::Apocalypse.Services.Network.UnitEntityData created = new global::Apocalypse.Services.Network.UnitEntityData();
                  ProtoReader.NoteObject(created, reader);
                  value = created;
                }
                boolValue = reader.ReadBoolean();
                value.IsAttackingThisTick = boolValue;
              } else if (field == 100) {
                // If a base instance or a different subtype already exists, a new CoreUnitData is
                // created and ProtoReader.Merge is given the current object and the new one.
                // Reading then continues with what Merge returns. When value is null the cast
                // below yields null and ReadCoreUnitData creates the instance itself. An existing
                // CoreUnitData is reused as it is.
                if (value != null && !(value is global::Apocalypse.Services.Network.CoreUnitData)) {
                  global::Apocalypse.Services.Network.CoreUnitData converted = new global::Apocalypse.Services.Network.CoreUnitData();
                  ProtoReader.NoteObject(converted, reader);
                  value = (global::Apocalypse.Services.Network.UnitEntityData) ProtoReader.Merge(reader, value, converted);
                }
                global::Apocalypse.Services.Network.CoreUnitData coreUnit = (global::Apocalypse.Services.Network.CoreUnitData) value;
                token = ProtoReader.StartSubItem(reader);
                global::Apocalypse.Services.Network.CoreUnitData readCoreUnit = ReadCoreUnitData(coreUnit, reader);
                ProtoReader.EndSubItem(token, reader);
                // value now refers to the subtype object, so any base fields that follow in the
                // stream are stored on it. Within a single message, the most recent subtype field
                // decides the final runtime type.
                value = readCoreUnit;
              } else if (field == 101) {
                // Same conversion as for field 100, targeting RobotUnitData. The nested body is
                // read by ReadRobotUnitData, which accepts null and then creates the instance.
                if (value != null && !(value is global::Apocalypse.Services.Network.RobotUnitData)) {
                  global::Apocalypse.Services.Network.RobotUnitData converted = new global::Apocalypse.Services.Network.RobotUnitData();
                  ProtoReader.NoteObject(converted, reader);
                  value = (global::Apocalypse.Services.Network.UnitEntityData) ProtoReader.Merge(reader, value, converted);
                }
                global::Apocalypse.Services.Network.RobotUnitData robotUnit = (global::Apocalypse.Services.Network.RobotUnitData) value;
                token = ProtoReader.StartSubItem(reader);
                global::Apocalypse.Services.Network.RobotUnitData readRobotUnit = ReadRobotUnitData(robotUnit, reader);
                ProtoReader.EndSubItem(token, reader);
                value = readRobotUnit;
              } else if (field == 102) {
                // Same conversion again for HumanUnitData. The nested block is handed to
                // ReadHumanUnitData, and its result replaces value.
                if (value != null && !(value is global::Apocalypse.Services.Network.HumanUnitData)) {
                  global::Apocalypse.Services.Network.HumanUnitData converted = new global::Apocalypse.Services.Network.HumanUnitData();
                  ProtoReader.NoteObject(converted, reader);
                  value = (global::Apocalypse.Services.Network.UnitEntityData) ProtoReader.Merge(reader, value, converted);
                }
                global::Apocalypse.Services.Network.HumanUnitData humanUnit = (global::Apocalypse.Services.Network.HumanUnitData) value;
                token = ProtoReader.StartSubItem(reader);
                global::Apocalypse.Services.Network.HumanUnitData readHumanUnit = ReadHumanUnitData(humanUnit, reader);
                ProtoReader.EndSubItem(token, reader);
                value = readHumanUnit;
              } else {
                // Unrecognised field numbers, including 9, still cause an instance to be created.
                // SkipField then consumes the field according to its wire type, so the loop stays
                // aligned on the next header.
                if (value == null) {
                  global::Apocalypse.Services.Network.UnitEntityData created = new global::Apocalypse.Services.Network.UnitEntityData();
                  ProtoReader.NoteObject(created, reader);
                  value = created;
                }
                reader.SkipField();
              }
            }
          }
        }
      }
    }
    // Reached only when the message held no fields, so the caller still receives an object.
    if (value == null) {
      global::Apocalypse.Services.Network.UnitEntityData created = new global::Apocalypse.Services.Network.UnitEntityData();
      ProtoReader.NoteObject(created, reader);
      value = created;
    }
    return value;
  }
  /// <summary>
  /// Writes the CoreUnitData block nested under field 100. Only the exact type is accepted, and a
  /// further derived type throws. Field numbers restart at 1 inside this block, so they never clash
  /// with base fields of the same number. Skill ids go out as repeated field 1 with one header per
  /// id. Null entries are dropped, so { "a", null, "b" } reads back as two ids.
  /// </summary>
  private static void WriteCoreUnitData(global::Apocalypse.Services.Network.CoreUnitData value, ProtoWriter writer) {
    if (((object) value).GetType() != typeof(global::Apocalypse.Services.Network.CoreUnitData)) {
      TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.CoreUnitData), ((object) value).GetType());
    }
    string[] skillInstanceIds = value.SkillInstanceIds;
    if (skillInstanceIds != null) {
      foreach (string skillInstanceId in skillInstanceIds) {
        if (skillInstanceId != null) {
          ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
          ProtoWriter.WriteString(skillInstanceId, writer);
        }
      }
    }
  }
  /// <summary>
  /// Reads the body of field 100 into value, which is either null or an existing CoreUnitData. The
  /// return value is never null. Incoming skill ids are appended after any the object already
  /// holds, and every other field number is skipped.
  /// </summary>
  private static global::Apocalypse.Services.Network.CoreUnitData ReadCoreUnitData(global::Apocalypse.Services.Network.CoreUnitData value, ProtoReader reader) {
    int field;
    while ((field = reader.ReadFieldHeader()) > 0) {
      if (field == 1) {
        if (value == null) {
          global::Apocalypse.Services.Network.CoreUnitData created = new global::Apocalypse.Services.Network.CoreUnitData();
          ProtoReader.NoteObject(created, reader);
          value = created;
        }
        string[] existingIds = value.SkillInstanceIds;
        List<string> readIds = new List<string>();
        // fieldNumber is 1 here. The do-while reads the first string and keeps reading while the
        // next header is field 1 again, collecting a whole run of adjacent entries in one pass. A
        // later run that is not adjacent comes back through the outer loop and is appended once
        // more.
        int fieldNumber = reader.FieldNumber;
        do {
          readIds.Add(reader.ReadString());
        } while (reader.TryReadFieldHeader(fieldNumber));
        int existingLength;
        if (existingIds == null) {
          existingLength = 0;
        } else {
          existingLength = existingIds.Length;
        }
        // For example, two existing ids plus three read ids give an array of length 5. The old ids
        // keep indexes 0 and 1, and the new ones fill indexes 2 to 4.
        string[] mergedIds = new string[existingLength + readIds.Count];
        if (existingLength != 0) {
          existingIds.CopyTo(mergedIds, 0);
        }
        readIds.CopyTo(mergedIds, existingLength);
        if (mergedIds != null) {
          value.SkillInstanceIds = mergedIds;
        }
      } else {
        if (value == null) {
          global::Apocalypse.Services.Network.CoreUnitData created = new global::Apocalypse.Services.Network.CoreUnitData();
          ProtoReader.NoteObject(created, reader);
          value = created;
        }
        reader.SkipField();
      }
    }
    if (value == null) {
      global::Apocalypse.Services.Network.CoreUnitData created = new global::Apocalypse.Services.Network.CoreUnitData();
      ProtoReader.NoteObject(created, reader);
      value = created;
    }
    return value;
  }
  /// <summary>
  /// Writes the RobotUnitData block nested under field 101, after an exact type check. The target
  /// weights become nested field 1, written by WriteSelectTargetWeight, and only when they are not
  /// null. AppearDelayTime becomes Variant field 2 when it is nonzero.
  /// </summary>
  private static void WriteRobotUnitData(global::Apocalypse.Services.Network.RobotUnitData value, ProtoWriter writer) {
    if (((object) value).GetType() != typeof(global::Apocalypse.Services.Network.RobotUnitData)) {
      TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.RobotUnitData), ((object) value).GetType());
    }
    global::Apocalypse.NetClient.Models.Config.SelectTargetWeight selectTargetWeights = value.SelectTargetWeights;
    if (selectTargetWeights != null) {
      ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
      SubItemToken token = ProtoWriter.StartSubItem(selectTargetWeights, writer);
      WriteSelectTargetWeight(selectTargetWeights, writer);
      ProtoWriter.EndSubItem(token, writer);
    }
    int appearDelayTime = value.AppearDelayTime;
    if (appearDelayTime != 0) {
      ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
      ProtoWriter.WriteInt32(appearDelayTime, writer);
    }
  }
  /// <summary>
  /// Reads the body of field 101. Field 1 merges into the existing weights through
  /// ReadSelectTargetWeight and keeps the old object if that returns null. Field 2 overwrites
  /// AppearDelayTime, and every other field is skipped. The result is a RobotUnitData even when the
  /// block is empty.
  /// </summary>
  private static global::Apocalypse.Services.Network.RobotUnitData ReadRobotUnitData(global::Apocalypse.Services.Network.RobotUnitData value, ProtoReader reader) {
    int field;
    while ((field = reader.ReadFieldHeader()) > 0) {
      if (field == 1) {
        if (value == null) {
          global::Apocalypse.Services.Network.RobotUnitData created = new global::Apocalypse.Services.Network.RobotUnitData();
          ProtoReader.NoteObject(created, reader);
          value = created;
        }
        global::Apocalypse.NetClient.Models.Config.SelectTargetWeight existingWeights = value.SelectTargetWeights;
        SubItemToken token = ProtoReader.StartSubItem(reader);
        global::Apocalypse.NetClient.Models.Config.SelectTargetWeight weights = ReadSelectTargetWeight(existingWeights, reader);
        ProtoReader.EndSubItem(token, reader);
        if (weights != null) {
          value.SelectTargetWeights = weights;
        }
      } else if (field == 2) {
        if (value == null) {
          global::Apocalypse.Services.Network.RobotUnitData created = new global::Apocalypse.Services.Network.RobotUnitData();
          ProtoReader.NoteObject(created, reader);
          value = created;
        }
        int appearDelayTime = reader.ReadInt32();
        value.AppearDelayTime = appearDelayTime;
      } else {
        if (value == null) {
          global::Apocalypse.Services.Network.RobotUnitData created = new global::Apocalypse.Services.Network.RobotUnitData();
          ProtoReader.NoteObject(created, reader);
          value = created;
        }
        reader.SkipField();
      }
    }
    if (value == null) {
      global::Apocalypse.Services.Network.RobotUnitData created = new global::Apocalypse.Services.Network.RobotUnitData();
      ProtoReader.NoteObject(created, reader);
      value = created;
    }
    return value;
  }
  /// <summary>
  /// Writes the HumanUnitData block nested under field 102, after the same exact type check as the
  /// other subtypes. Skill ids go out as repeated field 1 with null entries dropped, just as in
  /// WriteCoreUnitData. Fields 2 to 6 follow, each omitted when it is zero.
  /// </summary>
  private static void WriteHumanUnitData(global::Apocalypse.Services.Network.HumanUnitData value, ProtoWriter writer) {
    if (((object) value).GetType() != typeof(global::Apocalypse.Services.Network.HumanUnitData)) {
      TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.HumanUnitData), ((object) value).GetType());
    }
    string[] skillInstanceIds = value.SkillInstanceIds;
    if (skillInstanceIds != null) {
      foreach (string skillInstanceId in skillInstanceIds) {
        if (skillInstanceId != null) {
          ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
          ProtoWriter.WriteString(skillInstanceId, writer);
        }
      }
    }
    float energy = value.Energy;
    if (energy != 0) {
      ProtoWriter.WriteFieldHeader(2, WireType.Fixed32, writer);
      ProtoWriter.WriteSingle(energy, writer);
    }
    float maxEnergyCap = value.MaxEnergyCap;
    if (maxEnergyCap != 0) {
      ProtoWriter.WriteFieldHeader(3, WireType.Fixed32, writer);
      ProtoWriter.WriteSingle(maxEnergyCap, writer);
    }
    // State and Gender travel as plain Variant int32 values. A negative value therefore takes ten
    // bytes, and a zero is left for the reader's default.
    int state = value.State;
    if (state != 0) {
      ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
      ProtoWriter.WriteInt32(state, writer);
    }
    float stress = value.Stress;
    if (stress != 0) {
      ProtoWriter.WriteFieldHeader(5, WireType.Fixed32, writer);
      ProtoWriter.WriteSingle(stress, writer);
    }
    int gender = value.Gender;
    if (gender != 0) {
      ProtoWriter.WriteFieldHeader(6, WireType.Variant, writer);
      ProtoWriter.WriteInt32(gender, writer);
    }
  }
}
