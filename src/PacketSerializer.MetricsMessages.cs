/*
 * Reads and writes protobuf wire data for several network message types: player and push-token
 * update requests, an exception wrapper carrying a request id, and a family of metrics messages.
 * Each writer first rejects any runtime type other than the exact declared one, then emits only
 * fields that differ from their default value, each under a fixed field number. Each reader loops
 * over field headers until the current message or sub-item ends. It creates and registers the
 * target object lazily, and it skips field numbers it does not know. Nested objects and map
 * entries are framed with StartSubItem/EndSubItem pairs and handed to
 * ReadATransportObject/WriteATransportObject or to the key-value-pair helpers. AMetricsMessage
 * marks which concrete subtype follows by using field numbers 100 to 103, and its reader swaps the
 * instance to that subtype as those fields arrive.
 */
using System;
using System.Collections.Generic;
using global::ProtoBuf;
using global::ProtoBuf.Meta;
using Apocalypse.NetClient.Models.Game;
using Apocalypse.NetClient.Api.Player;

public sealed partial class PacketSerializer : TypeModel
{
    #region ReadMessage
    /// <summary>
    /// Fills an UpdatePlayerRequest from the reader and returns it. A non-null obj is merged into
    /// rather than replaced; with null, an instance is created on the first field seen.
    /// ReadFieldHeader returns 0 at the end of the message or sub-item, which ends the loop.
    /// </summary>
    private static UpdatePlayerRequest ReadUpdatePlayerRequest(UpdatePlayerRequest obj, ProtoReader reader)
    {
        int tag;
        while((tag = reader.ReadFieldHeader()) > 0)
        switch (tag)
        {
            case 1:
                // Lazy creation: NoteObject registers the new instance with the reader before any
                // field is stored on it, and the same guard repeats in every case so whichever
                // field comes first creates it.
                if(obj == null)
                {
                    var __val = new UpdatePlayerRequest();
                    ProtoReader.NoteObject(__val, reader);
                    obj = __val;
                }
                // Field 1 is a varint uint32, matching how the writers in this class emit message
                // ids with WireType.Variant.
                uint messageId = default(uint);
                messageId = reader.ReadUInt32();
                obj.MessageId = messageId;
                break;
            case 2:
                if(obj == null)
                {
                    var __val = new UpdatePlayerRequest();
                    ProtoReader.NoteObject(__val, reader);
                    obj = __val;
                }
                // The current Profile is passed in so nested data merges into it; the returned
                // object is cast to PlayerProfile, which throws InvalidCastException if
                // ReadATransportObject hands back an unrelated type.
                PlayerProfile profile = obj.Profile;
                // The token from StartSubItem must be passed to exactly one EndSubItem after the
                // nested read; this pair bounds the reader to the length-delimited nested message.
                var tok = ProtoReader.StartSubItem(reader);
                PlayerProfile __nestedVal = (PlayerProfile)ReadATransportObject(profile, reader);
                ProtoReader.EndSubItem(tok, reader);
                PlayerProfile val = __nestedVal;
                // A null result leaves any existing Profile in place instead of clearing it.
                if (val != null) obj.Profile = val;
                break;
            default:
                if(obj == null)
                {
                    var __val = new UpdatePlayerRequest();
                    ProtoReader.NoteObject(__val, reader);
                    obj = __val;
                }
                // Unknown field numbers are skipped, so extra fields from a sender with a wider
                // layout do not stop the read.
                reader.SkipField();
                break;
        }
        // With no fields at all (empty input), a fresh registered instance is still returned,
        // never null.
        if(obj == null)
        {
            var __val = new UpdatePlayerRequest();
            ProtoReader.NoteObject(__val, reader);
            obj = __val;
        }
        return obj;
    }
    #endregion

    #region WriteMessage
    /// <summary>
    /// Writes an UpdatePushTokenRequest. Subclasses are rejected by the exact GetType check because
    /// only this type's three fields would be written. Defaults are omitted. For example, with
    /// MessageId 0, Platform "ios" and Token null, only field 2 is emitted, and the reader leaves
    /// the other two at their defaults.
    /// </summary>
    private static void WriteUpdatePushTokenRequest(UpdatePushTokenRequest obj, ProtoWriter writer)
    {
        if(((object) obj).GetType() != typeof(UpdatePushTokenRequest))
            TypeModel.ThrowUnexpectedSubtype(typeof(UpdatePushTokenRequest), ((object) obj).GetType());
        uint messageId = obj.MessageId;
        if(messageId != default(uint))
        {
            // Variant means a base-128 varint, so small ids stay short; for example, 1 takes one
            // byte and 300 takes two.
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            ProtoWriter.WriteUInt32(messageId, writer);
        }
        string platform = obj.Platform;
        if(platform != null)
        {
            // WireType.String is the length-delimited wire type; an empty string is not null, so
            // it is still written with length 0.
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            ProtoWriter.WriteString(platform, writer);
        }
        string token = obj.Token;
        if(token != null)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
            ProtoWriter.WriteString(token, writer);
        }
    }
    #endregion

    #region ReadMessage
    /// <summary>
    /// Mirror of WriteUpdatePushTokenRequest using the same field numbers 1 to 3; fields that are
    /// absent keep whatever value obj already had.
    /// </summary>
    private static UpdatePushTokenRequest ReadUpdatePushTokenRequest(UpdatePushTokenRequest obj, ProtoReader reader)
    {
        int tag;
        while((tag = reader.ReadFieldHeader()) > 0)
        switch (tag)
        {
            case 1:
                if(obj == null)
                {
                    var __val = new UpdatePushTokenRequest();
                    ProtoReader.NoteObject(__val, reader);
                    obj = __val;
                }
                uint messageId = default(uint);
                messageId = reader.ReadUInt32();
                obj.MessageId = messageId;
                break;
            case 2:
                if(obj == null)
                {
                    var __val = new UpdatePushTokenRequest();
                    ProtoReader.NoteObject(__val, reader);
                    obj = __val;
                }
                string platform = default(string);
                platform = reader.ReadString();
                // The null guard means only a returned value overwrites Platform; an existing
                // value is otherwise kept.
                if (platform != null) obj.Platform = platform;
                break;
            case 3:
                if(obj == null)
                {
                    var __val = new UpdatePushTokenRequest();
                    ProtoReader.NoteObject(__val, reader);
                    obj = __val;
                }
                string token = default(string);
                token = reader.ReadString();
                if (token != null) obj.Token = token;
                break;
            default:
                if(obj == null)
                {
                    var __val = new UpdatePushTokenRequest();
                    ProtoReader.NoteObject(__val, reader);
                    obj = __val;
                }
                reader.SkipField();
                break;
        }
        if(obj == null)
        {
            var __val = new UpdatePushTokenRequest();
            ProtoReader.NoteObject(__val, reader);
            obj = __val;
        }
        return obj;
    }
    #endregion

    #region WriteMessage
    /// <summary>
    /// Writes the exception wrapper: field 1 is the request message id as a varint, and fields 2
    /// and 3 are the type and message strings. A zero id or null strings are left out.
    /// </summary>
    private static void WriteCommExceptionWrapper(Apocalypse.NetClient.Api.CommExceptionWrapper obj, ProtoWriter writer)
    {
        if(((object) obj).GetType() != typeof(Apocalypse.NetClient.Api.CommExceptionWrapper))
            TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.NetClient.Api.CommExceptionWrapper), ((object) obj).GetType());
        uint requestMessageId = obj.RequestMessageId;
        if(requestMessageId != default(uint))
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            ProtoWriter.WriteUInt32(requestMessageId, writer);
        }
        string type = obj.Type;
        if(type != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            ProtoWriter.WriteString(type, writer);
        }
        string message = obj.Message;
        if(message != null)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
            ProtoWriter.WriteString(message, writer);
        }
    }
    #endregion

    #region ReadMessage
    /// <summary>
    /// Reads the wrapper written above; as in the other readers, an empty message still yields a
    /// new instance, with RequestMessageId 0 and null strings.
    /// </summary>
    private static Apocalypse.NetClient.Api.CommExceptionWrapper ReadCommExceptionWrapper(Apocalypse.NetClient.Api.CommExceptionWrapper obj, ProtoReader reader)
    {
        int tag;
        while((tag = reader.ReadFieldHeader()) > 0)
        switch (tag)
        {
            case 1:
                if(obj == null)
                {
                    var __val = new Apocalypse.NetClient.Api.CommExceptionWrapper();
                    ProtoReader.NoteObject(__val, reader);
                    obj = __val;
                }
                uint requestMessageId = default(uint);
                requestMessageId = reader.ReadUInt32();
                obj.RequestMessageId = requestMessageId;
                break;
            case 2:
                if(obj == null)
                {
                    var __val = new Apocalypse.NetClient.Api.CommExceptionWrapper();
                    ProtoReader.NoteObject(__val, reader);
                    obj = __val;
                }
                string type = default(string);
                type = reader.ReadString();
                if (type != null) obj.Type = type;
                break;
            case 3:
                if(obj == null)
                {
                    var __val = new Apocalypse.NetClient.Api.CommExceptionWrapper();
                    ProtoReader.NoteObject(__val, reader);
                    obj = __val;
                }
                string message = default(string);
                message = reader.ReadString();
                if (message != null) obj.Message = message;
                break;
            default:
                if(obj == null)
                {
                    var __val = new Apocalypse.NetClient.Api.CommExceptionWrapper();
                    ProtoReader.NoteObject(__val, reader);
                    obj = __val;
                }
                reader.SkipField();
                break;
        }
        if(obj == null)
        {
            var __val = new Apocalypse.NetClient.Api.CommExceptionWrapper();
            ProtoReader.NoteObject(__val, reader);
            obj = __val;
        }
        return obj;
    }
    #endregion

    #region WriteMessage
    /// <summary>
    /// Encodes the concrete subtype by field number: 100 for descriptor, 101 for aggregated value,
    /// 102 for report and 103 for data. The subtype's own fields are written inside that field as a
    /// nested sub-item. The checks run in order and the first matching is-test wins. An instance of
    /// exactly AMetricsMessage writes nothing, and any other runtime type throws.
    /// </summary>
    private static void WriteAMetricsMessage(Apocalypse.NetClient.Api.Metrics.AMetricsMessage obj, ProtoWriter writer)
    {
        if(obj is Apocalypse.NetClient.Api.Metrics.MetricsDescriptor)
        {
            ProtoWriter.WriteFieldHeader(100, WireType.String, writer);
            // A null instance is passed to StartSubItem here; EndSubItem with the same token
            // closes the length-delimited block once the subtype's fields are written.
            var tok = ProtoWriter.StartSubItem(null, writer);
            WriteMetricsDescriptor((Apocalypse.NetClient.Api.Metrics.MetricsDescriptor)obj, writer);
            ProtoWriter.EndSubItem(tok, writer);
        }
        else if(obj is Apocalypse.NetClient.Api.Metrics.MetricsAggregatedValue)
        {
            ProtoWriter.WriteFieldHeader(101, WireType.String, writer);
            var tok = ProtoWriter.StartSubItem(null, writer);
            WriteMetricsAggregatedValue((Apocalypse.NetClient.Api.Metrics.MetricsAggregatedValue)obj, writer);
            ProtoWriter.EndSubItem(tok, writer);
        }
        else if(obj is Apocalypse.NetClient.Api.Metrics.MetricsReport)
        {
            ProtoWriter.WriteFieldHeader(102, WireType.String, writer);
            var tok = ProtoWriter.StartSubItem(null, writer);
            WriteMetricsReport((Apocalypse.NetClient.Api.Metrics.MetricsReport)obj, writer);
            ProtoWriter.EndSubItem(tok, writer);
        }
        else if(obj is Apocalypse.NetClient.Api.Metrics.MetricsData)
        {
            ProtoWriter.WriteFieldHeader(103, WireType.String, writer);
            var tok = ProtoWriter.StartSubItem(null, writer);
            WriteMetricsData((Apocalypse.NetClient.Api.Metrics.MetricsData)obj, writer);
            ProtoWriter.EndSubItem(tok, writer);
        }
        else if(((object) obj).GetType() != typeof(Apocalypse.NetClient.Api.Metrics.AMetricsMessage))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.NetClient.Api.Metrics.AMetricsMessage), ((object) obj).GetType());
        }
    }
    #endregion

    #region ReadMessage
    /// <summary>
    /// Chooses the subtype from the field number and reads the nested fields into it. If obj is
    /// null, the case body leaves it null, the cast of null succeeds, and the subtype reader
    /// creates the instance. If obj already exists but is another type, a new instance of the
    /// wanted subtype is created and ProtoReader.Merge carries the existing object's data into it.
    /// For example, obj as a base AMetricsMessage meeting field 102 becomes a MetricsReport before
    /// the report fields are read.
    /// </summary>
    private static Apocalypse.NetClient.Api.Metrics.AMetricsMessage ReadAMetricsMessage(Apocalypse.NetClient.Api.Metrics.AMetricsMessage obj, ProtoReader reader)
    {
        int tag;
        while((tag = reader.ReadFieldHeader()) > 0)
        switch (tag)
        {
            case 100:
                if(obj != null && !(obj is Apocalypse.NetClient.Api.Metrics.MetricsDescriptor))
                {
                    var __val = new Apocalypse.NetClient.Api.Metrics.MetricsDescriptor();
                    ProtoReader.NoteObject(__val, reader);
                    obj = (Apocalypse.NetClient.Api.Metrics.AMetricsMessage)ProtoReader.Merge(reader, obj, __val);
                }
                SubItemToken descriptorToken = ProtoReader.StartSubItem(reader);
                // The cast is valid at this point because obj is either null or already a
                // MetricsDescriptor after the check above.
                Apocalypse.NetClient.Api.Metrics.MetricsDescriptor descriptorResult = ReadMetricsDescriptor(((Apocalypse.NetClient.Api.Metrics.MetricsDescriptor)obj), reader);
                ProtoReader.EndSubItem(descriptorToken, reader);
                // obj is replaced by the returned instance, so later fields in the same loop merge
                // into the subtype rather than the original object.
                obj = descriptorResult;
                break;
            case 101:
                if(obj != null && !(obj is Apocalypse.NetClient.Api.Metrics.MetricsAggregatedValue))
                {
                    var __val = new Apocalypse.NetClient.Api.Metrics.MetricsAggregatedValue();
                    ProtoReader.NoteObject(__val, reader);
                    obj = (Apocalypse.NetClient.Api.Metrics.AMetricsMessage)ProtoReader.Merge(reader, obj, __val);
                }
                SubItemToken aggregatedValueToken = ProtoReader.StartSubItem(reader);
                Apocalypse.NetClient.Api.Metrics.MetricsAggregatedValue aggregatedValueResult = ReadMetricsAggregatedValue(((Apocalypse.NetClient.Api.Metrics.MetricsAggregatedValue)obj), reader);
                ProtoReader.EndSubItem(aggregatedValueToken, reader);
                obj = aggregatedValueResult;
                break;
            case 102:
                if(obj != null && !(obj is Apocalypse.NetClient.Api.Metrics.MetricsReport))
                {
                    var __val = new Apocalypse.NetClient.Api.Metrics.MetricsReport();
                    ProtoReader.NoteObject(__val, reader);
                    obj = (Apocalypse.NetClient.Api.Metrics.AMetricsMessage)ProtoReader.Merge(reader, obj, __val);
                }
                SubItemToken reportToken = ProtoReader.StartSubItem(reader);
                Apocalypse.NetClient.Api.Metrics.MetricsReport reportResult = ReadMetricsReport(((Apocalypse.NetClient.Api.Metrics.MetricsReport)obj), reader);
                ProtoReader.EndSubItem(reportToken, reader);
                obj = reportResult;
                break;
            case 103:
                if(obj != null && !(obj is Apocalypse.NetClient.Api.Metrics.MetricsData))
                {
                    var __val = new Apocalypse.NetClient.Api.Metrics.MetricsData();
                    ProtoReader.NoteObject(__val, reader);
                    obj = (Apocalypse.NetClient.Api.Metrics.AMetricsMessage)ProtoReader.Merge(reader, obj, __val);
                }
                SubItemToken dataToken = ProtoReader.StartSubItem(reader);
                Apocalypse.NetClient.Api.Metrics.MetricsData dataResult = ReadMetricsData(((Apocalypse.NetClient.Api.Metrics.MetricsData)obj), reader);
                ProtoReader.EndSubItem(dataToken, reader);
                obj = dataResult;
                break;
            // Unknown tags only create a base AMetricsMessage when nothing exists yet; an already
            // chosen subtype is kept.
            default:
                if(obj == null)
                {
                    var __val = new Apocalypse.NetClient.Api.Metrics.AMetricsMessage();
                    ProtoReader.NoteObject(__val, reader);
                    obj = __val;
                }
                reader.SkipField();
                break;
        }
        // Input with no subtype field yields a plain AMetricsMessage, not one of the four
        // subtypes.
        if(obj == null)
        {
            var __val = new Apocalypse.NetClient.Api.Metrics.AMetricsMessage();
            ProtoReader.NoteObject(__val, reader);
            obj = __val;
        }
        return obj;
    }
    #endregion

    #region WriteMessage
    /// <summary>
    /// Writes the name as field 1 and each tag as a separate repeated field 2 holding a nested
    /// key-value message. Entries appear in the dictionary's enumeration order. A null or empty
    /// dictionary writes no field 2, so the reader cannot tell those two cases apart.
    /// </summary>
    private static void WriteMetricsDescriptor(Apocalypse.NetClient.Api.Metrics.MetricsDescriptor obj, ProtoWriter writer)
    {
        if(((object) obj).GetType() != typeof(Apocalypse.NetClient.Api.Metrics.MetricsDescriptor))
            TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.NetClient.Api.Metrics.MetricsDescriptor), ((object) obj).GetType());
        string metricsName = obj.MetricsName;
        if(metricsName != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoWriter.WriteString(metricsName, writer);
        }
        global::System.Collections.Generic.Dictionary<string,string> metricsTags = obj.MetricsTags;
        if(metricsTags != null)
        foreach (var pair in metricsTags)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            var tok = ProtoWriter.StartSubItem(null, writer);
            WriteKeyValuePair(pair, writer);
            ProtoWriter.EndSubItem(tok, writer);
        }
    }
    #endregion

    #region ReadMessage
    /// <summary>
    /// Reads a descriptor. Repeated field-2 entries are added to the existing MetricsTags
    /// dictionary when one is set, and to a new one otherwise.
    /// </summary>
    private static Apocalypse.NetClient.Api.Metrics.MetricsDescriptor ReadMetricsDescriptor(Apocalypse.NetClient.Api.Metrics.MetricsDescriptor obj, ProtoReader reader)
    {
        int tag;
        while((tag = reader.ReadFieldHeader()) > 0)
        switch (tag)
        {
            case 1:
                if(obj == null)
                {
                    var __val = new Apocalypse.NetClient.Api.Metrics.MetricsDescriptor();
                    ProtoReader.NoteObject(__val, reader);
                    obj = __val;
                }
                string metricsName = default(string);
                metricsName = reader.ReadString();
                if (metricsName != null) obj.MetricsName = metricsName;
                break;
            case 2:
                if(obj == null)
                {
                    var __val = new Apocalypse.NetClient.Api.Metrics.MetricsDescriptor();
                    ProtoReader.NoteObject(__val, reader);
                    obj = __val;
                }
                // metricsTags_current keeps the original reference, so the property is only
                // assigned when a new dictionary had to be created.
                global::System.Collections.Generic.Dictionary<string,string> metricsTags = obj.MetricsTags;
                var metricsTags_current = metricsTags;
                if(metricsTags == null)
                {
                    metricsTags = new global::System.Collections.Generic.Dictionary<string,string>();
                }
                // The do-while consumes every consecutive entry with the same field number in one
                // pass; TryReadFieldHeader advances only when the next header matches. Entries
                // split by other fields return through the switch and go into the now-assigned
                // dictionary.
                int metricsTags_fieldNumber = reader.FieldNumber;
                do
                {
                    // Each entry starts as a default pair with null key and value, and
                    // ReadKeyValuePair returns the filled pair.
                    KeyValuePair<string, string> pair = new KeyValuePair<string, string>();
                    SubItemToken metricsTags_token = ProtoReader.StartSubItem(reader);
                    pair = ReadKeyValuePair(pair, reader);
                    // After EndSubItem the pair is added through ICollection<KeyValuePair>.Add,
                    // which on Dictionary throws ArgumentException for a duplicate key and
                    // ArgumentNullException for a null key.
                    ProtoReader.EndSubItem(metricsTags_token, reader);
                    ((ICollection<KeyValuePair<string, string>>)metricsTags).Add(pair);
                } while (reader.TryReadFieldHeader(metricsTags_fieldNumber));
                // Non-null only when a new dictionary was built above; otherwise the entries
                // already went into the dictionary obj holds.
                global::System.Collections.Generic.Dictionary<string,string> metricsTags_newRef = (object) metricsTags_current != (object) metricsTags ? metricsTags : null;
                if (metricsTags_newRef != null) obj.MetricsTags = metricsTags_newRef;
                break;
            default:
                if(obj == null)
                {
                    var __val = new Apocalypse.NetClient.Api.Metrics.MetricsDescriptor();
                    ProtoReader.NoteObject(__val, reader);
                    obj = __val;
                }
                reader.SkipField();
                break;
        }
        if(obj == null)
        {
            var __val = new Apocalypse.NetClient.Api.Metrics.MetricsDescriptor();
            ProtoReader.NoteObject(__val, reader);
            obj = __val;
        }
        return obj;
    }
    #endregion

    #region WriteMessage
    /// <summary>
    /// Writes count and the three durations as varints, omitting zeros. For example, Count 3,
    /// DurationTotal 45, DurationMin 0 and DurationMax 20 emit fields 1, 2 and 4, and the reader
    /// leaves DurationMin at 0. Negative longs written this way take ten bytes each.
    /// </summary>
    private static void WriteMetricsAggregatedValue(Apocalypse.NetClient.Api.Metrics.MetricsAggregatedValue obj, ProtoWriter writer)
    {
        if(((object) obj).GetType() != typeof(Apocalypse.NetClient.Api.Metrics.MetricsAggregatedValue))
            TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.NetClient.Api.Metrics.MetricsAggregatedValue), ((object) obj).GetType());
        int count = obj.Count;
        if(count != default(int))
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            ProtoWriter.WriteInt32(count, writer);
        }
        long durationTotal = obj.DurationTotal;
        if(durationTotal != default(long))
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteInt64(durationTotal, writer);
        }
        long durationMin = obj.DurationMin;
        if(durationMin != default(long))
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
            ProtoWriter.WriteInt64(durationMin, writer);
        }
        long durationMax = obj.DurationMax;
        if(durationMax != default(long))
        {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
            ProtoWriter.WriteInt64(durationMax, writer);
        }
    }
    #endregion

    #region ReadMessage
    /// <summary>
    /// Reads the four numeric fields. Any field that is absent keeps the value already in obj,
    /// which is zero for a newly created instance.
    /// </summary>
    private static Apocalypse.NetClient.Api.Metrics.MetricsAggregatedValue ReadMetricsAggregatedValue(Apocalypse.NetClient.Api.Metrics.MetricsAggregatedValue obj, ProtoReader reader)
    {
        int tag;
        while((tag = reader.ReadFieldHeader()) > 0)
        switch (tag)
        {
            case 1:
                if(obj == null)
                {
                    var __val = new Apocalypse.NetClient.Api.Metrics.MetricsAggregatedValue();
                    ProtoReader.NoteObject(__val, reader);
                    obj = __val;
                }
                int count = default(int);
                count = reader.ReadInt32();
                obj.Count = count;
                break;
            case 2:
                if(obj == null)
                {
                    var __val = new Apocalypse.NetClient.Api.Metrics.MetricsAggregatedValue();
                    ProtoReader.NoteObject(__val, reader);
                    obj = __val;
                }
                long durationTotal = default(long);
                durationTotal = reader.ReadInt64();
                obj.DurationTotal = durationTotal;
                break;
            case 3:
                if(obj == null)
                {
                    var __val = new Apocalypse.NetClient.Api.Metrics.MetricsAggregatedValue();
                    ProtoReader.NoteObject(__val, reader);
                    obj = __val;
                }
                long durationMin = default(long);
                durationMin = reader.ReadInt64();
                obj.DurationMin = durationMin;
                break;
            case 4:
                if(obj == null)
                {
                    var __val = new Apocalypse.NetClient.Api.Metrics.MetricsAggregatedValue();
                    ProtoReader.NoteObject(__val, reader);
                    obj = __val;
                }
                long durationMax = default(long);
                durationMax = reader.ReadInt64();
                obj.DurationMax = durationMax;
                break;
            default:
                if(obj == null)
                {
                    var __val = new Apocalypse.NetClient.Api.Metrics.MetricsAggregatedValue();
                    ProtoReader.NoteObject(__val, reader);
                    obj = __val;
                }
                reader.SkipField();
                break;
        }
        if(obj == null)
        {
            var __val = new Apocalypse.NetClient.Api.Metrics.MetricsAggregatedValue();
            ProtoReader.NoteObject(__val, reader);
            obj = __val;
        }
        return obj;
    }
    #endregion

    #region WriteMessage
    /// <summary>
    /// Writes the nested Descriptor as field 1 and Value as field 2 through WriteATransportObject;
    /// null members are omitted. Unlike the metrics-message wrapper, the object itself is passed to
    /// StartSubItem.
    /// </summary>
    private static void WriteMetricsReport(Apocalypse.NetClient.Api.Metrics.MetricsReport obj, ProtoWriter writer)
    {
        if(((object) obj).GetType() != typeof(Apocalypse.NetClient.Api.Metrics.MetricsReport))
            TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.NetClient.Api.Metrics.MetricsReport), ((object) obj).GetType());
        if(obj.Descriptor != null)
        {
            Apocalypse.NetClient.Api.Metrics.MetricsDescriptor descriptor = (Apocalypse.NetClient.Api.Metrics.MetricsDescriptor)obj.Descriptor;
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            var tok = ProtoWriter.StartSubItem((object) descriptor, writer);
            WriteATransportObject(descriptor, writer);
            ProtoWriter.EndSubItem(tok, writer);
        }
        if(obj.Value != null)
        {
            Apocalypse.NetClient.Api.Metrics.MetricsAggregatedValue value = (Apocalypse.NetClient.Api.Metrics.MetricsAggregatedValue)obj.Value;
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            var tok = ProtoWriter.StartSubItem((object) value, writer);
            WriteATransportObject(value, writer);
            ProtoWriter.EndSubItem(tok, writer);
        }
    }
    #endregion

    #region ReadMessage
    /// <summary>
    /// Reads a report and merges nested data into the existing Descriptor and Value, if any. A null
    /// result from ReadATransportObject keeps the current member.
    /// </summary>
    private static Apocalypse.NetClient.Api.Metrics.MetricsReport ReadMetricsReport(Apocalypse.NetClient.Api.Metrics.MetricsReport obj, ProtoReader reader)
    {
        int tag;
        while((tag = reader.ReadFieldHeader()) > 0)
        switch (tag)
        {
            case 1:
                if(obj == null)
                {
                    var __val = new Apocalypse.NetClient.Api.Metrics.MetricsReport();
                    ProtoReader.NoteObject(__val, reader);
                    obj = __val;
                }
                Apocalypse.NetClient.Api.Metrics.MetricsDescriptor descriptor = obj.Descriptor;
                var descriptorToken = ProtoReader.StartSubItem(reader);
                Apocalypse.NetClient.Api.Metrics.MetricsDescriptor descriptorResult = (Apocalypse.NetClient.Api.Metrics.MetricsDescriptor)ReadATransportObject(descriptor, reader);
                ProtoReader.EndSubItem(descriptorToken, reader);
                Apocalypse.NetClient.Api.Metrics.MetricsDescriptor descriptorVal = descriptorResult;
                if (descriptorVal != null) obj.Descriptor = descriptorVal;
                break;
            case 2:
                if(obj == null)
                {
                    var __val = new Apocalypse.NetClient.Api.Metrics.MetricsReport();
                    ProtoReader.NoteObject(__val, reader);
                    obj = __val;
                }
                Apocalypse.NetClient.Api.Metrics.MetricsAggregatedValue value = obj.Value;
                var valueToken = ProtoReader.StartSubItem(reader);
                Apocalypse.NetClient.Api.Metrics.MetricsAggregatedValue valueResult = (Apocalypse.NetClient.Api.Metrics.MetricsAggregatedValue)ReadATransportObject(value, reader);
                ProtoReader.EndSubItem(valueToken, reader);
                Apocalypse.NetClient.Api.Metrics.MetricsAggregatedValue valueVal = valueResult;
                if (valueVal != null) obj.Value = valueVal;
                break;
            default:
                if(obj == null)
                {
                    var __val = new Apocalypse.NetClient.Api.Metrics.MetricsReport();
                    ProtoReader.NoteObject(__val, reader);
                    obj = __val;
                }
                reader.SkipField();
                break;
        }
        if(obj == null)
        {
            var __val = new Apocalypse.NetClient.Api.Metrics.MetricsReport();
            ProtoReader.NoteObject(__val, reader);
            obj = __val;
        }
        return obj;
    }
    #endregion

    #region WriteMessage
    /// <summary>
    /// Writes each report in list order as its own repeated field 1 sub-item, then the global tags
    /// as repeated field 2 key-value entries in the same form as MetricsTags. The report count is
    /// taken once before the loop. A null list or dictionary contributes no fields.
    /// </summary>
    private static void WriteMetricsData(Apocalypse.NetClient.Api.Metrics.MetricsData obj, ProtoWriter writer)
    {
        if(((object) obj).GetType() != typeof(Apocalypse.NetClient.Api.Metrics.MetricsData))
            TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.NetClient.Api.Metrics.MetricsData), ((object) obj).GetType());
        System.Collections.Generic.List<Apocalypse.NetClient.Api.Metrics.MetricsReport> reports = obj.Reports;
        if(reports != null)
        for (int i = 0, count = obj.Reports.Count; i < count; ++i)
        {
            var obj2 = obj.Reports[i];
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            var tok = ProtoWriter.StartSubItem(obj2, writer);
            WriteATransportObject(obj2, writer);
            ProtoWriter.EndSubItem(tok, writer);
        }
        global::System.Collections.Generic.Dictionary<string,string> globalTags = obj.GlobalTags;
        if(globalTags != null)
        foreach (var pair in globalTags)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            var tok = ProtoWriter.StartSubItem(null, writer);
            WriteKeyValuePair(pair, writer);
            ProtoWriter.EndSubItem(tok, writer);
        }
    }
    #endregion
}
