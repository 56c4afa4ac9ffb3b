/*
 * Converts the battle-map message graph to and from the protocol buffers wire format using
 * protobuf-net's ProtoWriter and ProtoReader, with one static Write method and one Read method per
 * type. The Write methods emit only fields that hold non-default values, except coordinate
 * sub-messages, which are always written. Child messages are nested as length-delimited sub-items
 * between StartSubItem and EndSubItem. The Read methods loop over field headers until the reader
 * reports zero, create the target object on the first field or at the end, register it with
 * NoteObject, and skip unknown field numbers. Repeated fields are appended to any array already on
 * the object rather than replacing it, and the nesting runs from alliance lists through alliances,
 * players and units down to modified entities.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;
public sealed partial class PacketSerializer : TypeModel
{
    /// <summary>
    /// Decodes the enum from a varint. Raw 0, 1 and 2 map to NonActivated, IsBeingActivated and
    /// IsActivated. Any other number, such as 3 or -1, goes to ThrowEnumException, so an unknown
    /// state fails the read instead of being carried as an undefined enum value. The value
    /// parameter is never consulted; the result comes only from the wire.
    /// </summary>
    private static global::Apocalypse.Services.Network.ActivatableMechanismState ReadActivatableMechanismState(global::Apocalypse.Services.Network.ActivatableMechanismState value, ProtoReader reader)
    {
        global::Apocalypse.Services.Network.ActivatableMechanismState result = default(global::Apocalypse.Services.Network.ActivatableMechanismState);
        // The enum is read as a plain int32 varint, so its numbers on the wire must match the case
        // labels below exactly.
        int raw = reader.ReadInt32();
        switch (raw)
        {
            case 0: result = global::Apocalypse.Services.Network.ActivatableMechanismState.NonActivated; break;
            case 1: result = global::Apocalypse.Services.Network.ActivatableMechanismState.IsBeingActivated; break;
            case 2: result = global::Apocalypse.Services.Network.ActivatableMechanismState.IsActivated; break;
            default: reader.ThrowEnumException(typeof(global::Apocalypse.Services.Network.ActivatableMechanismState), raw); break;
        }
        return result;
    }

    /// <summary>
    /// Writes each non-null entry of Players as its own field 1 sub-message, so the array becomes a
    /// run of repeated fields. Null entries are dropped and a null array writes nothing, so an
    /// array of [a, null, b] reads back as two players.
    /// </summary>
    private static void WriteBattleAlianceData(global::Apocalypse.Services.Network.BattleAlianceData value, ProtoWriter writer)
    {
        // Only the exact type is accepted. A subclass instance is rejected through
        // ThrowUnexpectedSubtype before any of its fields are written, because the field layout
        // below covers only this type. Every class writer here starts with the same check.
        if (value.GetType() != typeof(global::Apocalypse.Services.Network.BattleAlianceData))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.BattleAlianceData), value.GetType());
        }
        global::Apocalypse.Services.Network.BattlePlayerData[] players = value.Players;
        if (players != null)
        {
            global::Apocalypse.Services.Network.BattlePlayerData[] items = players;
            foreach (global::Apocalypse.Services.Network.BattlePlayerData battlePlayerData in items)
            {
                if (battlePlayerData != null)
                {
                    // WireType.String is the length-delimited wire type used for every nested
                    // message here, not only for text. StartSubItem opens the nested body and
                    // EndSubItem closes it with the returned token, so the pair must stay balanced
                    // around the nested write.
                    ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                    // The element itself is handed to StartSubItem so the writer can notice an
                    // object that ends up containing itself.
                    SubItemToken token = ProtoWriter.StartSubItem(battlePlayerData, writer);
                    WriteBattlePlayerData(battlePlayerData, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
    }

    /// <summary>
    /// Reads fields until ReadFieldHeader returns zero at the end of the current sub-message or
    /// stream. Field 1 carries player sub-messages and every other field number is skipped. When
    /// value is null, the instance is created on the first field of any kind, or after the loop if
    /// the body was empty, so the method never returns null.
    /// </summary>
    private static global::Apocalypse.Services.Network.BattleAlianceData ReadBattleAlianceData(global::Apocalypse.Services.Network.BattleAlianceData value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (field == 1)
            {
                if (value == null)
                {
                    global::Apocalypse.Services.Network.BattleAlianceData battleAlianceData = new global::Apocalypse.Services.Network.BattleAlianceData();
                    // NoteObject registers the new instance with the reader before any of its
                    // nested fields are read, so the reader already knows the object while its
                    // children are decoded.
                    ProtoReader.NoteObject(battleAlianceData, reader);
                    value = battleAlianceData;
                }
                global::Apocalypse.Services.Network.BattlePlayerData[] players = value.Players;
                global::Apocalypse.Services.Network.BattlePlayerData[] merged;
                // Consecutive field 1 entries are gathered into a temporary list first, because
                // the final array size is unknown until the run ends.
                global::System.Collections.Generic.List<global::Apocalypse.Services.Network.BattlePlayerData> list = new global::System.Collections.Generic.List<global::Apocalypse.Services.Network.BattlePlayerData>();
                int fieldNumber = reader.FieldNumber;
                do
                {
                    // Each element is read into a fresh object by passing null to
                    // ReadBattlePlayerData. The sub-item token limits that call to the bytes of
                    // this one element.
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    global::Apocalypse.Services.Network.BattlePlayerData item = ReadBattlePlayerData(null, reader);
                    ProtoReader.EndSubItem(token, reader);
                    list.Add(item);
                }
                while (reader.TryReadFieldHeader(fieldNumber));
                global::Apocalypse.Services.Network.BattlePlayerData[] previous = players;
                int oldLength;
                if (players == null)
                {
                    oldLength = 0;
                }
                else
                {
                    global::Apocalypse.Services.Network.BattlePlayerData[] previousItems = previous;
                    oldLength = previousItems.Length;
                }
                // From here on fieldNumber holds the old array length. That length is both the
                // condition for copying old entries and the offset where new items start.
                fieldNumber = oldLength;
                // The merged array appends rather than replaces. With 2 existing players and a run
                // of 3, merged has length 5, the old entries at indexes 0 and 1 and the new ones
                // at 2 to 4. A later run in the same message is appended the same way.
                merged = new global::Apocalypse.Services.Network.BattlePlayerData[oldLength + list.Count];
                if (fieldNumber != 0)
                {
                    players.CopyTo(merged, 0);
                }
                list.CopyTo(merged, fieldNumber);
                if (merged != null)
                {
                    value.Players = merged;
                }
                continue;
            }
            else
            {
                // Unknown field numbers still create the instance before SkipField discards their
                // payload. A body made only of unrecognised fields therefore yields an empty
                // object rather than null.
                if (value == null)
                {
                    global::Apocalypse.Services.Network.BattleAlianceData battleAlianceData2 = new global::Apocalypse.Services.Network.BattleAlianceData();
                    ProtoReader.NoteObject(battleAlianceData2, reader);
                    value = battleAlianceData2;
                }
                reader.SkipField();
            }
        }
        // Reached when the body had no fields at all, for example a zero-length sub-message, so
        // callers still receive an instance.
        if (value == null)
        {
            global::Apocalypse.Services.Network.BattleAlianceData battleAlianceData3 = new global::Apocalypse.Services.Network.BattleAlianceData();
            ProtoReader.NoteObject(battleAlianceData3, reader);
            value = battleAlianceData3;
        }
        return value;
    }

    /// <summary>
    /// Writes Position as field 1 unconditionally and AppearTime as field 2 only when it is
    /// non-zero. An AppearTime of 0 travels as an absent field and reads back as whatever the
    /// reader's object already holds.
    /// </summary>
    private static void WriteBattleContainerToActivate(global::Apocalypse.Services.Network.BattleContainerToActivate value, ProtoWriter writer)
    {
        if (value.GetType() != typeof(global::Apocalypse.Services.Network.BattleContainerToActivate))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.BattleContainerToActivate), value.GetType());
        }
        global::Apocalypse.Services.Network.Coordinates position = value.Position;
        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
        // Position is opened with null in place of an instance, so nothing is handed to the
        // writer's self-containment check. Even when both coordinates are zero this produces a
        // field header followed by an empty body, since WriteCoordinates omits zero members.
        SubItemToken token = ProtoWriter.StartSubItem(null, writer);
        WriteCoordinates(position, writer);
        ProtoWriter.EndSubItem(token, writer);
        int appearTime = value.AppearTime;
        if (appearTime != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteInt32(appearTime, writer);
        }
    }

    /// <summary>
    /// Field 1 merges into the current Position, field 2 overwrites AppearTime, and any other
    /// number is skipped. The instance is created on demand exactly as in the alliance reader.
    /// </summary>
    private static global::Apocalypse.Services.Network.BattleContainerToActivate ReadBattleContainerToActivate(global::Apocalypse.Services.Network.BattleContainerToActivate value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        if (value == null)
                        {
                            global::Apocalypse.Services.Network.BattleContainerToActivate battleContainerToActivate = new global::Apocalypse.Services.Network.BattleContainerToActivate();
                            ProtoReader.NoteObject(battleContainerToActivate, reader);
                            value = battleContainerToActivate;
                        }
                        global::Apocalypse.Services.Network.Coordinates position = value.Position;
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        // ReadCoordinates starts from the existing Position and changes only the
                        // members present on the wire. The value it returns is what gets stored
                        // back through the setter.
                        global::Apocalypse.Services.Network.Coordinates coordinates = ReadCoordinates(position, reader);
                        ProtoReader.EndSubItem(token, reader);
                        global::Apocalypse.Services.Network.Coordinates coordinates2 = coordinates;
                        value.Position = coordinates2;
                        continue;
                    }
                case 2:
                    {
                        if (value == null)
                        {
                            global::Apocalypse.Services.Network.BattleContainerToActivate battleContainerToActivate2 = new global::Apocalypse.Services.Network.BattleContainerToActivate();
                            ProtoReader.NoteObject(battleContainerToActivate2, reader);
                            value = battleContainerToActivate2;
                        }
                        // A repeated field 2 simply overwrites the previous one, so the last
                        // AppearTime on the wire wins.
                        int appearTime = reader.ReadInt32();
                        value.AppearTime = appearTime;
                        continue;
                    }
            }
            if (value == null)
            {
                global::Apocalypse.Services.Network.BattleContainerToActivate battleContainerToActivate3 = new global::Apocalypse.Services.Network.BattleContainerToActivate();
                ProtoReader.NoteObject(battleContainerToActivate3, reader);
                value = battleContainerToActivate3;
            }
            reader.SkipField();
        }
        if (value == null)
        {
            global::Apocalypse.Services.Network.BattleContainerToActivate battleContainerToActivate4 = new global::Apocalypse.Services.Network.BattleContainerToActivate();
            ProtoReader.NoteObject(battleContainerToActivate4, reader);
            value = battleContainerToActivate4;
        }
        return value;
    }

    /// <summary>
    /// Emits Seed as field 1 when non-zero, each non-null container as a field 2 sub-message in
    /// array order, and SeedStr as field 3 when not null. An empty SeedStr is still written, since
    /// only null is tested.
    /// </summary>
    private static void WriteBattleMapData(global::Apocalypse.Services.Network.BattleMapData value, ProtoWriter writer)
    {
        if (value.GetType() != typeof(global::Apocalypse.Services.Network.BattleMapData))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.BattleMapData), value.GetType());
        }
        // Seed is an int32 varint, so a negative seed is sign-extended and takes ten bytes on the
        // wire, while small positive seeds take one or two.
        int seed = value.Seed;
        if (seed != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            ProtoWriter.WriteInt32(seed, writer);
        }
        global::Apocalypse.Services.Network.BattleContainerToActivate[] battleContainersToActivate = value.BattleContainersToActivate;
        if (battleContainersToActivate != null)
        {
            global::Apocalypse.Services.Network.BattleContainerToActivate[] items = battleContainersToActivate;
            foreach (global::Apocalypse.Services.Network.BattleContainerToActivate battleContainerToActivate in items)
            {
                if (battleContainerToActivate != null)
                {
                    // Containers go onto the wire in array order and the reader appends them in
                    // the order met, so order survives a round trip, except that null entries
                    // vanish.
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(battleContainerToActivate, writer);
                    WriteBattleContainerToActivate(battleContainerToActivate, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        string seedStr = value.SeedStr;
        if (seedStr != null)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
            ProtoWriter.WriteString(seedStr, writer);
        }
    }

    /// <summary>
    /// Handles field 1 as the int Seed, field 2 as container sub-messages appended to
    /// BattleContainersToActivate, and field 3 as SeedStr. Any other number is skipped once the
    /// instance exists.
    /// </summary>
    private static global::Apocalypse.Services.Network.BattleMapData ReadBattleMapData(global::Apocalypse.Services.Network.BattleMapData value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        if (value == null)
                        {
                            global::Apocalypse.Services.Network.BattleMapData battleMapData = new global::Apocalypse.Services.Network.BattleMapData();
                            ProtoReader.NoteObject(battleMapData, reader);
                            value = battleMapData;
                        }
                        int seed = reader.ReadInt32();
                        value.Seed = seed;
                        continue;
                    }
                case 2:
                    {
                        if (value == null)
                        {
                            global::Apocalypse.Services.Network.BattleMapData battleMapData2 = new global::Apocalypse.Services.Network.BattleMapData();
                            ProtoReader.NoteObject(battleMapData2, reader);
                            value = battleMapData2;
                        }
                        global::Apocalypse.Services.Network.BattleContainerToActivate[] battleContainersToActivate = value.BattleContainersToActivate;
                        global::Apocalypse.Services.Network.BattleContainerToActivate[] merged;
                        global::System.Collections.Generic.List<global::Apocalypse.Services.Network.BattleContainerToActivate> list = new global::System.Collections.Generic.List<global::Apocalypse.Services.Network.BattleContainerToActivate>();
                        int fieldNumber = reader.FieldNumber;
                        do
                        {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            // Each container is decoded into its own new object. Its Position and
                            // AppearTime start from the defaults of a freshly constructed
                            // container.
                            global::Apocalypse.Services.Network.BattleContainerToActivate item = ReadBattleContainerToActivate(null, reader);
                            ProtoReader.EndSubItem(token, reader);
                            list.Add(item);
                        }
                        while (reader.TryReadFieldHeader(fieldNumber));
                        global::Apocalypse.Services.Network.BattleContainerToActivate[] previous = battleContainersToActivate;
                        int oldLength;
                        if (battleContainersToActivate == null)
                        {
                            oldLength = 0;
                        }
                        else
                        {
                            global::Apocalypse.Services.Network.BattleContainerToActivate[] previousItems = previous;
                            oldLength = previousItems.Length;
                        }
                        fieldNumber = oldLength;
                        // Same append rule as for players. With no existing containers and a run
                        // of 4, the result is a new array of 4 filled entirely from the list at
                        // offset 0, and the copy of old entries is skipped.
                        merged = new global::Apocalypse.Services.Network.BattleContainerToActivate[oldLength + list.Count];
                        if (fieldNumber != 0)
                        {
                            battleContainersToActivate.CopyTo(merged, 0);
                        }
                        list.CopyTo(merged, fieldNumber);
                        if (merged != null)
                        {
                            value.BattleContainersToActivate = merged;
                        }
                        continue;
                    }
                case 3:
                    {
                        if (value == null)
                        {
                            global::Apocalypse.Services.Network.BattleMapData battleMapData3 = new global::Apocalypse.Services.Network.BattleMapData();
                            ProtoReader.NoteObject(battleMapData3, reader);
                            value = battleMapData3;
                        }
                        string seedStr = reader.ReadString();
                        // The null guard leaves an existing SeedStr in place if ReadString yields
                        // null. A non-null string, including an empty one, replaces it.
                        if (seedStr != null)
                        {
                            value.SeedStr = seedStr;
                        }
                        continue;
                    }
            }
            if (value == null)
            {
                global::Apocalypse.Services.Network.BattleMapData battleMapData4 = new global::Apocalypse.Services.Network.BattleMapData();
                ProtoReader.NoteObject(battleMapData4, reader);
                value = battleMapData4;
            }
            reader.SkipField();
        }
        if (value == null)
        {
            global::Apocalypse.Services.Network.BattleMapData battleMapData5 = new global::Apocalypse.Services.Network.BattleMapData();
            ProtoReader.NoteObject(battleMapData5, reader);
            value = battleMapData5;
        }
        return value;
    }

    /// <summary>
    /// Top of the alliance hierarchy. Each non-null BattleAlianceData in Aliances becomes a field 1
    /// sub-message whose body comes from WriteBattleAlianceData, which in turn nests its players.
    /// </summary>
    private static void WriteBattlePlayerAliances(global::Apocalypse.Services.Network.BattlePlayerAliances value, ProtoWriter writer)
    {
        if (value.GetType() != typeof(global::Apocalypse.Services.Network.BattlePlayerAliances))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.BattlePlayerAliances), value.GetType());
        }
        global::Apocalypse.Services.Network.BattleAlianceData[] aliances = value.Aliances;
        if (aliances != null)
        {
            global::Apocalypse.Services.Network.BattleAlianceData[] items = aliances;
            foreach (global::Apocalypse.Services.Network.BattleAlianceData battleAlianceData in items)
            {
                if (battleAlianceData != null)
                {
                    ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(battleAlianceData, writer);
                    WriteBattleAlianceData(battleAlianceData, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
    }

    /// <summary>
    /// Counterpart of the writer above. Consecutive field 1 entries are read through
    /// ReadBattleAlianceData into new alliances and appended to Aliances, while other field numbers
    /// are skipped once the instance exists.
    /// </summary>
    private static global::Apocalypse.Services.Network.BattlePlayerAliances ReadBattlePlayerAliances(global::Apocalypse.Services.Network.BattlePlayerAliances value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (field == 1)
            {
                if (value == null)
                {
                    global::Apocalypse.Services.Network.BattlePlayerAliances battlePlayerAliances = new global::Apocalypse.Services.Network.BattlePlayerAliances();
                    ProtoReader.NoteObject(battlePlayerAliances, reader);
                    value = battlePlayerAliances;
                }
                global::Apocalypse.Services.Network.BattleAlianceData[] aliances = value.Aliances;
                global::Apocalypse.Services.Network.BattleAlianceData[] merged;
                global::System.Collections.Generic.List<global::Apocalypse.Services.Network.BattleAlianceData> list = new global::System.Collections.Generic.List<global::Apocalypse.Services.Network.BattleAlianceData>();
                int fieldNumber = reader.FieldNumber;
                do
                {
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    global::Apocalypse.Services.Network.BattleAlianceData item = ReadBattleAlianceData(null, reader);
                    ProtoReader.EndSubItem(token, reader);
                    list.Add(item);
                }
                while (reader.TryReadFieldHeader(fieldNumber));
                global::Apocalypse.Services.Network.BattleAlianceData[] previous = aliances;
                int oldLength;
                if (aliances == null)
                {
                    oldLength = 0;
                }
                else
                {
                    global::Apocalypse.Services.Network.BattleAlianceData[] previousItems = previous;
                    oldLength = previousItems.Length;
                }
                fieldNumber = oldLength;
                // With a null Aliances and a run of 1, oldLength is 0, the copy of old entries is
                // skipped and the single alliance lands at index 0.
                merged = new global::Apocalypse.Services.Network.BattleAlianceData[oldLength + list.Count];
                if (fieldNumber != 0)
                {
                    aliances.CopyTo(merged, 0);
                }
                list.CopyTo(merged, fieldNumber);
                if (merged != null)
                {
                    value.Aliances = merged;
                }
                continue;
            }
            else
            {
                if (value == null)
                {
                    global::Apocalypse.Services.Network.BattlePlayerAliances battlePlayerAliances2 = new global::Apocalypse.Services.Network.BattlePlayerAliances();
                    ProtoReader.NoteObject(battlePlayerAliances2, reader);
                    value = battlePlayerAliances2;
                }
                reader.SkipField();
            }
        }
        // Empty-body case: a new instance is returned with Aliances left as its constructor set
        // it.
        if (value == null)
        {
            global::Apocalypse.Services.Network.BattlePlayerAliances battlePlayerAliances3 = new global::Apocalypse.Services.Network.BattlePlayerAliances();
            ProtoReader.NoteObject(battlePlayerAliances3, reader);
            value = battlePlayerAliances3;
        }
        return value;
    }

    /// <summary>
    /// Writes PlayerId as field 1 unless it equals Guid.Empty, units as repeated field 2, Core as
    /// field 3 only when true, and StartPosition as field 4 on every call. On the wire, a false
    /// Core and an empty id look the same as absent ones.
    /// </summary>
    private static void WriteBattlePlayerData(global::Apocalypse.Services.Network.BattlePlayerData value, ProtoWriter writer)
    {
        if (value.GetType() != typeof(global::Apocalypse.Services.Network.BattlePlayerData))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.BattlePlayerData), value.GetType());
        }
        Guid playerId = value.PlayerId;
        if (playerId != Guid.Empty)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            // BclHelpers.WriteGuid encodes the Guid as a small nested message, which is why the
            // header uses the length-delimited wire type.
            BclHelpers.WriteGuid(playerId, writer);
        }
        global::Apocalypse.Services.Network.BattleUnitData[] units = value.Units;
        if (units != null)
        {
            global::Apocalypse.Services.Network.BattleUnitData[] items = units;
            foreach (global::Apocalypse.Services.Network.BattleUnitData battleUnitData in items)
            {
                if (battleUnitData != null)
                {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(battleUnitData, writer);
                    WriteBattleUnitData(battleUnitData, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        // Only true is sent, so a reader that starts from a fresh object sees false for a player
        // whose Core was false.
        bool core = value.Core;
        if (core)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
            ProtoWriter.WriteBoolean(core, writer);
        }
        global::Apocalypse.Services.Network.Coordinates startPosition = value.StartPosition;
        ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
        // StartPosition is written even when its members are zero, in the same way as Position in
        // the container writer.
        SubItemToken token2 = ProtoWriter.StartSubItem(null, writer);
        WriteCoordinates(startPosition, writer);
        ProtoWriter.EndSubItem(token2, writer);
    }

    /// <summary>
    /// Decodes the four player fields. The Guid and Core overwrite, units are appended to the
    /// existing Units array, and StartPosition merges into the current value. Unknown field numbers
    /// are skipped.
    /// </summary>
    private static global::Apocalypse.Services.Network.BattlePlayerData ReadBattlePlayerData(global::Apocalypse.Services.Network.BattlePlayerData value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        if (value == null)
                        {
                            global::Apocalypse.Services.Network.BattlePlayerData battlePlayerData = new global::Apocalypse.Services.Network.BattlePlayerData();
                            ProtoReader.NoteObject(battlePlayerData, reader);
                            value = battlePlayerData;
                        }
                        // ReadGuid consumes the whole nested Guid message for field 1 and returns
                        // the decoded value.
                        Guid playerId = BclHelpers.ReadGuid(reader);
                        value.PlayerId = playerId;
                        continue;
                    }
                case 2:
                    {
                        if (value == null)
                        {
                            global::Apocalypse.Services.Network.BattlePlayerData battlePlayerData2 = new global::Apocalypse.Services.Network.BattlePlayerData();
                            ProtoReader.NoteObject(battlePlayerData2, reader);
                            value = battlePlayerData2;
                        }
                        global::Apocalypse.Services.Network.BattleUnitData[] units = value.Units;
                        global::Apocalypse.Services.Network.BattleUnitData[] merged;
                        global::System.Collections.Generic.List<global::Apocalypse.Services.Network.BattleUnitData> list = new global::System.Collections.Generic.List<global::Apocalypse.Services.Network.BattleUnitData>();
                        int fieldNumber = reader.FieldNumber;
                        do
                        {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            // Passing null makes ReadBattleUnitData build a new unit for each
                            // element. It returns an instance even for an empty body, so the list
                            // holds no null entries.
                            global::Apocalypse.Services.Network.BattleUnitData item = ReadBattleUnitData(null, reader);
                            ProtoReader.EndSubItem(token, reader);
                            list.Add(item);
                        }
                        while (reader.TryReadFieldHeader(fieldNumber));
                        global::Apocalypse.Services.Network.BattleUnitData[] previous = units;
                        int oldLength;
                        if (units == null)
                        {
                            oldLength = 0;
                        }
                        else
                        {
                            global::Apocalypse.Services.Network.BattleUnitData[] previousItems = previous;
                            oldLength = previousItems.Length;
                        }
                        fieldNumber = oldLength;
                        // Example: 3 units already present and 2 arriving gives an array of 5,
                        // with the new units at indexes 3 and 4.
                        merged = new global::Apocalypse.Services.Network.BattleUnitData[oldLength + list.Count];
                        if (fieldNumber != 0)
                        {
                            units.CopyTo(merged, 0);
                        }
                        list.CopyTo(merged, fieldNumber);
                        if (merged != null)
                        {
                            value.Units = merged;
                        }
                        continue;
                    }
                case 3:
                    {
                        if (value == null)
                        {
                            global::Apocalypse.Services.Network.BattlePlayerData battlePlayerData3 = new global::Apocalypse.Services.Network.BattlePlayerData();
                            ProtoReader.NoteObject(battlePlayerData3, reader);
                            value = battlePlayerData3;
                        }
                        // The writer only sends field 3 when Core is true, but a field 3 carrying
                        // false is still applied here and clears it.
                        bool core = reader.ReadBoolean();
                        value.Core = core;
                        continue;
                    }
                case 4:
                    {
                        if (value == null)
                        {
                            global::Apocalypse.Services.Network.BattlePlayerData battlePlayerData4 = new global::Apocalypse.Services.Network.BattlePlayerData();
                            ProtoReader.NoteObject(battlePlayerData4, reader);
                            value = battlePlayerData4;
                        }
                        global::Apocalypse.Services.Network.Coordinates startPosition = value.StartPosition;
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        // Members absent from the nested message keep their current StartPosition
                        // values. A body holding only Y = 7 over an existing (3, 4) yields (3, 7).
                        global::Apocalypse.Services.Network.Coordinates coordinates = ReadCoordinates(startPosition, reader);
                        ProtoReader.EndSubItem(token, reader);
                        global::Apocalypse.Services.Network.Coordinates coordinates2 = coordinates;
                        value.StartPosition = coordinates2;
                        continue;
                    }
            }
            if (value == null)
            {
                global::Apocalypse.Services.Network.BattlePlayerData battlePlayerData5 = new global::Apocalypse.Services.Network.BattlePlayerData();
                ProtoReader.NoteObject(battlePlayerData5, reader);
                value = battlePlayerData5;
            }
            reader.SkipField();
        }
        if (value == null)
        {
            global::Apocalypse.Services.Network.BattlePlayerData battlePlayerData6 = new global::Apocalypse.Services.Network.BattlePlayerData();
            ProtoReader.NoteObject(battlePlayerData6, reader);
            value = battlePlayerData6;
        }
        return value;
    }

    /// <summary>
    /// Writes UnitId as field 1 when not null, and each non-null ModifiedEntity as a field 2
    /// sub-message encoded by WriteModifiedEntity.
    /// </summary>
    private static void WriteBattleUnitData(global::Apocalypse.Services.Network.BattleUnitData value, ProtoWriter writer)
    {
        if (value.GetType() != typeof(global::Apocalypse.Services.Network.BattleUnitData))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.BattleUnitData), value.GetType());
        }
        string unitId = value.UnitId;
        if (unitId != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoWriter.WriteString(unitId, writer);
        }
        global::Apocalypse.Services.Network.ModifiedEntity[] modifiedEntities = value.ModifiedEntities;
        if (modifiedEntities != null)
        {
            global::Apocalypse.Services.Network.ModifiedEntity[] items = modifiedEntities;
            foreach (global::Apocalypse.Services.Network.ModifiedEntity modifiedEntity in items)
            {
                if (modifiedEntity != null)
                {
                    ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(modifiedEntity, writer);
                    WriteModifiedEntity(modifiedEntity, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
    }

    /// <summary>
    /// Reads UnitId from field 1 and appends field 2 entries to ModifiedEntities through
    /// ReadModifiedEntity, skipping any other field number.
    /// </summary>
    private static global::Apocalypse.Services.Network.BattleUnitData ReadBattleUnitData(global::Apocalypse.Services.Network.BattleUnitData value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        if (value == null)
                        {
                            global::Apocalypse.Services.Network.BattleUnitData battleUnitData = new global::Apocalypse.Services.Network.BattleUnitData();
                            ProtoReader.NoteObject(battleUnitData, reader);
                            value = battleUnitData;
                        }
                        string unitId = reader.ReadString();
                        // A null result leaves any UnitId already on the object untouched;
                        // otherwise the last field 1 on the wire wins.
                        if (unitId != null)
                        {
                            value.UnitId = unitId;
                        }
                        continue;
                    }
                case 2:
                    {
                        if (value == null)
                        {
                            global::Apocalypse.Services.Network.BattleUnitData battleUnitData2 = new global::Apocalypse.Services.Network.BattleUnitData();
                            ProtoReader.NoteObject(battleUnitData2, reader);
                            value = battleUnitData2;
                        }
                        global::Apocalypse.Services.Network.ModifiedEntity[] modifiedEntities = value.ModifiedEntities;
                        global::Apocalypse.Services.Network.ModifiedEntity[] merged;
                        global::System.Collections.Generic.List<global::Apocalypse.Services.Network.ModifiedEntity> list = new global::System.Collections.Generic.List<global::Apocalypse.Services.Network.ModifiedEntity>();
                        int fieldNumber = reader.FieldNumber;
                        do
                        {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            global::Apocalypse.Services.Network.ModifiedEntity item = ReadModifiedEntity(null, reader);
                            ProtoReader.EndSubItem(token, reader);
                            list.Add(item);
                        }
                        while (reader.TryReadFieldHeader(fieldNumber));
                        global::Apocalypse.Services.Network.ModifiedEntity[] previous = modifiedEntities;
                        int oldLength;
                        if (modifiedEntities == null)
                        {
                            oldLength = 0;
                        }
                        else
                        {
                            global::Apocalypse.Services.Network.ModifiedEntity[] previousItems = previous;
                            oldLength = previousItems.Length;
                        }
                        fieldNumber = oldLength;
                        // Append rule again: an existing array of 1 plus a run of 2 yields length
                        // 3, with the first entry kept at index 0.
                        merged = new global::Apocalypse.Services.Network.ModifiedEntity[oldLength + list.Count];
                        if (fieldNumber != 0)
                        {
                            modifiedEntities.CopyTo(merged, 0);
                        }
                        list.CopyTo(merged, fieldNumber);
                        if (merged != null)
                        {
                            value.ModifiedEntities = merged;
                        }
                        continue;
                    }
            }
            if (value == null)
            {
                global::Apocalypse.Services.Network.BattleUnitData battleUnitData3 = new global::Apocalypse.Services.Network.BattleUnitData();
                ProtoReader.NoteObject(battleUnitData3, reader);
                value = battleUnitData3;
            }
            reader.SkipField();
        }
        if (value == null)
        {
            global::Apocalypse.Services.Network.BattleUnitData battleUnitData4 = new global::Apocalypse.Services.Network.BattleUnitData();
            ProtoReader.NoteObject(battleUnitData4, reader);
            value = battleUnitData4;
        }
        return value;
    }

    /// <summary>
    /// Writes X and Y as varint fields 1 and 2, each only when non-zero, so (0, 5) produces just
    /// field 2 and (0, 0) an empty body. Unlike the class writers, it performs no null or subtype
    /// check.
    /// </summary>
    private static void WriteCoordinates(global::Apocalypse.Services.Network.Coordinates value, ProtoWriter writer)
    {
        int x = value.X;
        if (x != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            // WriteInt32 sign-extends negative numbers, so a coordinate of -1 costs ten bytes,
            // while one between 1 and 127 costs one.
            ProtoWriter.WriteInt32(x, writer);
        }
        int y = value.Y;
        if (y != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteInt32(y, writer);
        }
    }

    /// <summary>
    /// Updates the passed-in value field by field and returns it, so a field missing from the wire
    /// keeps the caller's starting value. A repeated field overwrites and unknown numbers are
    /// skipped. No instance is created or registered here.
    /// </summary>
    private static global::Apocalypse.Services.Network.Coordinates ReadCoordinates(global::Apocalypse.Services.Network.Coordinates value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        int x = reader.ReadInt32();
                        value.X = x;
                        continue;
                    }
                case 2:
                    {
                        int y = reader.ReadInt32();
                        value.Y = y;
                        continue;
                    }
            }
            reader.SkipField();
        }
        return value;
    }

    /// <summary>
    /// Each non-null slot becomes a field 1 sub-message, but its body is written by
    /// WriteATransportObject rather than by a slot-specific writer.
    /// </summary>
    private static void WriteInventory(global::Apocalypse.Services.Network.Inventory value, ProtoWriter writer)
    {
        if (value.GetType() != typeof(global::Apocalypse.Services.Network.Inventory))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.Inventory), value.GetType());
        }
        // A null Slots array writes nothing at all, which a reader cannot tell apart from an empty
        // array.
        global::Apocalypse.Services.Network.InventorySlot[] slots = value.Slots;
        if (slots != null)
        {
            global::Apocalypse.Services.Network.InventorySlot[] items = slots;
            foreach (global::Apocalypse.Services.Network.InventorySlot inventorySlot in items)
            {
                if (inventorySlot != null)
                {
                    ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(inventorySlot, writer);
                    WriteATransportObject(inventorySlot, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
    }

    /// <summary>
    /// Appends field 1 entries to Slots and skips other numbers, creating the Inventory on demand
    /// in the same way as the other readers.
    /// </summary>
    private static global::Apocalypse.Services.Network.Inventory ReadInventory(global::Apocalypse.Services.Network.Inventory value, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            if (field == 1)
            {
                if (value == null)
                {
                    global::Apocalypse.Services.Network.Inventory inventory = new global::Apocalypse.Services.Network.Inventory();
                    ProtoReader.NoteObject(inventory, reader);
                    value = inventory;
                }
                global::Apocalypse.Services.Network.InventorySlot[] slots = value.Slots;
                global::Apocalypse.Services.Network.InventorySlot[] merged;
                global::System.Collections.Generic.List<global::Apocalypse.Services.Network.InventorySlot> list = new global::System.Collections.Generic.List<global::Apocalypse.Services.Network.InventorySlot>();
                int fieldNumber = reader.FieldNumber;
                do
                {
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // ReadATransportObject returns its own declared type, so each result is cast
                    // through object to InventorySlot. If it returns an instance that is not an
                    // InventorySlot, the cast throws InvalidCastException and the read stops.
                    global::Apocalypse.Services.Network.InventorySlot item = (global::Apocalypse.Services.Network.InventorySlot)(object)ReadATransportObject(null, reader);
                    ProtoReader.EndSubItem(token, reader);
                    list.Add(item);
                }
                while (reader.TryReadFieldHeader(fieldNumber));
                global::Apocalypse.Services.Network.InventorySlot[] previous = slots;
                int oldLength;
                if (slots == null)
                {
                    oldLength = 0;
                }
                else
                {
                    global::Apocalypse.Services.Network.InventorySlot[] previousItems = previous;
                    oldLength = previousItems.Length;
                }
                fieldNumber = oldLength;
                // Example: 4 existing slots and a run of 1 gives 5 slots, with the new one last.
                merged = new global::Apocalypse.Services.Network.InventorySlot[oldLength + list.Count];
                if (fieldNumber != 0)
                {
                    slots.CopyTo(merged, 0);
                }
                list.CopyTo(merged, fieldNumber);
                if (merged != null)
                {
                    value.Slots = merged;
                }
                continue;
            }
            else
            {
                if (value == null)
                {
                    global::Apocalypse.Services.Network.Inventory inventory2 = new global::Apocalypse.Services.Network.Inventory();
                    ProtoReader.NoteObject(inventory2, reader);
                    value = inventory2;
                }
                reader.SkipField();
            }
        }
        if (value == null)
        {
            global::Apocalypse.Services.Network.Inventory inventory3 = new global::Apocalypse.Services.Network.Inventory();
            ProtoReader.NoteObject(inventory3, reader);
            value = inventory3;
        }
        return value;
    }

    /// <summary>
    /// Writes EntityId as field 1 when not null, UpgradeLevel as field 2 when non-zero, and each
    /// non-null SlotInEntity as a field 3 sub-message through WriteSlotInEntity, in that field
    /// order.
    /// </summary>
    private static void WriteModifiableEntity(global::Apocalypse.Services.Network.ModifiableEntity value, ProtoWriter writer)
    {
        if (value.GetType() != typeof(global::Apocalypse.Services.Network.ModifiableEntity))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.ModifiableEntity), value.GetType());
        }
        string entityId = value.EntityId;
        if (entityId != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoWriter.WriteString(entityId, writer);
        }
        int upgradeLevel = value.UpgradeLevel;
        // An UpgradeLevel of 0 is omitted, so level 0 leaves no trace on the wire.
        if (upgradeLevel != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteInt32(upgradeLevel, writer);
        }
        global::Apocalypse.Services.Network.SlotInEntity[] slots = value.Slots;
        if (slots != null)
        {
            global::Apocalypse.Services.Network.SlotInEntity[] items = slots;
            foreach (global::Apocalypse.Services.Network.SlotInEntity slotInEntity in items)
            {
                if (slotInEntity != null)
                {
                    // The slots are written back to back under one field number, so a reader using
                    // TryReadFieldHeader can collect them as a single run.
                    ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
                    SubItemToken token = ProtoWriter.StartSubItem(slotInEntity, writer);
                    WriteSlotInEntity(slotInEntity, writer);
                    ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
    }
}
