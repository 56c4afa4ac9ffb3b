/*
 * Serializes and deserializes a few game-state and debug packets, plus the AConfig hierarchy, in
 * protobuf wire format through protobuf-net's ProtoReader and ProtoWriter. Each Read method loops
 * over field headers, creates the packet on demand, and dispatches on the field number. Each Write
 * method emits only non-default fields. Nested objects are passed to ReadATransportObject or
 * WriteATransportObject inside StartSubItem/EndSubItem pairs, so the nested data stays inside its
 * own length-delimited block. WriteAConfig writes one subtype-specific block under field numbers
 * 100 to 113 before the base Id field.
 */
using System;
using System.Collections.Generic;
using Apocalypse.NetClient.Messages.Game;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Game;
using Apocalypse.Services.Network;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class PacketSerializer : TypeModel {
    /// <summary>
    /// Merges the incoming fields into the given packet, or into a new one when packet is null, and
    /// returns the result; the field numbers here match the packet's wire layout.
    /// </summary>
    private static ErrorStatesAreOutOfSyncPacket ReadErrorStatesAreOutOfSyncPacket(ErrorStatesAreOutOfSyncPacket packet, ProtoReader reader) {
        int field;
        // ReadFieldHeader returns 0 once the current message or sub-item is used up, which ends
        // the loop.
        while ((field = reader.ReadFieldHeader()) > 0) {
            // The instance is created only when the first field arrives and is registered with the
            // reader through NoteObject before any of its fields are filled.
            if (packet == null) {
                packet = new ErrorStatesAreOutOfSyncPacket();
                ProtoReader.NoteObject(packet, reader);
            }
            SubItemToken token;
            string text;
            switch (field) {
                case 1: {
                    // The existing Tick is passed in so that nested data merges into it rather
                    // than replacing it; EndSubItem must follow so the reader returns to the outer
                    // message's bounds.
                    token = ProtoReader.StartSubItem(reader);
                    DumpTickData tick = (DumpTickData)ReadATransportObject(packet.Tick, reader);
                    ProtoReader.EndSubItem(token, reader);
                    // A null result keeps the current value, so an absent or empty nested read
                    // never clears Tick.
                    if (tick != null) {
                        packet.Tick = tick;
                    }
                    break;
                }
                case 2: {
                    token = ProtoReader.StartSubItem(reader);
                    DumpTickData tickToCompare = (DumpTickData)ReadATransportObject(packet.TickToCompare, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (tickToCompare != null) {
                        packet.TickToCompare = tickToCompare;
                    }
                    break;
                }
                case 3:
                    packet.TickOwner = BclHelpers.ReadGuid(reader);
                    break;
                case 4:
                    packet.TickOwnerToCompare = BclHelpers.ReadGuid(reader);
                    break;
                case 5: {
                    // Field 5 is repeated: consecutive entries with the same number are read in
                    // one pass and appended after any ticks already in the array. For example, 2
                    // existing plus 3 read gives a merged array of 5, with the old ticks at
                    // indexes 0–1 and the new ones at 2–4.
                    DumpTickData[] existing = packet.PreviousTicks;
                    List<DumpTickData> items = new List<DumpTickData>();
                    int fieldNumber = reader.FieldNumber;
                    do {
                        token = ProtoReader.StartSubItem(reader);
                        // Null is passed so that each element is read into a fresh object instead
                        // of merging into an earlier one.
                        DumpTickData item = (DumpTickData)ReadATransportObject(null, reader);
                        ProtoReader.EndSubItem(token, reader);
                        items.Add(item);
                    } while (reader.TryReadFieldHeader(fieldNumber));
                    int existingLength = existing == null ? 0 : existing.Length;
                    DumpTickData[] merged = new DumpTickData[existingLength + items.Count];
                    if (existingLength != 0) {
                        existing.CopyTo(merged, 0);
                    }
                    items.CopyTo(merged, existingLength);
                    packet.PreviousTicks = merged;
                    break;
                }
                case 6:
                    packet.GameId = BclHelpers.ReadGuid(reader);
                    break;
                case 7:
                    text = reader.ReadString();
                    // A null string leaves the property unchanged, matching the null checks used
                    // for the nested fields.
                    if (text != null) {
                        packet.DifferentField = text;
                    }
                    break;
                case 8:
                    text = reader.ReadString();
                    if (text != null) {
                        packet.Value1 = text;
                    }
                    break;
                case 9:
                    text = reader.ReadString();
                    if (text != null) {
                        packet.Value2 = text;
                    }
                    break;
                case 10:
                    text = reader.ReadString();
                    if (text != null) {
                        packet.Message = text;
                    }
                    break;
                // Unknown field numbers are skipped instead of failing, so extra fields in a
                // message do not stop the read.
                default:
                    reader.SkipField();
                    break;
            }
        }
        // A message with no fields never enters the loop, yet the caller still gets an instance
        // when null was passed in.
        if (packet == null) {
            packet = new ErrorStatesAreOutOfSyncPacket();
            ProtoReader.NoteObject(packet, reader);
        }
        return packet;
    }

    /// <summary>
    /// Writes fields 1–3 in the same numbering that ReadDumpBattleRaycastPacket expects.
    /// </summary>
    private static void WriteDumpBattleRaycastPacket(DumpBattleRaycastPacket packet, ProtoWriter writer) {
        // Only the exact type is accepted; any subclass is passed to ThrowUnexpectedSubtype,
        // because this layout has no subtype fields.
        if (packet.GetType() != typeof(DumpBattleRaycastPacket)) {
            ThrowUnexpectedSubtype(typeof(DumpBattleRaycastPacket), packet.GetType());
        }
        Guid playerId = packet.PlayerId;
        // Guid.Empty is not written, so on read PlayerId is never assigned and keeps the value the
        // instance already had.
        if (playerId != Guid.Empty) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            BclHelpers.WriteGuid(playerId, writer);
        }
        Guid gameId = packet.GameId;
        if (gameId != Guid.Empty) {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            BclHelpers.WriteGuid(gameId, writer);
        }
        DumpRaycastData raycastData = packet.DumpRaycastData;
        if (raycastData != null) {
            ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
            // WireType.String marks a length-delimited field; the StartSubItem/EndSubItem pair
            // wraps the nested object's bytes under that length.
            SubItemToken token = ProtoWriter.StartSubItem(raycastData, writer);
            WriteATransportObject(raycastData, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }

    /// <summary>
    /// Merges fields 1–3 into the given or a newly created packet, mirroring
    /// WriteDumpBattleRaycastPacket.
    /// </summary>
    private static DumpBattleRaycastPacket ReadDumpBattleRaycastPacket(DumpBattleRaycastPacket packet, ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (packet == null) {
                packet = new DumpBattleRaycastPacket();
                ProtoReader.NoteObject(packet, reader);
            }
            switch (field) {
                case 1:
                    packet.PlayerId = BclHelpers.ReadGuid(reader);
                    break;
                case 2:
                    packet.GameId = BclHelpers.ReadGuid(reader);
                    break;
                case 3: {
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // Merges into the existing raycast data, and replaces it only when the nested
                    // read returns non-null.
                    DumpRaycastData raycastData = (DumpRaycastData)ReadATransportObject(packet.DumpRaycastData, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (raycastData != null) {
                        packet.DumpRaycastData = raycastData;
                    }
                    break;
                }
                default:
                    reader.SkipField();
                    break;
            }
        }
        if (packet == null) {
            packet = new DumpBattleRaycastPacket();
            ProtoReader.NoteObject(packet, reader);
        }
        return packet;
    }

    /// <summary>
    /// Writes the session as field 1 and each player as a separate field 2 entry; the exact-type
    /// check rejects subclasses as in the other writers.
    /// </summary>
    private static void WriteGameSessionStatePacket(GameSessionStatePacket packet, ProtoWriter writer) {
        if (packet.GetType() != typeof(GameSessionStatePacket)) {
            ThrowUnexpectedSubtype(typeof(GameSessionStatePacket), packet.GetType());
        }
        SubItemToken token;
        GameSession session = packet.GameSession;
        if (session != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            token = ProtoWriter.StartSubItem(session, writer);
            WriteATransportObject(session, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        List<PlayerInfo> players = packet.Players;
        // Both a null list and an empty list write nothing, so after a round trip the reader
        // cannot tell them apart.
        if (players != null) {
            foreach (PlayerInfo player in players) {
                ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                token = ProtoWriter.StartSubItem(player, writer);
                WriteATransportObject(player, writer);
                ProtoWriter.EndSubItem(token, writer);
            }
        }
    }

    /// <summary>
    /// Merges fields into the given or a new packet, reading field 2 as a repeated list of players.
    /// </summary>
    private static GameSessionStatePacket ReadGameSessionStatePacket(GameSessionStatePacket packet, ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (packet == null) {
                packet = new GameSessionStatePacket();
                ProtoReader.NoteObject(packet, reader);
            }
            SubItemToken token;
            switch (field) {
                case 1: {
                    token = ProtoReader.StartSubItem(reader);
                    GameSession session = (GameSession)ReadATransportObject(packet.GameSession, reader);
                    ProtoReader.EndSubItem(token, reader);
                    if (session != null) {
                        packet.GameSession = session;
                    }
                    break;
                }
                case 2: {
                    List<PlayerInfo> original = packet.Players;
                    // An existing list is reused and appended to. The property is assigned only
                    // when a new list had to be created, which the ReferenceEquals test below
                    // detects.
                    List<PlayerInfo> players = original ?? new List<PlayerInfo>();
                    int fieldNumber = reader.FieldNumber;
                    do {
                        token = ProtoReader.StartSubItem(reader);
                        // Each player is read into a new object because null is passed instead of
                        // an existing element.
                        PlayerInfo player = (PlayerInfo)ReadATransportObject(null, reader);
                        ProtoReader.EndSubItem(token, reader);
                        players.Add(player);
                    } while (reader.TryReadFieldHeader(fieldNumber));
                    if (!ReferenceEquals(original, players)) {
                        packet.Players = players;
                    }
                    break;
                }
                default:
                    reader.SkipField();
                    break;
            }
        }
        if (packet == null) {
            packet = new GameSessionStatePacket();
            ProtoReader.NoteObject(packet, reader);
        }
        return packet;
    }

    /// <summary>
    /// The is checks also match derived types, so the first matching branch wins. A class deriving
    /// from one of the listed types would be written under its ancestor's field number.
    /// </summary>
    private static void WriteAConfig(AConfig config, ProtoWriter writer) {
        SubItemToken token;
        if (config is ArmorConfig) {
            // Each subtype's own fields go into a length-delimited block under its number, from
            // 100 for ArmorConfig to 113 for WeaponConfig, followed by the base fields in the
            // outer message.
            ProtoWriter.WriteFieldHeader(100, WireType.String, writer);
            token = ProtoWriter.StartSubItem(null, writer);
            WriteArmorConfig((ArmorConfig)config, writer);
            ProtoWriter.EndSubItem(token, writer);
        } else if (config is EnemyWaveConfig) {
            ProtoWriter.WriteFieldHeader(101, WireType.String, writer);
            token = ProtoWriter.StartSubItem(null, writer);
            WriteEnemyWaveConfig((EnemyWaveConfig)config, writer);
            ProtoWriter.EndSubItem(token, writer);
        } else if (config is EntityUpgradeConfig) {
            ProtoWriter.WriteFieldHeader(102, WireType.String, writer);
            token = ProtoWriter.StartSubItem(null, writer);
            WriteEntityUpgradeConfig((EntityUpgradeConfig)config, writer);
            ProtoWriter.EndSubItem(token, writer);
        } else if (config is EventConfig) {
            ProtoWriter.WriteFieldHeader(103, WireType.String, writer);
            token = ProtoWriter.StartSubItem(null, writer);
            WriteEventConfig((EventConfig)config, writer);
            ProtoWriter.EndSubItem(token, writer);
        } else if (config is FocusPointConfig) {
            ProtoWriter.WriteFieldHeader(104, WireType.String, writer);
            token = ProtoWriter.StartSubItem(null, writer);
            WriteFocusPointConfig((FocusPointConfig)config, writer);
            ProtoWriter.EndSubItem(token, writer);
        } else if (config is HumanUnitConfig) {
            ProtoWriter.WriteFieldHeader(105, WireType.String, writer);
            token = ProtoWriter.StartSubItem(null, writer);
            WriteHumanUnitConfig((HumanUnitConfig)config, writer);
            ProtoWriter.EndSubItem(token, writer);
        } else if (config is InventoryConfig) {
            ProtoWriter.WriteFieldHeader(106, WireType.String, writer);
            token = ProtoWriter.StartSubItem(null, writer);
            WriteInventoryConfig((InventoryConfig)config, writer);
            ProtoWriter.EndSubItem(token, writer);
        } else if (config is ModificationConfig) {
            ProtoWriter.WriteFieldHeader(107, WireType.String, writer);
            token = ProtoWriter.StartSubItem(null, writer);
            WriteModificationConfig((ModificationConfig)config, writer);
            ProtoWriter.EndSubItem(token, writer);
        } else if (config is PowerupConfig) {
            ProtoWriter.WriteFieldHeader(108, WireType.String, writer);
            token = ProtoWriter.StartSubItem(null, writer);
            WritePowerupConfig((PowerupConfig)config, writer);
            ProtoWriter.EndSubItem(token, writer);
        } else if (config is RobotUnitConfig) {
            ProtoWriter.WriteFieldHeader(109, WireType.String, writer);
            token = ProtoWriter.StartSubItem(null, writer);
            WriteRobotUnitConfig((RobotUnitConfig)config, writer);
            ProtoWriter.EndSubItem(token, writer);
        } else if (config is SkillConfig) {
            ProtoWriter.WriteFieldHeader(110, WireType.String, writer);
            token = ProtoWriter.StartSubItem(null, writer);
            WriteSkillConfig((SkillConfig)config, writer);
            ProtoWriter.EndSubItem(token, writer);
        } else if (config is SkillEffectConfig) {
            ProtoWriter.WriteFieldHeader(111, WireType.String, writer);
            token = ProtoWriter.StartSubItem(null, writer);
            WriteSkillEffectConfig((SkillEffectConfig)config, writer);
            ProtoWriter.EndSubItem(token, writer);
        } else if (config is StructureConfig) {
            ProtoWriter.WriteFieldHeader(112, WireType.String, writer);
            token = ProtoWriter.StartSubItem(null, writer);
            WriteStructureConfig((StructureConfig)config, writer);
            ProtoWriter.EndSubItem(token, writer);
        } else if (config is WeaponConfig) {
            ProtoWriter.WriteFieldHeader(113, WireType.String, writer);
            token = ProtoWriter.StartSubItem(null, writer);
            WriteWeaponConfig((WeaponConfig)config, writer);
            ProtoWriter.EndSubItem(token, writer);
        } else if (config.GetType() != typeof(AConfig)) {
            ThrowUnexpectedSubtype(typeof(AConfig), config.GetType());
        }
        // Id goes out as field 1 after any subtype block; a null Id writes nothing.
        string id = config.Id;
        if (id != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoWriter.WriteString(id, writer);
        }
    }
}
