/*
 * Converts a set of session and battle network packets to and from the protobuf wire format, using
 * protobuf-net's low-level ProtoWriter and ProtoReader directly. Write methods emit each property
 * that is not at its default under a fixed field number. Read methods loop over field headers,
 * assign the fields they recognise and skip the rest. A reader can merge into an instance it is
 * given, or build a new one and register it with NoteObject. MatchmakingPacket carries its subtype
 * SuccessfulMatchmakingPacket as nested field 101. Nested alliances, map data and player lists are
 * handed to sibling Write/Read methods between sub-item start and end tokens.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Apocalypse.Services.Network;
using ProtoBuf.Meta;

#pragma warning disable CS1591

partial class PacketSerializer
{
    /// <summary>
    /// Decodes a ChangeUnitWeaponPacket, with field 1 as the Unit string and field 2 as the Weapon
    /// string. If the caller passes an existing instance, the fields are merged into it, so any
    /// property absent from the stream keeps its current value.
    /// </summary>
    private static Apocalypse.Services.Network.ChangeUnitWeaponPacket ReadChangeUnitWeaponPacket(Apocalypse.Services.Network.ChangeUnitWeaponPacket instance, global::ProtoBuf.ProtoReader source)
    {
        int num;
        // ReadFieldHeader returns the next field number, or zero at the end of the message or of
        // the enclosing sub-item, which is what ends the loop.
        while ((num = source.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
            case 1:
                {
                    // The object is created only on the first field so that an instance supplied
                    // by the caller is reused; a newly created one is registered with the reader
                    // through NoteObject.
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.ChangeUnitWeaponPacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    string value = source.ReadString();
                    // A null string from the reader leaves Unit untouched instead of overwriting
                    // it.
                    if (value == null) continue;
                    // If field 1 occurs twice, the later value wins: "a" followed by "b" leaves
                    // Unit as "b".
                    instance.Unit = value;
                    continue;
                }
            case 2:
                {
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.ChangeUnitWeaponPacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    string value = source.ReadString();
                    if (value == null) continue;
                    instance.Weapon = value;
                    continue;
                }
            default:
                {
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.ChangeUnitWeaponPacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    // Unrecognised field numbers are skipped, not rejected, so a payload carrying
                    // extra fields still decodes into the known properties.
                    source.SkipField();
                    continue;
                }
            }
        }
        // Reached when no field was read and no instance was passed, for example on a zero-length
        // payload; the method therefore returns a default-constructed packet rather than null.
        if (instance == null)
        {
            instance = new Apocalypse.Services.Network.ChangeUnitWeaponPacket();
            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
        }
        return instance;
    }

    /// <summary>
    /// Encodes ClearChestPacket with Container as field 1; a null Container writes nothing, giving
    /// an empty payload, and the reader then leaves Container as constructed.
    /// </summary>
    private static void WriteClearChestPacket(Apocalypse.Services.Network.ClearChestPacket instance, global::ProtoBuf.ProtoWriter dest)
    {
        // Only the exact type is accepted; a derived instance is rejected through
        // ThrowUnexpectedSubtype instead of being written with just the base properties.
        if (instance.GetType() != typeof(Apocalypse.Services.Network.ClearChestPacket))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.ClearChestPacket), instance.GetType());
        }
        { string value = instance.Container;
        if (value == null) { } else
        {
            // The header must precede the value; WireType.String marks a length-prefixed payload,
            // which is how protobuf carries strings.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.ProtoWriter.WriteString(value, dest);
        } }
    }

    /// <summary>
    /// Reads ClearChestPacket, mapping field 1 to Container and skipping every other field number.
    /// </summary>
    private static Apocalypse.Services.Network.ClearChestPacket ReadClearChestPacket(Apocalypse.Services.Network.ClearChestPacket instance, global::ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
            case 1:
                {
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.ClearChestPacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    // If a null is returned, the continue below keeps any Container the instance
                    // already had.
                    string value = source.ReadString();
                    if (value == null) continue;
                    instance.Container = value;
                    continue;
                }
            default:
                {
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.ClearChestPacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    source.SkipField();
                    continue;
                }
            }
        }
        if (instance == null)
        {
            instance = new Apocalypse.Services.Network.ClearChestPacket();
            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
        }
        return instance;
    }

    /// <summary>
    /// The packet has no serialised properties, so apart from the type check nothing is written and
    /// the payload is empty.
    /// </summary>
    private static void WriteRequestRandomSynchronizationPacket(Apocalypse.Services.Network.RequestRandomSynchronizationPacket instance, global::ProtoBuf.ProtoWriter dest)
    {
        if (instance.GetType() != typeof(Apocalypse.Services.Network.RequestRandomSynchronizationPacket))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.RequestRandomSynchronizationPacket), instance.GetType());
        }
    }

    /// <summary>
    /// With no known fields, every header found is skipped; the loop only consumes input and, at
    /// most, creates the instance.
    /// </summary>
    private static Apocalypse.Services.Network.RequestRandomSynchronizationPacket ReadRequestRandomSynchronizationPacket(Apocalypse.Services.Network.RequestRandomSynchronizationPacket instance, global::ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            {
                if (instance == null)
                {
                    instance = new Apocalypse.Services.Network.RequestRandomSynchronizationPacket();
                    global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                }
                // SkipField must be called for each header read, otherwise the reader would be
                // left inside the field's data.
                source.SkipField();
                continue;
            }
        }
        // For the normal empty payload this is the path that produces the result.
        if (instance == null)
        {
            instance = new Apocalypse.Services.Network.RequestRandomSynchronizationPacket();
            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
        }
        return instance;
    }

    /// <summary>
    /// Encodes RandomSynchronizationResponsePacket with Seed as field 1.
    /// </summary>
    private static void WriteRandomSynchronizationResponsePacket(Apocalypse.Services.Network.RandomSynchronizationResponsePacket instance, global::ProtoBuf.ProtoWriter dest)
    {
        if (instance.GetType() != typeof(Apocalypse.Services.Network.RandomSynchronizationResponsePacket))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.RandomSynchronizationResponsePacket), instance.GetType());
        }
        { int value = instance.Seed;
        // Zero is the protobuf default and is not written, so for Seed 0 the reader never sees
        // field 1 and leaves Seed as constructed.
        if (value != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
            // Varint encoding: a seed of 300 takes two bytes, while any negative int32 is
            // sign-extended and takes ten.
            global::ProtoBuf.ProtoWriter.WriteInt32(value, dest);
        } else {} }
    }

    private static Apocalypse.Services.Network.RandomSynchronizationResponsePacket ReadRandomSynchronizationResponsePacket(Apocalypse.Services.Network.RandomSynchronizationResponsePacket instance, global::ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
            case 1:
                {
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.RandomSynchronizationResponsePacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    // Ints cannot be null, so the value is assigned without the null check used
                    // for strings.
                    int value = source.ReadInt32();
                    instance.Seed = value;
                    continue;
                }
            default:
                {
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.RandomSynchronizationResponsePacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    source.SkipField();
                    continue;
                }
            }
        }
        if (instance == null)
        {
            instance = new Apocalypse.Services.Network.RandomSynchronizationResponsePacket();
            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
        }
        return instance;
    }

    /// <summary>
    /// Encodes VerifyClientRandomPacket as CommandType (1, string), CommandTick (2), RandomValue
    /// (3) and PlayerId (4, Guid). Each is left out when null, 0 or Guid.Empty, so a packet with
    /// all defaults serialises to nothing.
    /// </summary>
    private static void WriteVerifyClientRandomPacket(Apocalypse.Services.Network.VerifyClientRandomPacket instance, global::ProtoBuf.ProtoWriter dest)
    {
        if (instance.GetType() != typeof(Apocalypse.Services.Network.VerifyClientRandomPacket))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.VerifyClientRandomPacket), instance.GetType());
        }
        { string value = instance.CommandType;
        if (value == null) { } else
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.ProtoWriter.WriteString(value, dest);
        } }
        { int value = instance.CommandTick;
        if (value != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(value, dest);
        } else {} }
        { int value = instance.RandomValue;
        if (value != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(value, dest);
        } else {} }
        { var value = instance.PlayerId;
        // Guid.Empty counts as the default and is omitted like a zero int.
        if (value == System.Guid.Empty) {} else
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest);
            // BclHelpers.WriteGuid writes the Guid as a length-delimited payload, which is why the
            // header uses WireType.String rather than a fixed-width type.
            global::ProtoBuf.BclHelpers.WriteGuid(value, dest);
        } }
    }

    /// <summary>
    /// Reads VerifyClientRandomPacket. Fields 1–4 map to CommandType, CommandTick, RandomValue and
    /// PlayerId, and anything else is skipped.
    /// </summary>
    private static Apocalypse.Services.Network.VerifyClientRandomPacket ReadVerifyClientRandomPacket(Apocalypse.Services.Network.VerifyClientRandomPacket instance, global::ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
            case 1:
                {
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.VerifyClientRandomPacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    string value = source.ReadString();
                    if (value == null) continue;
                    instance.CommandType = value;
                    continue;
                }
            case 2:
                {
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.VerifyClientRandomPacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    // An omitted field 2 is never seen here, so CommandTick 0 on the sender leaves
                    // the receiver's value as constructed or as the supplied instance held it.
                    int value = source.ReadInt32();
                    instance.CommandTick = value;
                    continue;
                }
            case 3:
                {
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.VerifyClientRandomPacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    int value = source.ReadInt32();
                    instance.RandomValue = value;
                    continue;
                }
            case 4:
                {
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.VerifyClientRandomPacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    // ReadGuid consumes the length-delimited payload that WriteGuid produced.
                    System.Guid value = global::ProtoBuf.BclHelpers.ReadGuid(source);
                    instance.PlayerId = value;
                    continue;
                }
            default:
                {
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.VerifyClientRandomPacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    source.SkipField();
                    continue;
                }
            }
        }
        if (instance == null)
        {
            instance = new Apocalypse.Services.Network.VerifyClientRandomPacket();
            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
        }
        return instance;
    }

    /// <summary>
    /// Encodes PlayerLeftBattleSessionPacket with GameId as field 1 and PlayerId as field 2, both
    /// as Guids, and skips either one when it is Guid.Empty.
    /// </summary>
    private static void WritePlayerLeftBattleSessionPacket(Apocalypse.Services.Network.PlayerLeftBattleSessionPacket instance, global::ProtoBuf.ProtoWriter dest)
    {
        if (instance.GetType() != typeof(Apocalypse.Services.Network.PlayerLeftBattleSessionPacket))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.PlayerLeftBattleSessionPacket), instance.GetType());
        }
        { var value = instance.GameId;
        if (value == System.Guid.Empty) {} else
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.BclHelpers.WriteGuid(value, dest);
        } }
        { var value = instance.PlayerId;
        if (value == System.Guid.Empty) {} else
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.BclHelpers.WriteGuid(value, dest);
        } }
    }

    /// <summary>
    /// Reads PlayerLeftBattleSessionPacket; the field order on the wire does not matter, since each
    /// header is dispatched on its number.
    /// </summary>
    private static Apocalypse.Services.Network.PlayerLeftBattleSessionPacket ReadPlayerLeftBattleSessionPacket(Apocalypse.Services.Network.PlayerLeftBattleSessionPacket instance, global::ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
            case 1:
                {
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.PlayerLeftBattleSessionPacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    System.Guid value = global::ProtoBuf.BclHelpers.ReadGuid(source);
                    instance.GameId = value;
                    continue;
                }
            case 2:
                {
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.PlayerLeftBattleSessionPacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    System.Guid value = global::ProtoBuf.BclHelpers.ReadGuid(source);
                    instance.PlayerId = value;
                    continue;
                }
            default:
                {
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.PlayerLeftBattleSessionPacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    source.SkipField();
                    continue;
                }
            }
        }
        if (instance == null)
        {
            instance = new Apocalypse.Services.Network.PlayerLeftBattleSessionPacket();
            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
        }
        return instance;
    }

    /// <summary>
    /// Encodes TempMessagePacket with Message as field 1; a null Message gives an empty payload.
    /// </summary>
    private static void WriteTempMessagePacket(Apocalypse.Services.Network.TempMessagePacket instance, global::ProtoBuf.ProtoWriter dest)
    {
        if (instance.GetType() != typeof(Apocalypse.Services.Network.TempMessagePacket))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.TempMessagePacket), instance.GetType());
        }
        { string value = instance.Message;
        if (value == null) { } else
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.ProtoWriter.WriteString(value, dest);
        } }
    }

    /// <summary>
    /// Reads TempMessagePacket. Field 1 sets Message, and a repeated field 1 overwrites it with the
    /// later string.
    /// </summary>
    private static Apocalypse.Services.Network.TempMessagePacket ReadTempMessagePacket(Apocalypse.Services.Network.TempMessagePacket instance, global::ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
            case 1:
                {
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.TempMessagePacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    string value = source.ReadString();
                    if (value == null) continue;
                    instance.Message = value;
                    continue;
                }
            default:
                {
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.TempMessagePacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    source.SkipField();
                    continue;
                }
            }
        }
        if (instance == null)
        {
            instance = new Apocalypse.Services.Network.TempMessagePacket();
            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
        }
        return instance;
    }

    /// <summary>
    /// MatchmakingPacket has no fields of its own, and its only wire content is the subtype. When
    /// the instance is a SuccessfulMatchmakingPacket, the subtype's fields are written inside a
    /// sub-item under field 101.
    /// </summary>
    private static void WriteMatchmakingPacket(Apocalypse.Services.Network.MatchmakingPacket instance, global::ProtoBuf.ProtoWriter dest)
    {
        if (instance is Apocalypse.Services.Network.SuccessfulMatchmakingPacket) {
            var tmp = ((Apocalypse.Services.Network.SuccessfulMatchmakingPacket)instance);
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(101, global::ProtoBuf.WireType.String, dest);
            // The token returned here must be passed to EndSubItem after the subtype's fields are
            // written; that call closes the length-prefixed field 101.
            var token = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
            WriteSuccessfulMatchmakingPacket(tmp, dest);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }  else {
            // Any subclass other than SuccessfulMatchmakingPacket is rejected. A plain
            // MatchmakingPacket passes the check and writes an empty payload.
            if (instance.GetType() != typeof(Apocalypse.Services.Network.MatchmakingPacket))
            {
                TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.MatchmakingPacket), instance.GetType());
            }
        }
    }
    
    /// <summary>
    /// Reads a MatchmakingPacket. If field 101 is present, the returned object is a
    /// SuccessfulMatchmakingPacket holding the nested fields; otherwise it is a plain
    /// MatchmakingPacket.
    /// </summary>
    private static Apocalypse.Services.Network.MatchmakingPacket ReadMatchmakingPacket(Apocalypse.Services.Network.MatchmakingPacket instance, global::ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 101:
                    // A base instance, either supplied by the caller or created by an earlier
                    // unknown field, is upgraded: a derived object is made and Merge carries the
                    // base instance's state into it, so the subtype's fields have somewhere to go.
                    if(instance!= null && !(instance is Apocalypse.Services.Network.SuccessfulMatchmakingPacket)) {
                        var derived = new Apocalypse.Services.Network.SuccessfulMatchmakingPacket();
                        global::ProtoBuf.ProtoReader.NoteObject(derived, source);
                        instance = (Apocalypse.Services.Network.MatchmakingPacket)ProtoReader.Merge(source, instance, derived);
                    }
                    // If instance is still null this cast yields null, and
                    // ReadSuccessfulMatchmakingPacket then creates and registers the object
                    // itself.
                    var tmp = ((Apocalypse.Services.Network.SuccessfulMatchmakingPacket)instance);

                    var token = global::ProtoBuf.ProtoReader.StartSubItem( source);

                    // The subtype reader runs bounded by the sub-item, so its loop ends at the end
                    // of field 101 rather than at the end of the outer message.
                    Apocalypse.Services.Network.SuccessfulMatchmakingPacket result = ReadSuccessfulMatchmakingPacket(tmp, source);
                    global::ProtoBuf.ProtoReader.EndSubItem(token, source);
                    // The derived object replaces instance, so a second field 101 merges into that
                    // same object instead of starting a new one.
                    instance = result; 
                    continue;
                default:
                    // An unknown field seen before any field 101 creates a base instance, which a
                    // later field 101 then upgrades through Merge.
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.MatchmakingPacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    source.SkipField();
                continue;
            }
        }
        if (instance == null)
        {
            instance = new Apocalypse.Services.Network.MatchmakingPacket();
            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
        }
        return instance;
    }

    /// <summary>
    /// Encodes SuccessfulMatchmakingPacket as PlayerAliances (1, nested), GameModeId (2, Guid),
    /// MapData (3, nested), GameId (4, Guid) and Players (5, repeated nested). Null references and
    /// Guid.Empty values are omitted.
    /// </summary>
    private static void WriteSuccessfulMatchmakingPacket(Apocalypse.Services.Network.SuccessfulMatchmakingPacket instance, global::ProtoBuf.ProtoWriter dest)
    {
        if (instance.GetType() != typeof(Apocalypse.Services.Network.SuccessfulMatchmakingPacket))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.SuccessfulMatchmakingPacket), instance.GetType());
        }
        { var value = instance.PlayerAliances;
        if (value == null) { } else
        {
            global::ProtoBuf.SubItemToken token;
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
            // The nested body is written by WriteBattlePlayerAliances between StartSubItem and
            // EndSubItem, which frame it as one length-prefixed field.
            token = global::ProtoBuf.ProtoWriter.StartSubItem(value, dest);
            WriteBattlePlayerAliances(value, dest);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        } }
        { var value = instance.GameModeId;
        if (value == System.Guid.Empty) {} else
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.BclHelpers.WriteGuid(value, dest);
        } }
        { var value = instance.MapData;
        if (value == null) { } else
        {
            global::ProtoBuf.SubItemToken token;
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
            // The same framing is used for MapData, whose body comes from WriteBattleMapData.
            token = global::ProtoBuf.ProtoWriter.StartSubItem(value, dest);
            WriteBattleMapData(value, dest);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        } }
        { var value = instance.GameId;
        if (value == System.Guid.Empty) {} else
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.BclHelpers.WriteGuid(value, dest);
        } }
        { List<Apocalypse.NetClient.Models.Game.PlayerInfo> list = instance.Players;
        // A null list and an empty list both write nothing, so the reader cannot tell them apart.
        if (list == null) { } else
        {
            var tmp__ = list;
            // Each player is written as its own field-5 entry, not as one packed block, and the
            // list order is kept on the wire.
            foreach (Apocalypse.NetClient.Models.Game.PlayerInfo value in tmp__)
            {
                global::ProtoBuf.SubItemToken token;
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, dest);
                token = global::ProtoBuf.ProtoWriter.StartSubItem(value, dest);
                // Each element goes through WriteATransportObject; the reader decodes it with
                // ReadATransportObject and casts it back to PlayerInfo.
                WriteATransportObject(value, dest);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
        } }
    }

    /// <summary>
    /// Reads SuccessfulMatchmakingPacket. Scalar Guid fields overwrite the current values, nested
    /// objects merge into the existing ones, and player entries are appended to the list.
    /// </summary>
    private static Apocalypse.Services.Network.SuccessfulMatchmakingPacket ReadSuccessfulMatchmakingPacket(Apocalypse.Services.Network.SuccessfulMatchmakingPacket instance, global::ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
            case 1:
                {
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.SuccessfulMatchmakingPacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    // The current PlayerAliances is passed in so that the nested data merges into
                    // it. A repeated field 1 therefore adds to the same object instead of
                    // replacing it.
                    var orig = instance.PlayerAliances;
                    var token = global::ProtoBuf.ProtoReader.StartSubItem(source);
                    var tmp = ReadBattlePlayerAliances(orig, source);
                    ProtoReader.EndSubItem(token, source);
                    var value = tmp;
                    // A null result leaves the existing PlayerAliances in place.
                    if (value != null)
                    {
                        instance.PlayerAliances = value;
                    }   
                    continue;
                }
            case 2:
                {
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.SuccessfulMatchmakingPacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    System.Guid value = global::ProtoBuf.BclHelpers.ReadGuid(source);
                    instance.GameModeId = value;
                    continue;
                }
            case 3:
                {
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.SuccessfulMatchmakingPacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    // MapData follows the same merge rule as PlayerAliances, with
                    // ReadBattleMapData decoding the nested body.
                    var orig = instance.MapData;
                    var token = global::ProtoBuf.ProtoReader.StartSubItem(source);
                    var tmp = ReadBattleMapData(orig, source);
                    ProtoReader.EndSubItem(token, source);
                    var value = tmp;
                    if (value != null)
                    {
                        instance.MapData = value;
                    }   
                    continue;
                }
            case 4:
                {
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.SuccessfulMatchmakingPacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    System.Guid value = global::ProtoBuf.BclHelpers.ReadGuid(source);
                    instance.GameId = value;
                    continue;
                }
            case 5:
                {
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.SuccessfulMatchmakingPacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    // The existing list is kept in __res so that it can be told apart from a new
                    // list created below.
                    List<Apocalypse.NetClient.Models.Game.PlayerInfo> tmp = instance.Players;
                    var __res = tmp;
                    if(tmp == null) { tmp = new List<Apocalypse.NetClient.Models.Game.PlayerInfo>(); }
                    // The field number is saved so that TryReadFieldHeader can pull in consecutive
                    // entries with the same number. A field 5 that appears later, after other
                    // fields, re-enters this case and appends to the same list.
                    var fieldNumber = source.FieldNumber;
                    do
                    {
                        var obj = tmp;
                        var token = global::ProtoBuf.ProtoReader.StartSubItem(source);
                        // Each element is read with null, so each is a fresh object; the explicit
                        // cast throws InvalidCastException if the decoded object is not a
                        // PlayerInfo.
                        var tmp2 = (Apocalypse.NetClient.Models.Game.PlayerInfo) ReadATransportObject(null, source);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, source);
                        var obj2 = tmp2;
                        obj.Add(obj2);
                    } while (source.TryReadFieldHeader(fieldNumber));
                    // If the existing list was reused, the items were appended in place and no
                    // assignment is needed. For example, an existing list of 3 plus 2 entries ends
                    // with 5 items and no assignment. With Players null, a new list holding the 2
                    // entries is assigned.
                    __res = __res == tmp ? null : tmp;
                    if (__res != null)
                    {
                        instance.Players = __res;
                    }   
                    continue;
                }
            default:
                {
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.SuccessfulMatchmakingPacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    source.SkipField();
                    continue;
                }
            }
        }
        if (instance == null)
        {
            instance = new Apocalypse.Services.Network.SuccessfulMatchmakingPacket();
            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
        }
        return instance;
    }

    /// <summary>
    /// Encodes BattleInvitationPacket as WhoInvites (1, Guid), InviteFriendId (2, Guid), GameMode
    /// (3, string) and StartInvitationTime (4, int64), leaving out each default value.
    /// </summary>
    private static void WriteBattleInvitationPacket(Apocalypse.Services.Network.BattleInvitationPacket instance, global::ProtoBuf.ProtoWriter dest)
    {
        if (instance.GetType() != typeof(Apocalypse.Services.Network.BattleInvitationPacket))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.BattleInvitationPacket), instance.GetType());
        }
        { var value = instance.WhoInvites;
        if (value == System.Guid.Empty) {} else
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.BclHelpers.WriteGuid(value, dest);
        } }
        { var value = instance.InviteFriendId;
        if (value == System.Guid.Empty) {} else
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.BclHelpers.WriteGuid(value, dest);
        } }
        { string value = instance.GameMode;
        if (value == null) { } else
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.ProtoWriter.WriteString(value, dest);
        } }
        { long value = instance.StartInvitationTime;
        // A StartInvitationTime of 0 is not sent, so a receiver cannot tell 0 from a missing
        // value.
        if (value != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, dest);
            // Written as a varint: 1000 takes two bytes, and larger magnitudes take more, up to
            // ten.
            global::ProtoBuf.ProtoWriter.WriteInt64(value, dest);
        } else {} }
    }

    /// <summary>
    /// Reads BattleInvitationPacket, dispatching fields 1–4 and skipping any others.
    /// </summary>
    private static Apocalypse.Services.Network.BattleInvitationPacket ReadBattleInvitationPacket(Apocalypse.Services.Network.BattleInvitationPacket instance, global::ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
            case 1:
                {
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.BattleInvitationPacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    System.Guid value = global::ProtoBuf.BclHelpers.ReadGuid(source);
                    instance.WhoInvites = value;
                    continue;
                }
            case 2:
                {
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.BattleInvitationPacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    System.Guid value = global::ProtoBuf.BclHelpers.ReadGuid(source);
                    instance.InviteFriendId = value;
                    continue;
                }
            case 3:
                {
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.BattleInvitationPacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    string value = source.ReadString();
                    if (value == null) continue;
                    instance.GameMode = value;
                    continue;
                }
            case 4:
                {
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.BattleInvitationPacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    // ReadInt64 matches the WriteInt64 varint on the sending side; reading this
                    // field as 32-bit could lose the high bits.
                    long value = source.ReadInt64();
                    instance.StartInvitationTime = value;
                    continue;
                }
            default:
                {
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.BattleInvitationPacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    source.SkipField();
                    continue;
                }
            }
        }
        if (instance == null)
        {
            instance = new Apocalypse.Services.Network.BattleInvitationPacket();
            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
        }
        return instance;
    }

    /// <summary>
    /// Encodes TickPacket with TickIndex as field 1. A TickIndex of 0 is omitted, so the first
    /// tick, if numbered 0, has an empty payload.
    /// </summary>
    private static void WriteTickPacket(Apocalypse.Services.Network.TickPacket instance, global::ProtoBuf.ProtoWriter dest)
    {
        if (instance.GetType() != typeof(Apocalypse.Services.Network.TickPacket))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.TickPacket), instance.GetType());
        }
        { int value = instance.TickIndex;
        if (value != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(value, dest);
        } else {} }
    }

    /// <summary>
    /// Reads TickPacket; when field 1 is absent, TickIndex keeps the value of the supplied or newly
    /// constructed instance.
    /// </summary>
    private static Apocalypse.Services.Network.TickPacket ReadTickPacket(Apocalypse.Services.Network.TickPacket instance, global::ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
            case 1:
                {
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.TickPacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    int value = source.ReadInt32();
                    // A repeated field 1 leaves the last TickIndex read.
                    instance.TickIndex = value;
                    continue;
                }
            default:
                {
                    if (instance == null)
                    {
                        instance = new Apocalypse.Services.Network.TickPacket();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    source.SkipField();
                    continue;
                }
            }
        }
        if (instance == null)
        {
            instance = new Apocalypse.Services.Network.TickPacket();
            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
        }
        return instance;
    }

}
