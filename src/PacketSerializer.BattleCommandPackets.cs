/*
 * Serializes and deserializes a family of battle command packets with protobuf-net, using
 * hand-written read and write routines for each class in the inheritance chain. Each subclass is
 * stored as a nested length-prefixed message under field 100 and up, inside its parent's message,
 * and the parent's own fields follow. For example, a SkillCommandPacket is written as
 * BattleCommandPacket field 100, holding BattlePlayerCommandPacket field 102, holding the skill
 * fields, followed by Units and then SendTick and ExecutionTick. Readers mirror this nesting and
 * can swap a base instance for a subtype partway through a message, so callers must use the
 * returned object.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class PacketSerializer : ProtoBuf.Meta.TypeModel {
    /// <summary>
    /// Writes the BattleCommandPacket level: at most one nested subtype message first, then the
    /// base tick fields. Field numbers 100 to 102 here only need to be unique within this level,
    /// because each nested message has its own numbering.
    /// </summary>
    private static void WriteBattleCommandPacket(Apocalypse.Services.Network.BattleCommandPacket packet, ProtoBuf.ProtoWriter writer) {
        // All three casts run up front, but only the one matching the branch taken below is used;
        // the others stay null.
        Apocalypse.Services.Network.BattlePlayerCommandPacket playerCommand = packet as Apocalypse.Services.Network.BattlePlayerCommandPacket;
        Apocalypse.Services.Network.ChangeUnitWeaponPacket changeWeapon = packet as Apocalypse.Services.Network.ChangeUnitWeaponPacket;
        Apocalypse.Services.Network.ClearChestPacket clearChest = packet as Apocalypse.Services.Network.ClearChestPacket;
        if (packet is Apocalypse.Services.Network.BattlePlayerCommandPacket) {
            // WireType.String marks a length-delimited entry, which is how protobuf encodes a
            // nested message.
            ProtoBuf.ProtoWriter.WriteFieldHeader(100, ProtoBuf.WireType.String, writer);
            // StartSubItem reserves the length prefix, and EndSubItem fills it in once the nested
            // writer returns, so each pair must stay balanced around exactly one nested write.
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
            WriteBattlePlayerCommandPacket(playerCommand, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        } else if (packet is Apocalypse.Services.Network.ChangeUnitWeaponPacket) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(101, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
            WriteChangeUnitWeaponPacket(changeWeapon, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        } else if (packet is Apocalypse.Services.Network.ClearChestPacket) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(102, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
            WriteClearChestPacket(clearChest, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        } else if (packet.GetType() != typeof(Apocalypse.Services.Network.BattleCommandPacket)) {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.BattleCommandPacket), packet.GetType());
        }
        // Zero is the protobuf default, so a tick of 0 is left out entirely; the reader then
        // leaves the property at its default, which round-trips as 0 when nothing else sets it.
        int sendTick = packet.SendTick;
        if (sendTick != 0) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(sendTick, writer);
        }
        int executionTick = packet.ExecutionTick;
        if (executionTick != 0) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
            ProtoBuf.ProtoWriter.WriteInt32(executionTick, writer);
        }
    }

    /// <summary>
    /// Reads one BattleCommandPacket level and returns either the passed instance, a new base
    /// instance, or a subtype instance built by a nested reader. Fields may arrive in any order, so
    /// a base object created for tick fields can later be upgraded to a subtype.
    /// </summary>
    private static Apocalypse.Services.Network.BattleCommandPacket ReadBattleCommandPacket(Apocalypse.Services.Network.BattleCommandPacket packet, ProtoBuf.ProtoReader reader) {
        int field;
        // ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
        // loop; fields keep being read until then.
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (field == 1) {
                // The instance is created lazily on the first field, so an incoming null stays
                // null until some data proves which type is needed.
                if (packet == null) {
                    Apocalypse.Services.Network.BattleCommandPacket created = new Apocalypse.Services.Network.BattleCommandPacket();
                    // NoteObject registers the new object with the reader so protobuf-net's
                    // reference tracking can find it; it must happen before the object is filled.
                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                    packet = created;
                }
                int value = reader.ReadInt32();
                packet.SendTick = value;
                continue;
            }
            if (field == 2) {
                if (packet == null) {
                    Apocalypse.Services.Network.BattleCommandPacket created = new Apocalypse.Services.Network.BattleCommandPacket();
                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                    packet = created;
                }
                int value = reader.ReadInt32();
                packet.ExecutionTick = value;
                continue;
            }
            if (field == 100) {
                // If tick fields came first, a plain BattleCommandPacket already exists; Merge
                // creates the subtype and copies the base fields already read into it, so SendTick
                // and ExecutionTick are not lost.
                if (packet != null && !(packet is Apocalypse.Services.Network.BattlePlayerCommandPacket)) {
                    Apocalypse.Services.Network.BattlePlayerCommandPacket subtype = new Apocalypse.Services.Network.BattlePlayerCommandPacket();
                    ProtoBuf.ProtoReader.NoteObject(subtype, reader);
                    packet = (Apocalypse.Services.Network.BattleCommandPacket)ProtoBuf.ProtoReader.Merge(reader, packet, subtype);
                }
                // When packet is still null here, the cast yields null and the nested reader
                // creates the subtype itself.
                Apocalypse.Services.Network.BattlePlayerCommandPacket playerCommand = (Apocalypse.Services.Network.BattlePlayerCommandPacket)packet;
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                Apocalypse.Services.Network.BattlePlayerCommandPacket result = ReadBattlePlayerCommandPacket(playerCommand, reader);
                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                // The nested reader may return a different object than it was given, so the
                // reference is replaced for any later fields and for the return value.
                packet = result;
                continue;
            }
            if (field == 101) {
                if (packet != null && !(packet is Apocalypse.Services.Network.ChangeUnitWeaponPacket)) {
                    Apocalypse.Services.Network.ChangeUnitWeaponPacket subtype = new Apocalypse.Services.Network.ChangeUnitWeaponPacket();
                    ProtoBuf.ProtoReader.NoteObject(subtype, reader);
                    packet = (Apocalypse.Services.Network.BattleCommandPacket)ProtoBuf.ProtoReader.Merge(reader, packet, subtype);
                }
                Apocalypse.Services.Network.ChangeUnitWeaponPacket changeWeapon = (Apocalypse.Services.Network.ChangeUnitWeaponPacket)packet;
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                Apocalypse.Services.Network.ChangeUnitWeaponPacket result = ReadChangeUnitWeaponPacket(changeWeapon, reader);
                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                packet = result;
                continue;
            }
            if (field == 102) {
                if (packet != null && !(packet is Apocalypse.Services.Network.ClearChestPacket)) {
                    Apocalypse.Services.Network.ClearChestPacket subtype = new Apocalypse.Services.Network.ClearChestPacket();
                    ProtoBuf.ProtoReader.NoteObject(subtype, reader);
                    packet = (Apocalypse.Services.Network.BattleCommandPacket)ProtoBuf.ProtoReader.Merge(reader, packet, subtype);
                }
                Apocalypse.Services.Network.ClearChestPacket clearChest = (Apocalypse.Services.Network.ClearChestPacket)packet;
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                Apocalypse.Services.Network.ClearChestPacket result = ReadClearChestPacket(clearChest, reader);
                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                packet = result;
                continue;
            }
            // Unknown field numbers are skipped, but an instance is still created so a message
            // containing only unknown data does not yield null.
            if (packet == null) {
                Apocalypse.Services.Network.BattleCommandPacket created = new Apocalypse.Services.Network.BattleCommandPacket();
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                packet = created;
            }
            reader.SkipField();
        }
        // An empty message reaches this point with no fields read, and it still deserializes to a
        // default BattleCommandPacket instead of null.
        if (packet == null) {
            Apocalypse.Services.Network.BattleCommandPacket created = new Apocalypse.Services.Network.BattleCommandPacket();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            packet = created;
        }
        // Callers must use this return value and not the argument, since Merge or a nested reader
        // may have replaced the object.
        return packet;
    }

    /// <summary>
    /// Writes the BattlePlayerCommandPacket level: one nested subtype message under field 100 to
    /// 104, then the Units list as field 1 of this level.
    /// </summary>
    private static void WriteBattlePlayerCommandPacket(Apocalypse.Services.Network.BattlePlayerCommandPacket packet, ProtoBuf.ProtoWriter writer) {
        Apocalypse.Services.Network.GotoOpenChestPacket openChest = packet as Apocalypse.Services.Network.GotoOpenChestPacket;
        Apocalypse.Services.Network.RepairWallPacket repairWall = packet as Apocalypse.Services.Network.RepairWallPacket;
        Apocalypse.Services.Network.SkillCommandPacket skillCommand = packet as Apocalypse.Services.Network.SkillCommandPacket;
        Apocalypse.Services.Network.PrototypeMoveCommandPacket moveCommand = packet as Apocalypse.Services.Network.PrototypeMoveCommandPacket;
        Apocalypse.Services.Network.PrototypeUnitAttackCommandPacket attackCommand = packet as Apocalypse.Services.Network.PrototypeUnitAttackCommandPacket;
        // Checks run in order and the first match wins, so only one subtype field is ever written
        // per packet.
        if (packet is Apocalypse.Services.Network.GotoOpenChestPacket) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(100, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
            WriteGotoOpenChestPacket(openChest, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        } else if (packet is Apocalypse.Services.Network.RepairWallPacket) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(101, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
            WriteRepairWallPacket(repairWall, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        } else if (packet is Apocalypse.Services.Network.SkillCommandPacket) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(102, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
            WriteSkillCommandPacket(skillCommand, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        } else if (packet is Apocalypse.Services.Network.PrototypeMoveCommandPacket) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(103, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
            WritePrototypeMoveCommandPacket(moveCommand, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        } else if (packet is Apocalypse.Services.Network.PrototypeUnitAttackCommandPacket) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(104, ProtoBuf.WireType.String, writer);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
            WritePrototypeUnitAttackCommandPacket(attackCommand, writer);
            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
        } else if (packet.GetType() != typeof(Apocalypse.Services.Network.BattlePlayerCommandPacket)) {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.BattlePlayerCommandPacket), packet.GetType());
        }
        // Units is a repeated string field written as separate field 1 entries, one per element; a
        // null array writes nothing.
        string[] units = packet.Units;
        if (units != null) {
            foreach (string unit in units) {
                // Null elements are skipped rather than written, so an array such as [a, null, b]
                // reads back as [a, b] with a shorter length.
                if (unit != null) {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                    ProtoBuf.ProtoWriter.WriteString(unit, writer);
                }
            }
        }
    }

    /// <summary>
    /// Reads the BattlePlayerCommandPacket level. It follows the same lazy-create,
    /// merge-into-subtype and skip-unknown rules as ReadBattleCommandPacket, and it also collects
    /// Units.
    /// </summary>
    private static Apocalypse.Services.Network.BattlePlayerCommandPacket ReadBattlePlayerCommandPacket(Apocalypse.Services.Network.BattlePlayerCommandPacket packet, ProtoBuf.ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (field == 1) {
                if (packet == null) {
                    Apocalypse.Services.Network.BattlePlayerCommandPacket created = new Apocalypse.Services.Network.BattlePlayerCommandPacket();
                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                    packet = created;
                }
                // Units already present on the instance are kept, and the new entries are appended
                // after them instead of replacing them.
                string[] existing = packet.Units;
                List<string> items = new List<string>();
                int fieldNumber = reader.FieldNumber;
                // The first string is read under the header already consumed, and
                // TryReadFieldHeader then takes each following header only while it repeats the
                // same field number, so consecutive Units entries are read in one pass.
                do {
                    items.Add(reader.ReadString());
                } while (reader.TryReadFieldHeader(fieldNumber));
                int existingLength;
                if (existing == null) {
                    existingLength = 0;
                } else {
                    existingLength = existing.Length;
                }
                // For example, with existing [a, b] and new items [c], combined has length 3 and
                // holds [a, b, c]; Units entries split by other fields take a second pass and are
                // appended again.
                string[] combined = new string[existingLength + items.Count];
                if (existingLength != 0) {
                    existing.CopyTo(combined, 0);
                }
                items.CopyTo(combined, existingLength);
                if (combined != null) {
                    packet.Units = combined;
                }
                continue;
            }
            // Same subtype upgrade as in the base reader: an instance created earlier for Units
            // becomes a GotoOpenChestPacket through Merge, keeping the Units already read.
            if (field == 100) {
                if (packet != null && !(packet is Apocalypse.Services.Network.GotoOpenChestPacket)) {
                    Apocalypse.Services.Network.GotoOpenChestPacket subtype = new Apocalypse.Services.Network.GotoOpenChestPacket();
                    ProtoBuf.ProtoReader.NoteObject(subtype, reader);
                    packet = (Apocalypse.Services.Network.BattlePlayerCommandPacket)ProtoBuf.ProtoReader.Merge(reader, packet, subtype);
                }
                Apocalypse.Services.Network.GotoOpenChestPacket openChest = (Apocalypse.Services.Network.GotoOpenChestPacket)packet;
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                Apocalypse.Services.Network.GotoOpenChestPacket result = ReadGotoOpenChestPacket(openChest, reader);
                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                packet = result;
                continue;
            }
            if (field == 101) {
                if (packet != null && !(packet is Apocalypse.Services.Network.RepairWallPacket)) {
                    Apocalypse.Services.Network.RepairWallPacket subtype = new Apocalypse.Services.Network.RepairWallPacket();
                    ProtoBuf.ProtoReader.NoteObject(subtype, reader);
                    packet = (Apocalypse.Services.Network.BattlePlayerCommandPacket)ProtoBuf.ProtoReader.Merge(reader, packet, subtype);
                }
                Apocalypse.Services.Network.RepairWallPacket repairWall = (Apocalypse.Services.Network.RepairWallPacket)packet;
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                Apocalypse.Services.Network.RepairWallPacket result = ReadRepairWallPacket(repairWall, reader);
                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                packet = result;
                continue;
            }
            if (field == 102) {
                if (packet != null && !(packet is Apocalypse.Services.Network.SkillCommandPacket)) {
                    Apocalypse.Services.Network.SkillCommandPacket subtype = new Apocalypse.Services.Network.SkillCommandPacket();
                    ProtoBuf.ProtoReader.NoteObject(subtype, reader);
                    packet = (Apocalypse.Services.Network.BattlePlayerCommandPacket)ProtoBuf.ProtoReader.Merge(reader, packet, subtype);
                }
                Apocalypse.Services.Network.SkillCommandPacket skillCommand = (Apocalypse.Services.Network.SkillCommandPacket)packet;
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                Apocalypse.Services.Network.SkillCommandPacket result = ReadSkillCommandPacket(skillCommand, reader);
                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                packet = result;
                continue;
            }
            if (field == 103) {
                if (packet != null && !(packet is Apocalypse.Services.Network.PrototypeMoveCommandPacket)) {
                    Apocalypse.Services.Network.PrototypeMoveCommandPacket subtype = new Apocalypse.Services.Network.PrototypeMoveCommandPacket();
                    ProtoBuf.ProtoReader.NoteObject(subtype, reader);
                    packet = (Apocalypse.Services.Network.BattlePlayerCommandPacket)ProtoBuf.ProtoReader.Merge(reader, packet, subtype);
                }
                Apocalypse.Services.Network.PrototypeMoveCommandPacket moveCommand = (Apocalypse.Services.Network.PrototypeMoveCommandPacket)packet;
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                Apocalypse.Services.Network.PrototypeMoveCommandPacket result = ReadPrototypeMoveCommandPacket(moveCommand, reader);
                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                packet = result;
                continue;
            }
            if (field == 104) {
                if (packet != null && !(packet is Apocalypse.Services.Network.PrototypeUnitAttackCommandPacket)) {
                    Apocalypse.Services.Network.PrototypeUnitAttackCommandPacket subtype = new Apocalypse.Services.Network.PrototypeUnitAttackCommandPacket();
                    ProtoBuf.ProtoReader.NoteObject(subtype, reader);
                    packet = (Apocalypse.Services.Network.BattlePlayerCommandPacket)ProtoBuf.ProtoReader.Merge(reader, packet, subtype);
                }
                Apocalypse.Services.Network.PrototypeUnitAttackCommandPacket attackCommand = (Apocalypse.Services.Network.PrototypeUnitAttackCommandPacket)packet;
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                Apocalypse.Services.Network.PrototypeUnitAttackCommandPacket result = ReadPrototypeUnitAttackCommandPacket(attackCommand, reader);
                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                packet = result;
                continue;
            }
            // Skipped fields still force an instance to exist, matching the base reader's
            // behaviour.
            if (packet == null) {
                Apocalypse.Services.Network.BattlePlayerCommandPacket created = new Apocalypse.Services.Network.BattlePlayerCommandPacket();
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                packet = created;
            }
            reader.SkipField();
        }
        // An empty nested message still returns a BattlePlayerCommandPacket, never null.
        if (packet == null) {
            Apocalypse.Services.Network.BattlePlayerCommandPacket created = new Apocalypse.Services.Network.BattlePlayerCommandPacket();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            packet = created;
        }
        return packet;
    }

    /// <summary>
    /// Writes the leaf GotoOpenChestPacket fields; it adds no nested subtype field.
    /// </summary>
    private static void WriteGotoOpenChestPacket(Apocalypse.Services.Network.GotoOpenChestPacket packet, ProtoBuf.ProtoWriter writer) {
        // Only the exact type is accepted, so a further subclass throws instead of being written
        // without its extra fields.
        if (packet.GetType() != typeof(Apocalypse.Services.Network.GotoOpenChestPacket)) {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.GotoOpenChestPacket), packet.GetType());
        }
        // A null Container is omitted, while an empty string is still written as a zero-length
        // entry.
        string container = packet.Container;
        if (container != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(container, writer);
        }
    }

    /// <summary>
    /// Reads the GotoOpenChestPacket fields into the given instance, creating one on the first
    /// field or at the end if none exists.
    /// </summary>
    private static Apocalypse.Services.Network.GotoOpenChestPacket ReadGotoOpenChestPacket(Apocalypse.Services.Network.GotoOpenChestPacket packet, ProtoBuf.ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (field == 1) {
                if (packet == null) {
                    Apocalypse.Services.Network.GotoOpenChestPacket created = new Apocalypse.Services.Network.GotoOpenChestPacket();
                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                    packet = created;
                }
                string value = reader.ReadString();
                // The property is only assigned for a non-null string, so an existing value is
                // never cleared to null by this reader.
                if (value != null) {
                    packet.Container = value;
                }
                continue;
            }
            if (packet == null) {
                Apocalypse.Services.Network.GotoOpenChestPacket created = new Apocalypse.Services.Network.GotoOpenChestPacket();
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                packet = created;
            }
            reader.SkipField();
        }
        if (packet == null) {
            Apocalypse.Services.Network.GotoOpenChestPacket created = new Apocalypse.Services.Network.GotoOpenChestPacket();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            packet = created;
        }
        return packet;
    }

    /// <summary>
    /// Writes the leaf RepairWallPacket: the exact-type check, then Wall as field 1 when not null.
    /// </summary>
    private static void WriteRepairWallPacket(Apocalypse.Services.Network.RepairWallPacket packet, ProtoBuf.ProtoWriter writer) {
        if (packet.GetType() != typeof(Apocalypse.Services.Network.RepairWallPacket)) {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.RepairWallPacket), packet.GetType());
        }
        string wall = packet.Wall;
        if (wall != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(wall, writer);
        }
    }

    /// <summary>
    /// Reads RepairWallPacket fields; an instance is created lazily, and unknown fields are skipped
    /// as in the other readers.
    /// </summary>
    private static Apocalypse.Services.Network.RepairWallPacket ReadRepairWallPacket(Apocalypse.Services.Network.RepairWallPacket packet, ProtoBuf.ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (field == 1) {
                if (packet == null) {
                    Apocalypse.Services.Network.RepairWallPacket created = new Apocalypse.Services.Network.RepairWallPacket();
                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                    packet = created;
                }
                string value = reader.ReadString();
                // Wall is only assigned for a non-null string, so an earlier value on a reused
                // instance survives a missing field.
                if (value != null) {
                    packet.Wall = value;
                }
                continue;
            }
            if (packet == null) {
                Apocalypse.Services.Network.RepairWallPacket created = new Apocalypse.Services.Network.RepairWallPacket();
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                packet = created;
            }
            reader.SkipField();
        }
        if (packet == null) {
            Apocalypse.Services.Network.RepairWallPacket created = new Apocalypse.Services.Network.RepairWallPacket();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            packet = created;
        }
        return packet;
    }

    /// <summary>
    /// Writes the leaf SkillCommandPacket: two floats as fixed 4-byte values, then the Skill
    /// string.
    /// </summary>
    private static void WriteSkillCommandPacket(Apocalypse.Services.Network.SkillCommandPacket packet, ProtoBuf.ProtoWriter writer) {
        if (packet.GetType() != typeof(Apocalypse.Services.Network.SkillCommandPacket)) {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.SkillCommandPacket), packet.GetType());
        }
        float posX = packet.PosX;
        // Both 0.0f and -0.0f compare equal to 0.0f, so either is omitted and reads back as the
        // default, while NaN is not equal to zero and is written.
        if (posX != 0.0f) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Fixed32, writer);
            ProtoBuf.ProtoWriter.WriteSingle(posX, writer);
        }
        float posY = packet.PosY;
        if (posY != 0.0f) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Fixed32, writer);
            ProtoBuf.ProtoWriter.WriteSingle(posY, writer);
        }
        string skill = packet.Skill;
        if (skill != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(skill, writer);
        }
    }

    /// <summary>
    /// Reads SkillCommandPacket fields 1 to 3 in any order; omitted coordinates keep the instance's
    /// current values.
    /// </summary>
    private static Apocalypse.Services.Network.SkillCommandPacket ReadSkillCommandPacket(Apocalypse.Services.Network.SkillCommandPacket packet, ProtoBuf.ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (field == 1) {
                if (packet == null) {
                    Apocalypse.Services.Network.SkillCommandPacket created = new Apocalypse.Services.Network.SkillCommandPacket();
                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                    packet = created;
                }
                // ReadSingle matches the Fixed32 wire type used by the writer; it reads four bytes
                // rather than a varint.
                float value = reader.ReadSingle();
                packet.PosX = value;
                continue;
            }
            if (field == 2) {
                if (packet == null) {
                    Apocalypse.Services.Network.SkillCommandPacket created = new Apocalypse.Services.Network.SkillCommandPacket();
                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                    packet = created;
                }
                float value = reader.ReadSingle();
                packet.PosY = value;
                continue;
            }
            if (field == 3) {
                if (packet == null) {
                    Apocalypse.Services.Network.SkillCommandPacket created = new Apocalypse.Services.Network.SkillCommandPacket();
                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                    packet = created;
                }
                string skill = reader.ReadString();
                if (skill != null) {
                    packet.Skill = skill;
                }
                continue;
            }
            if (packet == null) {
                Apocalypse.Services.Network.SkillCommandPacket created = new Apocalypse.Services.Network.SkillCommandPacket();
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                packet = created;
            }
            reader.SkipField();
        }
        if (packet == null) {
            Apocalypse.Services.Network.SkillCommandPacket created = new Apocalypse.Services.Network.SkillCommandPacket();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            packet = created;
        }
        return packet;
    }

    /// <summary>
    /// Writes the leaf PrototypeMoveCommandPacket: PosX and PosY as Fixed32 fields 1 and 2, each
    /// omitted when zero.
    /// </summary>
    private static void WritePrototypeMoveCommandPacket(Apocalypse.Services.Network.PrototypeMoveCommandPacket packet, ProtoBuf.ProtoWriter writer) {
        if (packet.GetType() != typeof(Apocalypse.Services.Network.PrototypeMoveCommandPacket)) {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.PrototypeMoveCommandPacket), packet.GetType());
        }
        float posX = packet.PosX;
        if (posX != 0.0f) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Fixed32, writer);
            ProtoBuf.ProtoWriter.WriteSingle(posX, writer);
        }
        float posY = packet.PosY;
        if (posY != 0.0f) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Fixed32, writer);
            ProtoBuf.ProtoWriter.WriteSingle(posY, writer);
        }
    }

    /// <summary>
    /// Reads PrototypeMoveCommandPacket; positions are assigned as read, and unknown fields are
    /// skipped after making sure an instance exists.
    /// </summary>
    private static Apocalypse.Services.Network.PrototypeMoveCommandPacket ReadPrototypeMoveCommandPacket(Apocalypse.Services.Network.PrototypeMoveCommandPacket packet, ProtoBuf.ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (field == 1) {
                if (packet == null) {
                    Apocalypse.Services.Network.PrototypeMoveCommandPacket created = new Apocalypse.Services.Network.PrototypeMoveCommandPacket();
                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                    packet = created;
                }
                float value = reader.ReadSingle();
                packet.PosX = value;
                continue;
            }
            if (field == 2) {
                if (packet == null) {
                    Apocalypse.Services.Network.PrototypeMoveCommandPacket created = new Apocalypse.Services.Network.PrototypeMoveCommandPacket();
                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                    packet = created;
                }
                float value = reader.ReadSingle();
                packet.PosY = value;
                continue;
            }
            if (packet == null) {
                Apocalypse.Services.Network.PrototypeMoveCommandPacket created = new Apocalypse.Services.Network.PrototypeMoveCommandPacket();
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                packet = created;
            }
            reader.SkipField();
        }
        if (packet == null) {
            Apocalypse.Services.Network.PrototypeMoveCommandPacket created = new Apocalypse.Services.Network.PrototypeMoveCommandPacket();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            packet = created;
        }
        return packet;
    }

    /// <summary>
    /// Writes the leaf PrototypeUnitAttackCommandPacket, which holds only TargetUnitId as field 1,
    /// omitted when null.
    /// </summary>
    private static void WritePrototypeUnitAttackCommandPacket(Apocalypse.Services.Network.PrototypeUnitAttackCommandPacket packet, ProtoBuf.ProtoWriter writer) {
        if (packet.GetType() != typeof(Apocalypse.Services.Network.PrototypeUnitAttackCommandPacket)) {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.PrototypeUnitAttackCommandPacket), packet.GetType());
        }
        string targetUnitId = packet.TargetUnitId;
        if (targetUnitId != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(targetUnitId, writer);
        }
    }

    /// <summary>
    /// Reads PrototypeUnitAttackCommandPacket; an empty message yields a new instance whose
    /// TargetUnitId keeps its default.
    /// </summary>
    private static Apocalypse.Services.Network.PrototypeUnitAttackCommandPacket ReadPrototypeUnitAttackCommandPacket(Apocalypse.Services.Network.PrototypeUnitAttackCommandPacket packet, ProtoBuf.ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (field == 1) {
                if (packet == null) {
                    Apocalypse.Services.Network.PrototypeUnitAttackCommandPacket created = new Apocalypse.Services.Network.PrototypeUnitAttackCommandPacket();
                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                    packet = created;
                }
                string value = reader.ReadString();
                if (value != null) {
                    packet.TargetUnitId = value;
                }
                continue;
            }
            if (packet == null) {
                Apocalypse.Services.Network.PrototypeUnitAttackCommandPacket created = new Apocalypse.Services.Network.PrototypeUnitAttackCommandPacket();
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                packet = created;
            }
            reader.SkipField();
        }
        if (packet == null) {
            Apocalypse.Services.Network.PrototypeUnitAttackCommandPacket created = new Apocalypse.Services.Network.PrototypeUnitAttackCommandPacket();
            ProtoBuf.ProtoReader.NoteObject(created, reader);
            packet = created;
        }
        return packet;
    }

    /// <summary>
    /// Writes the ChangeUnitWeaponPacket nested under BattleCommandPacket field 101: the exact-type
    /// check, then Unit and Weapon as string fields 1 and 2.
    /// </summary>
    private static void WriteChangeUnitWeaponPacket(Apocalypse.Services.Network.ChangeUnitWeaponPacket packet, ProtoBuf.ProtoWriter writer) {
        if (packet.GetType() != typeof(Apocalypse.Services.Network.ChangeUnitWeaponPacket)) {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.ChangeUnitWeaponPacket), packet.GetType());
        }
        // Each string is written only when not null, so a packet with neither set encodes as an
        // empty nested message.
        string unit = packet.Unit;
        if (unit != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(unit, writer);
        }
        string weapon = packet.Weapon;
        if (weapon != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
            ProtoBuf.ProtoWriter.WriteString(weapon, writer);
        }
    }

}
