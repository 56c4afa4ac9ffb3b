/*
 * Converts the battle-start handshake packets and the battle-state dump packets to and from
 * protobuf wire format by hand, with one Write and one Read method per packet type.
 * SynchronizeBattleStartPacket acts as a polymorphic base: its writer tests the runtime type and
 * nests the matching subtype under field 101, 102 or 103, and its reader follows that field number
 * to pick the concrete type. The subtype Write/Read pairs handle their own fields, and each one is
 * called inside a StartSubItem/EndSubItem bracket opened by the base method. Every reader takes an
 * optional existing instance, merges incoming fields into it, and creates and registers one with
 * NoteObject only when none was passed. Default values (zero ints, Guid.Empty, null references)
 * are never written, so readers leave those properties as the fresh instance has them.
 */
using System;
using System.Collections.Generic;
using pb = global::ProtoBuf;

#pragma warning disable 675, 168, 491, 612, 672

public sealed partial class PacketSerializer : global::ProtoBuf.Meta.TypeModel {
  /// <summary>
  /// Serializes the base packet by delegating to the concrete subtype's writer. The base type
  /// itself contributes no fields, so a plain SynchronizeBattleStartPacket produces an empty
  /// message.
  /// </summary>
  private static void WriteSynchronizeBattleStartPacket(global::Apocalypse.Services.Network.SynchronizeBattleStartPacket c, global::ProtoBuf.ProtoWriter d) {
    global::Apocalypse.Services.Network.ReadyToStartBattlePacket typeHelper0;
    global::Apocalypse.Services.Network.AllPlayersReadyToStartBattlePacket typeHelper1;
    global::Apocalypse.Services.Network.BattleStartFailedPacket typeHelper2;
    if ((typeHelper0 = c as global::Apocalypse.Services.Network.ReadyToStartBattlePacket) != null) {
      // Field 101 with WireType.String makes the subtype a length-prefixed nested message. The
      // number must match case 101 in ReadSynchronizeBattleStartPacket, or a reader will not
      // recognise the subtype.
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(101, global::ProtoBuf.WireType.String, d);
      // The token ties this StartSubItem to the EndSubItem below; each bracket must be closed with
      // its own token so the nested length is written correctly.
      var token2 = global::ProtoBuf.ProtoWriter.StartSubItem(null, d);
      WriteReadyToStartBattlePacket(typeHelper0, d);
      global::ProtoBuf.ProtoWriter.EndSubItem(token2, d);
    }
    else if ((typeHelper1 = c as global::Apocalypse.Services.Network.AllPlayersReadyToStartBattlePacket) != null) {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(102, global::ProtoBuf.WireType.String, d);
      var token3 = global::ProtoBuf.ProtoWriter.StartSubItem(null, d);
      WriteAllPlayersReadyToStartBattlePacket(typeHelper1, d);
      global::ProtoBuf.ProtoWriter.EndSubItem(token3, d);
    }
    else if ((typeHelper2 = c as global::Apocalypse.Services.Network.BattleStartFailedPacket) != null) {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(103, global::ProtoBuf.WireType.String, d);
      var token4 = global::ProtoBuf.ProtoWriter.StartSubItem(null, d);
      WriteBattleStartFailedPacket(typeHelper2, d);
      global::ProtoBuf.ProtoWriter.EndSubItem(token4, d);
    }
    else if (c.GetType() != typeof(global::Apocalypse.Services.Network.SynchronizeBattleStartPacket)) {
      global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.SynchronizeBattleStartPacket), c.GetType());
    }
  }
  
  /// <summary>
  /// Rebuilds a base or subtype packet from the subtype fields. If an instance is passed in, it is
  /// kept or converted rather than replaced outright, and the method returns the object that ends
  /// up holding the data, which may differ from c.
  /// </summary>
  private static global::Apocalypse.Services.Network.SynchronizeBattleStartPacket ReadSynchronizeBattleStartPacket(global::Apocalypse.Services.Network.SynchronizeBattleStartPacket c, global::ProtoBuf.ProtoReader d) {
    int num;
    // ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
    // loop. Every positive number is dispatched to a case, including unknown ones.
    while ((num = d.ReadFieldHeader()) > 0)
    switch (num) {
      case 101: {
        // When an existing object is not yet the required subtype, a new subtype instance is
        // created and registered, and Merge moves the current contents into it. If c is null this
        // is skipped, and the subtype reader below creates the object itself.
        if (c != null && !(c is global::Apocalypse.Services.Network.ReadyToStartBattlePacket)) {
          global::Apocalypse.Services.Network.ReadyToStartBattlePacket typedValue3 = new global::Apocalypse.Services.Network.ReadyToStartBattlePacket();
          global::ProtoBuf.ProtoReader.NoteObject(typedValue3, d);
          c = (global::Apocalypse.Services.Network.SynchronizeBattleStartPacket)global::ProtoBuf.ProtoReader.Merge(d, c, typedValue3);
        }
        // When c is null this cast simply yields null, which ReadReadyToStartBattlePacket treats
        // as a request to allocate a new instance.
        var typedValue = (global::Apocalypse.Services.Network.ReadyToStartBattlePacket)c;
        var token5 = global::ProtoBuf.ProtoReader.StartSubItem(d);
        // c is reassigned from the return value because the subtype reader can return a newly
        // created object instead of the one passed in.
        c = ReadReadyToStartBattlePacket(typedValue, d);
        global::ProtoBuf.ProtoReader.EndSubItem(token5, d);
        break;
      }
      case 102: {
        if (c != null && !(c is global::Apocalypse.Services.Network.AllPlayersReadyToStartBattlePacket)) {
          global::Apocalypse.Services.Network.AllPlayersReadyToStartBattlePacket typedValue4 = new global::Apocalypse.Services.Network.AllPlayersReadyToStartBattlePacket();
          global::ProtoBuf.ProtoReader.NoteObject(typedValue4, d);
          c = (global::Apocalypse.Services.Network.SynchronizeBattleStartPacket)global::ProtoBuf.ProtoReader.Merge(d, c, typedValue4);
        }
        var typedValue = (global::Apocalypse.Services.Network.AllPlayersReadyToStartBattlePacket)c;
        var token6 = global::ProtoBuf.ProtoReader.StartSubItem(d);
        c = ReadAllPlayersReadyToStartBattlePacket(typedValue, d);
        global::ProtoBuf.ProtoReader.EndSubItem(token6, d);
        break;
      }
      case 103: {
        if (c != null && !(c is global::Apocalypse.Services.Network.BattleStartFailedPacket)) {
          global::Apocalypse.Services.Network.BattleStartFailedPacket typedValue5 = new global::Apocalypse.Services.Network.BattleStartFailedPacket();
          global::ProtoBuf.ProtoReader.NoteObject(typedValue5, d);
          c = (global::Apocalypse.Services.Network.SynchronizeBattleStartPacket)global::ProtoBuf.ProtoReader.Merge(d, c, typedValue5);
        }
        var typedValue = (global::Apocalypse.Services.Network.BattleStartFailedPacket)c;
        var token7 = global::ProtoBuf.ProtoReader.StartSubItem(d);
        c = ReadBattleStartFailedPacket(typedValue, d);
        global::ProtoBuf.ProtoReader.EndSubItem(token7, d);
        break;
      }
      // Unknown field numbers are skipped without error, but they still force an instance to
      // exist. A message with only unrecognised fields therefore yields a plain base packet
      // instead of null.
      default: {
        if (c == null) {
          var typedValue = new global::Apocalypse.Services.Network.SynchronizeBattleStartPacket();
          global::ProtoBuf.ProtoReader.NoteObject(typedValue, d);
          c = typedValue;
        }
        d.SkipField();
        break;
      }
    }
    // An empty message (no fields at all) also yields a fresh base instance, so callers never
    // receive null from this method.
    if (c == null) {
      var typedValue = new global::Apocalypse.Services.Network.SynchronizeBattleStartPacket();
      global::ProtoBuf.ProtoReader.NoteObject(typedValue, d);
      c = typedValue;
    }
    return c;
  }
  
  /// <summary>
  /// Writes the subtype's only field, PlayerId, as field 1. The type check rejects derived classes
  /// so their extra data is not silently dropped.
  /// </summary>
  private static void WriteReadyToStartBattlePacket(global::Apocalypse.Services.Network.ReadyToStartBattlePacket c, global::ProtoBuf.ProtoWriter d) {
    if (c != null && c.GetType() != typeof(global::Apocalypse.Services.Network.ReadyToStartBattlePacket)) {
      global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.ReadyToStartBattlePacket), c.GetType());
    }
    // Guid.Empty is left off the wire. On read the property is then never assigned and keeps
    // whatever value a new ReadyToStartBattlePacket holds.
    if (c.PlayerId != global::System.Guid.Empty) {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, d);
      global::ProtoBuf.BclHelpers.WriteGuid(c.PlayerId, d);
    }
  }
  
  /// <summary>
  /// Fills PlayerId from field 1 and skips any other field. A null c is replaced by a new
  /// registered instance the moment any field, or the end of input, is reached.
  /// </summary>
  private static global::Apocalypse.Services.Network.ReadyToStartBattlePacket ReadReadyToStartBattlePacket(global::Apocalypse.Services.Network.ReadyToStartBattlePacket c, global::ProtoBuf.ProtoReader d) {
    int num;
    while ((num = d.ReadFieldHeader()) > 0)
    switch (num) {
      case 1: {
        if (c == null) {
          var typedValue = new global::Apocalypse.Services.Network.ReadyToStartBattlePacket();
          global::ProtoBuf.ProtoReader.NoteObject(typedValue, d);
          c = typedValue;
        }
        // If field 1 occurs more than once, each occurrence overwrites the previous one, so the
        // last value wins.
        c.PlayerId = global::ProtoBuf.BclHelpers.ReadGuid(d);
        break;
      }
      default: {
        if (c == null) {
          var typedValue = new global::Apocalypse.Services.Network.ReadyToStartBattlePacket();
          global::ProtoBuf.ProtoReader.NoteObject(typedValue, d);
          c = typedValue;
        }
        d.SkipField();
        break;
      }
    }
    if (c == null) {
      var typedValue = new global::Apocalypse.Services.Network.ReadyToStartBattlePacket();
      global::ProtoBuf.ProtoReader.NoteObject(typedValue, d);
      c = typedValue;
    }
    return c;
  }
  
  /// <summary>
  /// Writes the two tick values as varint fields 2 and 3. Field 1 is not used by this type, and an
  /// incoming field 1 would be skipped by the reader.
  /// </summary>
  private static void WriteAllPlayersReadyToStartBattlePacket(global::Apocalypse.Services.Network.AllPlayersReadyToStartBattlePacket c, global::ProtoBuf.ProtoWriter d) {
    if (c != null && c.GetType() != typeof(global::Apocalypse.Services.Network.AllPlayersReadyToStartBattlePacket)) {
      global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.AllPlayersReadyToStartBattlePacket), c.GetType());
    }
    // Zero is treated as "not set" and omitted. For example, ServerTickToStart = 0 and
    // ServerTickToEnd = 500 produces only field 3.
    if (c.ServerTickToStart != default(int)) {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, d);
      global::ProtoBuf.ProtoWriter.WriteInt32(c.ServerTickToStart, d);
    }
    if (c.ServerTickToEnd != default(int)) {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, d);
      global::ProtoBuf.ProtoWriter.WriteInt32(c.ServerTickToEnd, d);
    }
  }
  
  /// <summary>
  /// Reads fields 2 and 3 into the tick properties. As in the other readers, unknown fields are
  /// skipped and an instance is always returned, even for empty input.
  /// </summary>
  private static global::Apocalypse.Services.Network.AllPlayersReadyToStartBattlePacket ReadAllPlayersReadyToStartBattlePacket(global::Apocalypse.Services.Network.AllPlayersReadyToStartBattlePacket c, global::ProtoBuf.ProtoReader d) {
    int num;
    while ((num = d.ReadFieldHeader()) > 0)
    switch (num) {
      case 2: {
        if (c == null) {
          var typedValue = new global::Apocalypse.Services.Network.AllPlayersReadyToStartBattlePacket();
          global::ProtoBuf.ProtoReader.NoteObject(typedValue, d);
          c = typedValue;
        }
        // ReadInt32 decodes the varint written by WriteInt32; the wire types must stay paired, or
        // the reader fails on the mismatch.
        c.ServerTickToStart = d.ReadInt32();
        break;
      }
      case 3: {
        if (c == null) {
          var typedValue = new global::Apocalypse.Services.Network.AllPlayersReadyToStartBattlePacket();
          global::ProtoBuf.ProtoReader.NoteObject(typedValue, d);
          c = typedValue;
        }
        c.ServerTickToEnd = d.ReadInt32();
        break;
      }
      default: {
        if (c == null) {
          var typedValue = new global::Apocalypse.Services.Network.AllPlayersReadyToStartBattlePacket();
          global::ProtoBuf.ProtoReader.NoteObject(typedValue, d);
          c = typedValue;
        }
        d.SkipField();
        break;
      }
    }
    if (c == null) {
      var typedValue = new global::Apocalypse.Services.Network.AllPlayersReadyToStartBattlePacket();
      global::ProtoBuf.ProtoReader.NoteObject(typedValue, d);
      c = typedValue;
    }
    return c;
  }
  
  /// <summary>
  /// Writes each Guid in MissingPlayers as its own field-1 entry instead of a packed block. A null
  /// array and an empty array both produce no output and cannot be told apart after a round trip.
  /// </summary>
  private static void WriteBattleStartFailedPacket(global::Apocalypse.Services.Network.BattleStartFailedPacket c, global::ProtoBuf.ProtoWriter d) {
    if (c != null && c.GetType() != typeof(global::Apocalypse.Services.Network.BattleStartFailedPacket)) {
      global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.BattleStartFailedPacket), c.GetType());
    }
    if (c.MissingPlayers != null) {
      for (int i = 0; i < c.MissingPlayers.Length; i ++) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, d);
        global::ProtoBuf.BclHelpers.WriteGuid(c.MissingPlayers[i], d);
      }
    }
  }
  
  /// <summary>
  /// Collects repeated field-1 Guids and appends them to any MissingPlayers array already present
  /// on c, instead of replacing it.
  /// </summary>
  private static global::Apocalypse.Services.Network.BattleStartFailedPacket ReadBattleStartFailedPacket(global::Apocalypse.Services.Network.BattleStartFailedPacket c, global::ProtoBuf.ProtoReader d) {
    int num;
    while ((num = d.ReadFieldHeader()) > 0)
    switch (num) {
      case 1: {
        if (c == null) {
          var typedValue = new global::Apocalypse.Services.Network.BattleStartFailedPacket();
          global::ProtoBuf.ProtoReader.NoteObject(typedValue, d);
          c = typedValue;
        }
        // The current field number is saved so the loop below can keep consuming consecutive
        // entries with that same number.
        int num2 = d.FieldNumber;
        global::System.Collections.Generic.List<global::System.Guid> tmp3 = new global::System.Collections.Generic.List<global::System.Guid>();
        do {
          tmp3.Add(global::ProtoBuf.BclHelpers.ReadGuid(d));
        } while (d.TryReadFieldHeader(num2));
        // Appends rather than overwrites. Example: c already has 2 Guids and 3 arrive, so a
        // 5-element array is built with the old ones at indexes 0–1 and the new ones at 2–4. A
        // later, non-adjacent run of field 1 repeats this and appends again.
        int index4 = c.MissingPlayers != null ? c.MissingPlayers.Length : 0;
        global::System.Guid[] array4 = new global::System.Guid[index4 + tmp3.Count];
        if (index4 != 0) c.MissingPlayers.CopyTo(array4, 0);
        tmp3.CopyTo(array4, index4);
        c.MissingPlayers = array4;
        break;
      }
      default: {
        if (c == null) {
          var typedValue = new global::Apocalypse.Services.Network.BattleStartFailedPacket();
          global::ProtoBuf.ProtoReader.NoteObject(typedValue, d);
          c = typedValue;
        }
        d.SkipField();
        break;
      }
    }
    if (c == null) {
      var typedValue = new global::Apocalypse.Services.Network.BattleStartFailedPacket();
      global::ProtoBuf.ProtoReader.NoteObject(typedValue, d);
      c = typedValue;
    }
    return c;
  }
  
  /// <summary>
  /// Writes the dump packet: EndTick as varint field 1, PlayerId and GameId as Guid fields 2 and 4,
  /// and each States element as a nested object in field 3. Defaults are omitted as elsewhere.
  /// </summary>
  private static void WriteDumpBattleStatePacket(global::Apocalypse.Services.Network.DumpBattleStatePacket c, global::ProtoBuf.ProtoWriter d) {
    if (c != null && c.GetType() != typeof(global::Apocalypse.Services.Network.DumpBattleStatePacket)) {
      global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.DumpBattleStatePacket), c.GetType());
    }
    if (c.EndTick != default(int)) {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, d);
      global::ProtoBuf.ProtoWriter.WriteInt32(c.EndTick, d);
    }
    if (c.PlayerId != global::System.Guid.Empty) {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, d);
      global::ProtoBuf.BclHelpers.WriteGuid(c.PlayerId, d);
    }
    if (c.States != null) {
      for (int i = 0; i < c.States.Length; i ++) {
        // Null elements are dropped, so the array shrinks on a round trip. For example, [a, null,
        // b] is written as two entries and read back as a 2-element array [a, b].
        if (c.States[i] == null) continue;
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, d);
        // Each state is length-prefixed and delegated to WriteATransportObject, so the state's own
        // layout is decided there and not in this method.
        var token5 = global::ProtoBuf.ProtoWriter.StartSubItem(c.States[i], d);
        WriteATransportObject(c.States[i], d);
        global::ProtoBuf.ProtoWriter.EndSubItem(token5, d);
      }
    }
    if (c.GameId != global::System.Guid.Empty) {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, d);
      global::ProtoBuf.BclHelpers.WriteGuid(c.GameId, d);
    }
  }
  
  /// <summary>
  /// Reads the dump packet's four fields, appending States entries to any array already on c, as
  /// ReadBattleStartFailedPacket does for MissingPlayers.
  /// </summary>
  private static global::Apocalypse.Services.Network.DumpBattleStatePacket ReadDumpBattleStatePacket(global::Apocalypse.Services.Network.DumpBattleStatePacket c, global::ProtoBuf.ProtoReader d) {
    int num;
    while ((num = d.ReadFieldHeader()) > 0)
    switch (num) {
      case 1: {
        if (c == null) {
          var typedValue = new global::Apocalypse.Services.Network.DumpBattleStatePacket();
          global::ProtoBuf.ProtoReader.NoteObject(typedValue, d);
          c = typedValue;
        }
        c.EndTick = d.ReadInt32();
        break;
      }
      case 2: {
        if (c == null) {
          var typedValue = new global::Apocalypse.Services.Network.DumpBattleStatePacket();
          global::ProtoBuf.ProtoReader.NoteObject(typedValue, d);
          c = typedValue;
        }
        c.PlayerId = global::ProtoBuf.BclHelpers.ReadGuid(d);
        break;
      }
      case 3: {
        if (c == null) {
          var typedValue = new global::Apocalypse.Services.Network.DumpBattleStatePacket();
          global::ProtoBuf.ProtoReader.NoteObject(typedValue, d);
          c = typedValue;
        }
        // Saving the field number lets consecutive field-3 entries be read in one pass; the first
        // entry uses the header already consumed by the outer loop.
        int num6 = d.FieldNumber;
        global::System.Collections.Generic.List<global::Apocalypse.Services.Network.ClientState> tmp7 = new global::System.Collections.Generic.List<global::Apocalypse.Services.Network.ClientState>();
        do {
          var token5 = global::ProtoBuf.ProtoReader.StartSubItem(d);
          // ReadATransportObject is given null so each element is newly created. The cast to
          // ClientState throws InvalidCastException if the nested data produced any other type.
          var typedValue = (global::Apocalypse.Services.Network.ClientState)ReadATransportObject(null, d);
          global::ProtoBuf.ProtoReader.EndSubItem(token5, d);
          tmp7.Add(typedValue);
        } while (d.TryReadFieldHeader(num6));
        // Same append scheme as MissingPlayers: existing elements are kept first, and the newly
        // read ones follow at index index8 onward.
        int index8 = c.States != null ? c.States.Length : 0;
        global::Apocalypse.Services.Network.ClientState[] array8 = new global::Apocalypse.Services.Network.ClientState[index8 + tmp7.Count];
        if (index8 != 0) c.States.CopyTo(array8, 0);
        tmp7.CopyTo(array8, index8);
        c.States = array8;
        break;
      }
      case 4: {
        if (c == null) {
          var typedValue = new global::Apocalypse.Services.Network.DumpBattleStatePacket();
          global::ProtoBuf.ProtoReader.NoteObject(typedValue, d);
          c = typedValue;
        }
        c.GameId = global::ProtoBuf.BclHelpers.ReadGuid(d);
        break;
      }
      default: {
        if (c == null) {
          var typedValue = new global::Apocalypse.Services.Network.DumpBattleStatePacket();
          global::ProtoBuf.ProtoReader.NoteObject(typedValue, d);
          c = typedValue;
        }
        d.SkipField();
        break;
      }
    }
    if (c == null) {
      var typedValue = new global::Apocalypse.Services.Network.DumpBattleStatePacket();
      global::ProtoBuf.ProtoReader.NoteObject(typedValue, d);
      c = typedValue;
    }
    return c;
  }
  
  /// <summary>
  /// Writes PlayerId and GameId as Guid fields 1 and 2, each omitted when it equals Guid.Empty.
  /// </summary>
  private static void WriteStartDumpingSessionPacket(global::Apocalypse.Services.Network.StartDumpingSessionPacket c, global::ProtoBuf.ProtoWriter d) {
    if (c != null && c.GetType() != typeof(global::Apocalypse.Services.Network.StartDumpingSessionPacket)) {
      global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.StartDumpingSessionPacket), c.GetType());
    }
    if (c.PlayerId != global::System.Guid.Empty) {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, d);
      global::ProtoBuf.BclHelpers.WriteGuid(c.PlayerId, d);
    }
    if (c.GameId != global::System.Guid.Empty) {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, d);
      global::ProtoBuf.BclHelpers.WriteGuid(c.GameId, d);
    }
  }
  
  /// <summary>
  /// Reads fields 1 and 2 into PlayerId and GameId, skipping unknown fields. Empty input returns a
  /// new registered instance.
  /// </summary>
  private static global::Apocalypse.Services.Network.StartDumpingSessionPacket ReadStartDumpingSessionPacket(global::Apocalypse.Services.Network.StartDumpingSessionPacket c, global::ProtoBuf.ProtoReader d) {
    int num;
    while ((num = d.ReadFieldHeader()) > 0)
    switch (num) {
      case 1: {
        if (c == null) {
          var typedValue = new global::Apocalypse.Services.Network.StartDumpingSessionPacket();
          global::ProtoBuf.ProtoReader.NoteObject(typedValue, d);
          c = typedValue;
        }
        c.PlayerId = global::ProtoBuf.BclHelpers.ReadGuid(d);
        break;
      }
      case 2: {
        if (c == null) {
          var typedValue = new global::Apocalypse.Services.Network.StartDumpingSessionPacket();
          global::ProtoBuf.ProtoReader.NoteObject(typedValue, d);
          c = typedValue;
        }
        c.GameId = global::ProtoBuf.BclHelpers.ReadGuid(d);
        break;
      }
      default: {
        if (c == null) {
          var typedValue = new global::Apocalypse.Services.Network.StartDumpingSessionPacket();
          global::ProtoBuf.ProtoReader.NoteObject(typedValue, d);
          c = typedValue;
        }
        d.SkipField();
        break;
      }
    }
    if (c == null) {
      var typedValue = new global::Apocalypse.Services.Network.StartDumpingSessionPacket();
      global::ProtoBuf.ProtoReader.NoteObject(typedValue, d);
      c = typedValue;
    }
    return c;
  }
  
  /// <summary>
  /// Writes the out-of-sync report. Fields 1, 2 and 5 hold nested tick objects, fields 3, 4 and 6
  /// hold Guids, and fields 7–10 hold strings. Only the writer for this packet is in this file.
  /// </summary>
  private static void WriteErrorStatesAreOutOfSyncPacket(global::Apocalypse.Services.Network.ErrorStatesAreOutOfSyncPacket c, global::ProtoBuf.ProtoWriter d) {
    if (c != null && c.GetType() != typeof(global::Apocalypse.Services.Network.ErrorStatesAreOutOfSyncPacket)) {
      global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.ErrorStatesAreOutOfSyncPacket), c.GetType());
    }
    // Tick and TickToCompare are written only when non-null, each as a length-prefixed sub-item
    // whose contents come from WriteATransportObject.
    if (c.Tick != null) {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, d);
      var token4 = global::ProtoBuf.ProtoWriter.StartSubItem(c.Tick, d);
      WriteATransportObject(c.Tick, d);
      global::ProtoBuf.ProtoWriter.EndSubItem(token4, d);
    }
    if (c.TickToCompare != null) {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, d);
      var token9 = global::ProtoBuf.ProtoWriter.StartSubItem(c.TickToCompare, d);
      WriteATransportObject(c.TickToCompare, d);
      global::ProtoBuf.ProtoWriter.EndSubItem(token9, d);
    }
    // Owner Guids follow the same rule as the other Guid properties: Guid.Empty is not written.
    if (c.TickOwner != global::System.Guid.Empty) {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, d);
      global::ProtoBuf.BclHelpers.WriteGuid(c.TickOwner, d);
    }
    if (c.TickOwnerToCompare != global::System.Guid.Empty) {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, d);
      global::ProtoBuf.BclHelpers.WriteGuid(c.TickOwnerToCompare, d);
    }
    // PreviousTicks uses the same repeated-entry layout as States: one field-5 header per element,
    // with null elements skipped.
    if (c.PreviousTicks != null) {
      for (int i = 0; i < c.PreviousTicks.Length; i ++) {
        if (c.PreviousTicks[i] == null) continue;
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, d);
        var token14 = global::ProtoBuf.ProtoWriter.StartSubItem(c.PreviousTicks[i], d);
        WriteATransportObject(c.PreviousTicks[i], d);
        global::ProtoBuf.ProtoWriter.EndSubItem(token14, d);
      }
    }
    if (c.GameId != global::System.Guid.Empty) {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.String, d);
      global::ProtoBuf.BclHelpers.WriteGuid(c.GameId, d);
    }
    // Strings are tested only for null. An empty string is still written as a zero-length field-7
    // value, so "" and null remain distinguishable on the wire.
    if (c.DifferentField != null) {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.String, d);
      global::ProtoBuf.ProtoWriter.WriteString(c.DifferentField, d);
    }
    if (c.Value1 != null) {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.String, d);
      global::ProtoBuf.ProtoWriter.WriteString(c.Value1, d);
    }
    if (c.Value2 != null) {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.String, d);
      global::ProtoBuf.ProtoWriter.WriteString(c.Value2, d);
    }
    if (c.Message != null) {
      global::ProtoBuf.ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.String, d);
      global::ProtoBuf.ProtoWriter.WriteString(c.Message, d);
    }
  }
}

#pragma warning restore 675, 168, 491, 612, 672
