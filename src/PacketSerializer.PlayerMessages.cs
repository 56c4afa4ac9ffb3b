/*
 * Converts several network message types to and from the protobuf wire format through the
 * TypeModel base class. Each Write method rejects derived types and writes only non-default
 * fields. Each nested object is written as a length-delimited sub-item through
 * WriteATransportObject. Each Read method loops over field headers, creates its target on the
 * first field, registers it with NoteObject and skips field numbers it does not know. Every nested
 * read or write is wrapped in a paired StartSubItem and EndSubItem call. APlayerMessage is
 * polymorphic: fields 100 to 103 each carry one subtype, and the reader converts the object it is
 * building into the subtype that field names.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
public sealed partial class PacketSerializer : TypeModel {

    /// <summary>
    /// Builds or fills a SkillTransportData from the current message. c may be an existing instance
    /// to merge into: fields present in the stream overwrite its values, and absent fields keep
    /// them. The loop maps field numbers 1 to 16 onto properties and returns c, which is never null
    /// on exit.
    /// </summary>
    private static global::Apocalypse.Services.Network.SkillTransportData ReadSkillTransportData(global::Apocalypse.Services.Network.SkillTransportData c, ProtoBuf.ProtoReader d) {
        int _;
        // The loop ends when ReadFieldHeader returns 0, which marks the end of this message or
        // sub-item. Each case ends with continue, so the next header is read.
        while((_ = d.ReadFieldHeader()) > 0) {
            string z0;
            string z1;
            int z3;
            float z4;
            string[] z5;
            global::Apocalypse.Services.Network.SkillTransportData z6;
            global::Apocalypse.NetClient.Models.Config.ActivateTriggers z7;
            int z8;
            bool z9;
            float z10;
            float z11;
            bool z12;
            switch(_){
                case 1:
                    // The instance is created on the first field seen, and NoteObject registers it
                    // with the reader at once. Every case repeats this block, so the object exists
                    // whichever field comes first.
                    if(c == null) {
                        c = new global::Apocalypse.Services.Network.SkillTransportData();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    z0 = d.ReadString();
                    // A null string from ReadString leaves the previous SourceEventId in place
                    // rather than clearing it.
                    if(z0 != null) c.SourceEventId = z0;
                    continue;
                case 2:
                    if(c == null) {
                        c = new global::Apocalypse.Services.Network.SkillTransportData();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    z1 = d.ReadString();
                    if(z1 != null) c.TargetEventId = z1;
                    continue;
                case 3:
                    if(c == null) {
                        c = new global::Apocalypse.Services.Network.SkillTransportData();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    // Fields 3 and 8 share the scratch variable z3, and fields 4 to 7 share z4.
                    // Each value is stored in its property before the next read, so the sharing
                    // never mixes values.
                    z3 = d.ReadInt32();
                    c.AreaOfEffect = z3;
                    continue;
                case 4:
                    if(c == null) {
                        c = new global::Apocalypse.Services.Network.SkillTransportData();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    z4 = d.ReadSingle();
                    c.CastRadius = z4;
                    continue;
                case 5:
                    if(c == null) {
                        c = new global::Apocalypse.Services.Network.SkillTransportData();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    z4 = d.ReadSingle();
                    c.EffectRadius = z4;
                    continue;
                case 6:
                    if(c == null) {
                        c = new global::Apocalypse.Services.Network.SkillTransportData();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    z4 = d.ReadSingle();
                    c.CastTimeMinutes = z4;
                    continue;
                case 7:
                    if(c == null) {
                        c = new global::Apocalypse.Services.Network.SkillTransportData();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    z4 = d.ReadSingle();
                    c.CooldownMinutes = z4;
                    continue;
                case 8:
                    if(c == null) {
                        c = new global::Apocalypse.Services.Network.SkillTransportData();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    z3 = d.ReadInt32();
                    c.Mask = z3;
                    continue;
                case 9:
                    if(c == null) {
                        c = new global::Apocalypse.Services.Network.SkillTransportData();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    // Repeated strings arrive with one field header per element. The existing
                    // Effects array is kept and the new strings are appended after it, so merging
                    // into an object that already has effects extends the list instead of
                    // replacing it.
                    z5 = c.Effects;
                    List<string> obj12 = new List<string>();
                    // The field number is saved in _ so that TryReadFieldHeader consumes further
                    // headers only while they carry the same number, gathering the consecutive run
                    // into obj12. The do-while always reads at least one string, because a header
                    // for this field has already been read.
                    _ = d.FieldNumber;
                    do
                    obj12.Add(d.ReadString());
                    while(d.TryReadFieldHeader(_));
                    string[] obj13 = z5;
                    int obj14;
                    if(z5 == null) obj14 = 0;
                    else obj14 = obj13.Length;
                    // _ is reused here to hold the old array length, which becomes the offset
                    // where the new strings start.
                    _ = obj14;
                    // For example, with two existing effects and three new strings, obj14 is 2 and
                    // the new array has length 5. The old items land at indexes 0 and 1 and the
                    // new ones at 2 to 4. With no existing array, obj14 is 0, the copy of z5 is
                    // skipped and the list fills the array from index 0.
                    string[] obj15 = new string[obj14 + obj12.Count];
                    if(_ != 0) z5.CopyTo(obj15, 0);
                    obj12.CopyTo(obj15, _);
                    z5 = obj15;
                    if(z5 != null) c.Effects = z5;
                    continue;
                case 10:
                    if(c == null) {
                        c = new global::Apocalypse.Services.Network.SkillTransportData();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    z6 = c.SkillToTransform;
                    // A nested message is length-delimited. StartSubItem returns a token that must
                    // be passed to EndSubItem, so the two calls must stay paired around the nested
                    // read.
                    ProtoBuf.SubItemToken token0 = ProtoBuf.ProtoReader.StartSubItem(d);
                    // ReadATransportObject starts from the existing SkillToTransform, and the
                    // result is cast back to SkillTransportData. A null result leaves the property
                    // unchanged.
                    z6 = (global::Apocalypse.Services.Network.SkillTransportData)ReadATransportObject(z6, d);
                    ProtoBuf.ProtoReader.EndSubItem(token0, d);
                    if(z6 != null) c.SkillToTransform = z6;
                    continue;
                case 11:
                    if(c == null) {
                        c = new global::Apocalypse.Services.Network.SkillTransportData();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    z7 = c.ActivateTriggers;
                    token0 = ProtoBuf.ProtoReader.StartSubItem(d);
                    // ActivateTriggers has its own reader, which is also seeded with the current
                    // value.
                    z7 = ReadActivateTriggers(z7, d);
                    ProtoBuf.ProtoReader.EndSubItem(token0, d);
                    if(z7 != null) c.ActivateTriggers = z7;
                    continue;
                case 12:
                    if(c == null) {
                        c = new global::Apocalypse.Services.Network.SkillTransportData();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    z8 = d.ReadInt32();
                    c.NextTimeToUse = z8;
                    continue;
                case 13:
                    if(c == null) {
                        c = new global::Apocalypse.Services.Network.SkillTransportData();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    z9 = d.ReadBoolean();
                    c.UnitCanApplyWhenRunning = z9;
                    continue;
                case 14:
                    if(c == null) {
                        c = new global::Apocalypse.Services.Network.SkillTransportData();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    z10 = d.ReadSingle();
                    c.StartCooldown = z10;
                    continue;
                case 15:
                    if(c == null) {
                        c = new global::Apocalypse.Services.Network.SkillTransportData();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    z11 = d.ReadSingle();
                    c.EffectDelay = z11;
                    continue;
                case 16:
                    if(c == null) {
                        c = new global::Apocalypse.Services.Network.SkillTransportData();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    z12 = d.ReadBoolean();
                    c.IsToFindFreeNodeForTargetPosition = z12;
                    continue;
                // Unknown field numbers are passed over with SkipField. The instance is still
                // created, so a message holding only unknown fields yields an object.
                default:
                    if(c == null) {
                        c = new global::Apocalypse.Services.Network.SkillTransportData();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    d.SkipField();
                    continue;
            }
        }
        // An empty message reaches this point with no fields read, and a fresh default instance is
        // returned.
        if(c == null) {
            c = new global::Apocalypse.Services.Network.SkillTransportData();
            ProtoBuf.ProtoReader.NoteObject(c, d);
        }
        return c;
    }

    /// <summary>
    /// Writes a DumpRaycastData as fields 1 to 9 in field-number order. Values equal to their
    /// default (0, 0F or null) are left out, so a reader keeps whatever those properties already
    /// hold.
    /// </summary>
    private static void WriteDumpRaycastData(global::Apocalypse.Services.Network.DumpRaycastData c, ProtoBuf.ProtoWriter d) {
        // Only the exact type is accepted. A derived instance throws through
        // ThrowUnexpectedSubtype.
        if(c.GetType() != typeof(global::Apocalypse.Services.Network.DumpRaycastData)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.DumpRaycastData), c.GetType());
        int z0 = c.Index;
        if(z0 != 0) {
            // Integers use the Variant wire type, the protobuf varint encoding.
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.Variant, d);
            ProtoBuf.ProtoWriter.WriteInt32(z0, d);
        }
        global::Apocalypse.NetClient.Models.Data.Float3 z1 = c.StartPoint;
        if(z1 != null) {
            // Each Float3 is written as a length-delimited sub-item through WriteATransportObject.
            // The token from StartSubItem must be handed to the matching EndSubItem.
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.String, d);
            ProtoBuf.SubItemToken token0 = ProtoBuf.ProtoWriter.StartSubItem(z1, d);
            WriteATransportObject(z1, d);
            ProtoBuf.ProtoWriter.EndSubItem(token0, d);
        }
        global::Apocalypse.NetClient.Models.Data.Float3 z2 = c.Vector;
        if(z2 != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, WireType.String, d);
            ProtoBuf.SubItemToken token1 = ProtoBuf.ProtoWriter.StartSubItem(z2, d);
            WriteATransportObject(z2, d);
            ProtoBuf.ProtoWriter.EndSubItem(token1, d);
        }
        float z3 = c.MaxDistance;
        if(z3 != 0F) {
            // Floats use Fixed32, four bytes each, matching the ReadSingle calls in
            // ReadDumpRaycastData.
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, WireType.Fixed32, d);
            ProtoBuf.ProtoWriter.WriteSingle(z3, d);
        }
        global::Apocalypse.NetClient.Models.Data.Float3 z4 = c.HitInfoPoint;
        if(z4 != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(5, WireType.String, d);
            ProtoBuf.SubItemToken token2 = ProtoBuf.ProtoWriter.StartSubItem(z4, d);
            WriteATransportObject(z4, d);
            ProtoBuf.ProtoWriter.EndSubItem(token2, d);
        }
        global::Apocalypse.NetClient.Models.Data.Float3 z5 = c.HitInfoPosition;
        if(z5 != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(6, WireType.String, d);
            ProtoBuf.SubItemToken token3 = ProtoBuf.ProtoWriter.StartSubItem(z5, d);
            WriteATransportObject(z5, d);
            ProtoBuf.ProtoWriter.EndSubItem(token3, d);
        }
        string[] z6 = c.Entities;
        if(z6 != null) {
            // Each element gets its own field-7 header rather than a packed block, and null
            // elements are skipped. For example, ["a", null, "b"] is read back as ["a", "b"], with
            // the null gone and the indexes shifted.
            for(int i0 = 0; i0 < z6.Length; ++i0) {
                string s7 = z6[i0];
                if(s7 != null) {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(7, WireType.String, d);
                    ProtoBuf.ProtoWriter.WriteString(s7, d);
                }
            }
        }
        // Walls uses the same per-element scheme under field 8, and its null entries are dropped
        // the same way.
        string[] z8 = c.Walls;
        if(z8 != null) {
            for(int i1 = 0; i1 < z8.Length; ++i1) {
                string s9 = z8[i1];
                if(s9 != null) {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(8, WireType.String, d);
                    ProtoBuf.ProtoWriter.WriteString(s9, d);
                }
            }
        }
        int z10 = c.RaycastTypeIndex;
        if(z10 != 0) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(9, WireType.Variant, d);
            ProtoBuf.ProtoWriter.WriteInt32(z10, d);
        }
    }

    /// <summary>
    /// Reads the fields WriteDumpRaycastData produces. It creates and registers the instance on the
    /// first field and merges into any values c already has. Fields the writer left out because
    /// they were default keep their current values.
    /// </summary>
    private static global::Apocalypse.Services.Network.DumpRaycastData ReadDumpRaycastData(global::Apocalypse.Services.Network.DumpRaycastData c, ProtoBuf.ProtoReader d) {
        int _;
        while((_ = d.ReadFieldHeader()) > 0) {
            int z3;
            global::Apocalypse.NetClient.Models.Data.Float3 z4;
            float z6;
            string[] z7;
            string[] z8;
            int z9;
            switch(_){
                case 1:
                    if(c == null) {
                        c = new global::Apocalypse.Services.Network.DumpRaycastData();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    z3 = d.ReadInt32();
                    c.Index = z3;
                    continue;
                case 2:
                    if(c == null) {
                        c = new global::Apocalypse.Services.Network.DumpRaycastData();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    // Fields 2, 3, 5 and 6 share z4 and each read a Float3 through
                    // ReadATransportObject, seeded with the property's current value. A null
                    // result leaves the property unchanged.
                    z4 = c.StartPoint;
                    ProtoBuf.SubItemToken token0 = ProtoBuf.ProtoReader.StartSubItem(d);
                    z4 = (global::Apocalypse.NetClient.Models.Data.Float3)ReadATransportObject(z4, d);
                    ProtoBuf.ProtoReader.EndSubItem(token0, d);
                    if(z4 != null) c.StartPoint = z4;
                    continue;
                case 3:
                    if(c == null) {
                        c = new global::Apocalypse.Services.Network.DumpRaycastData();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    z4 = c.Vector;
                    token0 = ProtoBuf.ProtoReader.StartSubItem(d);
                    z4 = (global::Apocalypse.NetClient.Models.Data.Float3)ReadATransportObject(z4, d);
                    ProtoBuf.ProtoReader.EndSubItem(token0, d);
                    if(z4 != null) c.Vector = z4;
                    continue;
                case 4:
                    if(c == null) {
                        c = new global::Apocalypse.Services.Network.DumpRaycastData();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    z6 = d.ReadSingle();
                    c.MaxDistance = z6;
                    continue;
                case 5:
                    if(c == null) {
                        c = new global::Apocalypse.Services.Network.DumpRaycastData();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    z4 = c.HitInfoPoint;
                    token0 = ProtoBuf.ProtoReader.StartSubItem(d);
                    z4 = (global::Apocalypse.NetClient.Models.Data.Float3)ReadATransportObject(z4, d);
                    ProtoBuf.ProtoReader.EndSubItem(token0, d);
                    if(z4 != null) c.HitInfoPoint = z4;
                    continue;
                case 6:
                    if(c == null) {
                        c = new global::Apocalypse.Services.Network.DumpRaycastData();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    z4 = c.HitInfoPosition;
                    token0 = ProtoBuf.ProtoReader.StartSubItem(d);
                    z4 = (global::Apocalypse.NetClient.Models.Data.Float3)ReadATransportObject(z4, d);
                    ProtoBuf.ProtoReader.EndSubItem(token0, d);
                    if(z4 != null) c.HitInfoPosition = z4;
                    continue;
                case 7:
                    if(c == null) {
                        c = new global::Apocalypse.Services.Network.DumpRaycastData();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    // As with Effects in ReadSkillTransportData, the consecutive field-7 strings
                    // are appended to any existing Entities array. For example, one existing
                    // entity plus two read strings gives a three-element array with the old entity
                    // first.
                    z7 = c.Entities;
                    List<string> obj1 = new List<string>();
                    _ = d.FieldNumber;
                    do
                    obj1.Add(d.ReadString());
                    while(d.TryReadFieldHeader(_));
                    string[] obj2 = z7;
                    int obj3;
                    if(z7 == null) obj3 = 0;
                    else obj3 = obj2.Length;
                    _ = obj3;
                    string[] obj4 = new string[obj3 + obj1.Count];
                    if(_ != 0) z7.CopyTo(obj4, 0);
                    obj1.CopyTo(obj4, _);
                    z7 = obj4;
                    if(z7 != null) c.Entities = z7;
                    continue;
                case 8:
                    if(c == null) {
                        c = new global::Apocalypse.Services.Network.DumpRaycastData();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    // Walls uses the same append logic under field 8, with its own list and array
                    // variables.
                    z8 = c.Walls;
                    List<string> obj6 = new List<string>();
                    _ = d.FieldNumber;
                    do
                    obj6.Add(d.ReadString());
                    while(d.TryReadFieldHeader(_));
                    string[] obj7 = z8;
                    int obj8;
                    if(z8 == null) obj8 = 0;
                    else obj8 = obj7.Length;
                    _ = obj8;
                    string[] obj9 = new string[obj8 + obj6.Count];
                    if(_ != 0) z8.CopyTo(obj9, 0);
                    obj6.CopyTo(obj9, _);
                    z8 = obj9;
                    if(z8 != null) c.Walls = z8;
                    continue;
                case 9:
                    if(c == null) {
                        c = new global::Apocalypse.Services.Network.DumpRaycastData();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    z9 = d.ReadInt32();
                    c.RaycastTypeIndex = z9;
                    continue;
                default:
                    if(c == null) {
                        c = new global::Apocalypse.Services.Network.DumpRaycastData();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    // Unknown fields are skipped after the instance exists, so the result is never
                    // null.
                    d.SkipField();
                    continue;
            }
        }
        if(c == null) {
            c = new global::Apocalypse.Services.Network.DumpRaycastData();
            ProtoBuf.ProtoReader.NoteObject(c, d);
        }
        return c;
    }

    /// <summary>
    /// Writes a player message as a single subtype envelope. Field 100 holds PlayerProfileResponse,
    /// 101 holds UpdatePlayerRequest, 102 holds UpdatePushTokenRequest, and 103 holds AddScoreRequest. A plain APlayerMessage
    /// writes nothing at all. These field numbers must match the cases in ReadAPlayerMessage.
    /// </summary>
    private static void WriteAPlayerMessage(global::Apocalypse.NetClient.Api.Player.APlayerMessage c, ProtoBuf.ProtoWriter d) {
        // The subtypes are tested in a fixed order and the first match wins. The as cast
        // beforehand gives the typed reference for the branch that is chosen.
        global::Apocalypse.NetClient.Api.Player.PlayerProfileResponse s0 = c as global::Apocalypse.NetClient.Api.Player.PlayerProfileResponse;
        if(c is global::Apocalypse.NetClient.Api.Player.PlayerProfileResponse) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(100, WireType.String, d);
            // The subtype's fields are written inside this envelope field by the subtype's own
            // writer, between the paired StartSubItem and EndSubItem calls.
            ProtoBuf.SubItemToken token0 = ProtoBuf.ProtoWriter.StartSubItem(null, d);
            WritePlayerProfileResponse(s0, d);
            ProtoBuf.ProtoWriter.EndSubItem(token0, d);
        }
        else {
            global::Apocalypse.NetClient.Api.Player.UpdatePlayerRequest s1 = c as global::Apocalypse.NetClient.Api.Player.UpdatePlayerRequest;
            if(c is global::Apocalypse.NetClient.Api.Player.UpdatePlayerRequest) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(101, WireType.String, d);
                ProtoBuf.SubItemToken token1 = ProtoBuf.ProtoWriter.StartSubItem(null, d);
                WriteUpdatePlayerRequest(s1, d);
                ProtoBuf.ProtoWriter.EndSubItem(token1, d);
            }
            else {
                global::Apocalypse.NetClient.Api.Player.UpdatePushTokenRequest s2 = c as global::Apocalypse.NetClient.Api.Player.UpdatePushTokenRequest;
                if(c is global::Apocalypse.NetClient.Api.Player.UpdatePushTokenRequest) {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(102, WireType.String, d);
                    ProtoBuf.SubItemToken token2 = ProtoBuf.ProtoWriter.StartSubItem(null, d);
                    WriteUpdatePushTokenRequest(s2, d);
                    ProtoBuf.ProtoWriter.EndSubItem(token2, d);
                }
                else if(c is global::Apocalypse.NetClient.Api.Player.AddScoreRequest) {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(103, WireType.String, d);
                    ProtoBuf.SubItemToken token3 = ProtoBuf.ProtoWriter.StartSubItem(null, d);
                    WriteAddScoreRequest((global::Apocalypse.NetClient.Api.Player.AddScoreRequest)c, d);
                    ProtoBuf.ProtoWriter.EndSubItem(token3, d);
                }
                else {
                    // Any other subclass of APlayerMessage fails with ThrowUnexpectedSubtype.
                    if(c.GetType() != typeof(global::Apocalypse.NetClient.Api.Player.APlayerMessage)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Api.Player.APlayerMessage), c.GetType());
                }
            }
        }
    }

    /// <summary>
    /// Reads a polymorphic APlayerMessage. The envelope field number, 100 to 103, selects the
    /// concrete type, and the sub-item content is read by that type's reader. With no envelope
    /// field, the result is a plain APlayerMessage.
    /// </summary>
    private static global::Apocalypse.NetClient.Api.Player.APlayerMessage ReadAPlayerMessage(global::Apocalypse.NetClient.Api.Player.APlayerMessage c, ProtoBuf.ProtoReader d) {
        int _;
        while((_ = d.ReadFieldHeader()) > 0) {
            global::Apocalypse.NetClient.Api.Player.PlayerProfileResponse z0;
            global::Apocalypse.NetClient.Api.Player.UpdatePlayerRequest z1;
            global::Apocalypse.NetClient.Api.Player.UpdatePushTokenRequest z2;
            switch(_){
                case 100:
                    // When c already holds a different type, a new PlayerProfileResponse is
                    // created and registered. It is then passed with c to ProtoReader.Merge, and c
                    // becomes the result. When c is null or already the right type, it is used as
                    // it is.
                    if(c != null && !(c is global::Apocalypse.NetClient.Api.Player.PlayerProfileResponse)) {
                        global::Apocalypse.NetClient.Api.Player.PlayerProfileResponse n0 = new global::Apocalypse.NetClient.Api.Player.PlayerProfileResponse();
                        ProtoBuf.ProtoReader.NoteObject(n0, d);
                        c = (global::Apocalypse.NetClient.Api.Player.APlayerMessage)ProtoBuf.ProtoReader.Merge(d, c, n0);
                    }
                    // The cast yields null when c is null, and ReadPlayerProfileResponse then
                    // creates the instance. The returned object replaces c, so later fields apply
                    // to it.
                    z0 = (global::Apocalypse.NetClient.Api.Player.PlayerProfileResponse)c;
                    ProtoBuf.SubItemToken token0 = ProtoBuf.ProtoReader.StartSubItem(d);
                    z0 = ReadPlayerProfileResponse(z0, d);
                    ProtoBuf.ProtoReader.EndSubItem(token0, d);
                    c = z0;
                    continue;
                case 101:
                    // Field 101 follows the same pattern for UpdatePlayerRequest: c is converted
                    // when it is another type, then ReadUpdatePlayerRequest fills it.
                    if(c != null && !(c is global::Apocalypse.NetClient.Api.Player.UpdatePlayerRequest)) {
                        global::Apocalypse.NetClient.Api.Player.UpdatePlayerRequest n1 = new global::Apocalypse.NetClient.Api.Player.UpdatePlayerRequest();
                        ProtoBuf.ProtoReader.NoteObject(n1, d);
                        c = (global::Apocalypse.NetClient.Api.Player.APlayerMessage)ProtoBuf.ProtoReader.Merge(d, c, n1);
                    }
                    z1 = (global::Apocalypse.NetClient.Api.Player.UpdatePlayerRequest)c;
                    token0 = ProtoBuf.ProtoReader.StartSubItem(d);
                    z1 = ReadUpdatePlayerRequest(z1, d);
                    ProtoBuf.ProtoReader.EndSubItem(token0, d);
                    c = z1;
                    continue;
                case 102:
                    // Field 102 applies the same conversion for UpdatePushTokenRequest before its
                    // reader runs.
                    if(c != null && !(c is global::Apocalypse.NetClient.Api.Player.UpdatePushTokenRequest)) {
                        global::Apocalypse.NetClient.Api.Player.UpdatePushTokenRequest n2 = new global::Apocalypse.NetClient.Api.Player.UpdatePushTokenRequest();
                        ProtoBuf.ProtoReader.NoteObject(n2, d);
                        c = (global::Apocalypse.NetClient.Api.Player.APlayerMessage)ProtoBuf.ProtoReader.Merge(d, c, n2);
                    }
                    z2 = (global::Apocalypse.NetClient.Api.Player.UpdatePushTokenRequest)c;
                    token0 = ProtoBuf.ProtoReader.StartSubItem(d);
                    z2 = ReadUpdatePushTokenRequest(z2, d);
                    ProtoBuf.ProtoReader.EndSubItem(token0, d);
                    c = z2;
                    continue;
                case 103:
                    if(c != null && !(c is global::Apocalypse.NetClient.Api.Player.AddScoreRequest)) {
                        // Field 103 handles AddScoreRequest the same way, and the reader's result
                        // is assigned straight to c.
                        c = (global::Apocalypse.NetClient.Api.Player.APlayerMessage)ProtoBuf.ProtoReader.Merge(d, c, new global::Apocalypse.NetClient.Api.Player.AddScoreRequest());
                    }
                    token0 = ProtoBuf.ProtoReader.StartSubItem(d);
                    c = ReadAddScoreRequest((global::Apocalypse.NetClient.Api.Player.AddScoreRequest)c, d);
                    ProtoBuf.ProtoReader.EndSubItem(token0, d);
                    continue;
                default:
                    // An unknown field met first leaves c as a plain APlayerMessage. If a subtype
                    // field follows, the cases above see a base object of the wrong type and
                    // convert it through Merge.
                    if(c == null) {
                        c = new global::Apocalypse.NetClient.Api.Player.APlayerMessage();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    d.SkipField();
                    continue;
            }
        }
        if(c == null) {
            c = new global::Apocalypse.NetClient.Api.Player.APlayerMessage();
            ProtoBuf.ProtoReader.NoteObject(c, d);
        }
        return c;
    }

    /// <summary>
    /// Writes the body of a PlayerProfileResponse, which appears inside field 100 of the
    /// APlayerMessage envelope, after an exact-type check.
    /// </summary>
    private static void WritePlayerProfileResponse(global::Apocalypse.NetClient.Api.Player.PlayerProfileResponse c, ProtoBuf.ProtoWriter d) {
        if(c.GetType() != typeof(global::Apocalypse.NetClient.Api.Player.PlayerProfileResponse)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Api.Player.PlayerProfileResponse), c.GetType());
        // RequestMessageId is unsigned and written as a varint. A value of 0 is left out, so a
        // reader starting from a new object also sees 0.
        uint z0 = c.RequestMessageId;
        if(z0 != 0) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.Variant, d);
            ProtoBuf.ProtoWriter.WriteUInt32(z0, d);
        }
        // The profile is written as a nested sub-item by WriteATransportObject. A null profile
        // writes nothing for field 2.
        global::Apocalypse.NetClient.Models.Game.PlayerProfile z1 = c.PlayerProfile;
        if(z1 != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.String, d);
            ProtoBuf.SubItemToken token0 = ProtoBuf.ProtoWriter.StartSubItem(z1, d);
            WriteATransportObject(z1, d);
            ProtoBuf.ProtoWriter.EndSubItem(token0, d);
        }
    }

    /// <summary>
    /// Reads fields 1 and 2 of a PlayerProfileResponse into c, creating it on the first field.
    /// Unknown fields are skipped.
    /// </summary>
    private static global::Apocalypse.NetClient.Api.Player.PlayerProfileResponse ReadPlayerProfileResponse(global::Apocalypse.NetClient.Api.Player.PlayerProfileResponse c, ProtoBuf.ProtoReader d) {
        int _;
        while((_ = d.ReadFieldHeader()) > 0) {
            uint z0;
            global::Apocalypse.NetClient.Models.Game.PlayerProfile z1;
            switch(_){
                case 1:
                    if(c == null) {
                        c = new global::Apocalypse.NetClient.Api.Player.PlayerProfileResponse();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    z0 = d.ReadUInt32();
                    c.RequestMessageId = z0;
                    continue;
                case 2:
                    if(c == null) {
                        c = new global::Apocalypse.NetClient.Api.Player.PlayerProfileResponse();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    // The existing PlayerProfile is passed to ReadATransportObject so the nested
                    // data is read onto it. The result is cast back to PlayerProfile.
                    z1 = c.PlayerProfile;
                    ProtoBuf.SubItemToken token0 = ProtoBuf.ProtoReader.StartSubItem(d);
                    z1 = (global::Apocalypse.NetClient.Models.Game.PlayerProfile)ReadATransportObject(z1, d);
                    ProtoBuf.ProtoReader.EndSubItem(token0, d);
                    if(z1 != null) c.PlayerProfile = z1;
                    continue;
                default:
                    if(c == null) {
                        c = new global::Apocalypse.NetClient.Api.Player.PlayerProfileResponse();
                        ProtoBuf.ProtoReader.NoteObject(c, d);
                    }
                    d.SkipField();
                    continue;
            }
        }
        // An empty sub-item, such as one written for a response with both fields at their
        // defaults, still yields a new instance.
        if(c == null) {
            c = new global::Apocalypse.NetClient.Api.Player.PlayerProfileResponse();
            ProtoBuf.ProtoReader.NoteObject(c, d);
        }
        return c;
    }

    /// <summary>
    /// Writes the body of an UpdatePlayerRequest, nested inside field 101 of the envelope.
    /// MessageId goes in field 1 and is left out when 0. Profile goes in field 2 and is left out
    /// when null.
    /// </summary>
    private static void WriteUpdatePlayerRequest(global::Apocalypse.NetClient.Api.Player.UpdatePlayerRequest c, ProtoBuf.ProtoWriter d) {
        if(c.GetType() != typeof(global::Apocalypse.NetClient.Api.Player.UpdatePlayerRequest)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Api.Player.UpdatePlayerRequest), c.GetType());
        uint z0 = c.MessageId;
        if(z0 != 0) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.Variant, d);
            ProtoBuf.ProtoWriter.WriteUInt32(z0, d);
        }
        global::Apocalypse.NetClient.Models.Game.PlayerProfile z1 = c.Profile;
        if(z1 != null) {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.String, d);
            ProtoBuf.SubItemToken token0 = ProtoBuf.ProtoWriter.StartSubItem(z1, d);
            WriteATransportObject(z1, d);
            ProtoBuf.ProtoWriter.EndSubItem(token0, d);
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
