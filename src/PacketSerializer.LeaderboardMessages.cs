/*
 * Reads and writes protocol-buffer wire data for several message, config and enum types as part of
 * PacketSerializer, with a Write method and a matching Read method for each type. Each writer
 * first checks the exact runtime type, then emits each nonzero field with its field number and
 * wire type. Nested objects are framed with StartSubItem/EndSubItem tokens and handed to other
 * serializer methods, such as ReadATransportObject, WriteATransportObject or ReadKeyValuePair.
 * Each reader loops over field headers until ReadFieldHeader returns zero. It creates the target
 * on the first field and registers it with NoteObject, skips unknown fields, and produces an empty
 * instance when no field arrives. A writer and its reader must agree on field numbers and on
 * enum-to-integer mappings, or data written by one will be misread by the other.
 */
using System;
using System.Collections.Generic;

using ProtoBuf;
using ProtoBuf.Meta;
    public sealed partial class PacketSerializer : ProtoBuf.Meta.TypeModel
    {
        /// <summary>
        /// Fills c, or a MetricsData created on the first field, from the current message. Field 1
        /// appends MetricsReport items to Reports, field 2 adds string pairs to GlobalTags, and any
        /// other field is skipped. The result is never null: a message with no fields still yields
        /// a fresh instance.
        /// </summary>
        private static global::Apocalypse.NetClient.Api.Metrics.MetricsData ReadMetricsData(global::Apocalypse.NetClient.Api.Metrics.MetricsData c, global::ProtoBuf.ProtoReader d)
        {
            int k;
            // ReadFieldHeader returns the next field number, and 0 once the current message or
            // sub-item is exhausted, which ends the loop.
            while ((k = d.ReadFieldHeader()) > 0)
            {
            switch(k)
            {
                case 1:
                    {
                        if (c == null)
                        {
                            var created = new global::Apocalypse.NetClient.Api.Metrics.MetricsData();
                            global::ProtoBuf.ProtoReader.NoteObject(created, d);
                            c = created;
                        }
                        // An existing Reports list is reused so that new items join what c already
                        // holds; a new list is made only when Reports is null.
                        var list = c.Reports;
                        var propertyValue =list;
                        if (list == null)
                        {
                            list = new global::System.Collections.Generic.List<global::Apocalypse.NetClient.Api.Metrics.MetricsReport>();
                        }
                        // The field number is kept so that the do-while can consume a run of
                        // consecutive field-1 entries in one pass. For example, three field-1
                        // entries in a row add three reports before control returns to the outer
                        // loop. A later, non-adjacent field 1 re-enters this case and appends to
                        // the same list.
                        var baseFieldNumber = d.FieldNumber;
                        SubItemToken token;
                        do
                        {
                            var r0 = list;
                            // Each report is length-delimited: the token bounds reading to that
                            // report's bytes, and EndSubItem returns the reader to the enclosing
                            // message.
                            token = global::ProtoBuf.ProtoReader.StartSubItem(d);
                            // Passing null lets ReadATransportObject create the object. The cast
                            // raises InvalidCastException if the returned object is not a
                            // MetricsReport.
                            var r1 = (global::Apocalypse.NetClient.Api.Metrics.MetricsReport)(object) PacketSerializer.ReadATransportObject(null, d);
                            global::ProtoBuf.ProtoReader.EndSubItem(token, d);
                            r0.Add(r1);
                        } while (d.TryReadFieldHeader(baseFieldNumber));
                        // The property is assigned only if the list is new. If Reports was null,
                        // propertyValue is null and differs from the new list, so the list is
                        // stored. If Reports already existed, both references match, propertyValue
                        // becomes null, and the setter is not called because items were added in
                        // place.
                        propertyValue = (object)propertyValue == (object)list ? null : list;
                        if ((object)propertyValue != null)
                        {
                            c.Reports = propertyValue;
                        }
}continue;

                case 2:
                    {
                        if (c == null)
                        {
                            var created0 = new global::Apocalypse.NetClient.Api.Metrics.MetricsData();
                            global::ProtoBuf.ProtoReader.NoteObject(created0, d);
                            c = created0;
                        }
                        // Same reuse rule as Reports: existing GlobalTags entries stay and new
                        // pairs are added to them.
                        var list0 = c.GlobalTags;
                        var propertyValue0 =list0;
                        if (list0 == null)
                        {
                            list0 = new global::System.Collections.Generic.Dictionary<string, string>();
                        }
                        var baseFieldNumber0 = d.FieldNumber;
                        SubItemToken token0;
                        do
                        {
                            var r0 = list0;
                            // A default pair is passed in as the starting value that
                            // ReadKeyValuePair fills from the sub-item.
                            var r1 = new global::System.Collections.Generic.KeyValuePair<string, string>();
                            token0 = global::ProtoBuf.ProtoReader.StartSubItem(d);
                            var r2 = (global::System.Collections.Generic.KeyValuePair<string, string>) PacketSerializer.ReadKeyValuePair((global::System.Collections.Generic.KeyValuePair<string, string>)r1, d);
                            // The next statement adds through ICollection, which reaches
                            // Dictionary.Add, so a key repeated in the stream throws
                            // ArgumentException instead of overwriting the earlier value.
                            global::ProtoBuf.ProtoReader.EndSubItem(token0, d);
                            ((global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<string, string>>)r0).Add(r2);
                        } while (d.TryReadFieldHeader(baseFieldNumber0));
                        // Same identity test as for Reports: GlobalTags is assigned only when a
                        // new dictionary was created here.
                        propertyValue0 = (object)propertyValue0 == (object)list0 ? null : list0;
                        if ((object)propertyValue0 != null)
                        {
                            c.GlobalTags = propertyValue0;
                        }
}continue;

                // Unknown field numbers are skipped so that fields added later by a peer do not
                // break reading. The object is still created so that the result reflects that a
                // message was present.
                default:
                        if (c == null)
                        {
                            var created = new global::Apocalypse.NetClient.Api.Metrics.MetricsData();
                            global::ProtoBuf.ProtoReader.NoteObject(created, d);
                            c = created;
                        }
                        d.SkipField();
                        continue;

            } // switch
            }
            // Reached when the message had no fields at all, or when the caller passed an existing
            // object.
            if (c == null)
            {
                var created0 = new global::Apocalypse.NetClient.Api.Metrics.MetricsData();
                global::ProtoBuf.ProtoReader.NoteObject(created0, d);
                c = created0;
            }
            return c;
        }

        private static void WriteClientResetEvent(global::Apocalypse.NetClient.Api.Client.ClientResetEvent c, global::ProtoBuf.ProtoWriter d)
        {
            // Only the exact-type check runs and no field is written, so a ClientResetEvent is
            // sent as an empty message.
            if ((object)c.GetType() != (object)typeof(global::Apocalypse.NetClient.Api.Client.ClientResetEvent)) ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Api.Client.ClientResetEvent), c.GetType());
        }
        private static global::Apocalypse.NetClient.Api.Client.ClientResetEvent ReadClientResetEvent(global::Apocalypse.NetClient.Api.Client.ClientResetEvent c, global::ProtoBuf.ProtoReader d)
        {
            int k;
            // Every field is skipped, so reading only creates or returns the instance.
            while ((k = d.ReadFieldHeader()) > 0)
            {
            switch(k)
            {

                default:
                        if (c == null)
                        {
                            var created = new global::Apocalypse.NetClient.Api.Client.ClientResetEvent();
                            global::ProtoBuf.ProtoReader.NoteObject(created, d);
                            c = created;
                        }
                        d.SkipField();
                        continue;

            } // switch
            }
            if (c == null)
            {
                var created0 = new global::Apocalypse.NetClient.Api.Client.ClientResetEvent();
                global::ProtoBuf.ProtoReader.NoteObject(created0, d);
                c = created0;
            }
            return c;
        }

        /// <summary>
        /// The subtype is not written as a flag. Instead, the subtype's own fields are wrapped in a
        /// length-delimited field: 100 for GetLeaderboardRequest and 101 for LeaderboardResponse.
        /// For example, a GetLeaderboardRequest with MessageId 5 is written as field 100, whose
        /// content is field 1 with value 5.
        /// </summary>
        private static void WriteALeaderboardMessage(global::Apocalypse.NetClient.Api.Leaderboard.ALeaderboardMessage c, global::ProtoBuf.ProtoWriter d)
        {
            SubItemToken token;
            var r0 = c as global::Apocalypse.NetClient.Api.Leaderboard.GetLeaderboardRequest;
            // The is test also matches types derived further from GetLeaderboardRequest; those
            // reach the exact-type check inside WriteGetLeaderboardRequest.
            if(c is global::Apocalypse.NetClient.Api.Leaderboard.GetLeaderboardRequest) {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(100, global::ProtoBuf.WireType.String, d);
                // StartSubItem reserves the length prefix for field 100, and EndSubItem fills it
                // in once the nested fields are written.
                token = global::ProtoBuf.ProtoWriter.StartSubItem(null, d);
                PacketSerializer.WriteGetLeaderboardRequest(r0, d);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, d);
            } else {
                var r1 = c as global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardResponse;
                if(c is global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardResponse) {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(101, global::ProtoBuf.WireType.String, d);
                    token = global::ProtoBuf.ProtoWriter.StartSubItem(null, d);
                    PacketSerializer.WriteLeaderboardResponse(r1, d);
                    global::ProtoBuf.ProtoWriter.EndSubItem(token, d);
                } else {
                    // When c is neither subtype, a plain ALeaderboardMessage writes nothing, and
                    // any other runtime type is handed to ThrowUnexpectedSubtype.
                    if ((object)c.GetType() != (object)typeof(global::Apocalypse.NetClient.Api.Leaderboard.ALeaderboardMessage)) ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Api.Leaderboard.ALeaderboardMessage), c.GetType());
                }
            }
        }
        /// <summary>
        /// The field number chooses the concrete type: 100 reads a GetLeaderboardRequest and 101 a
        /// LeaderboardResponse. Any other field is skipped, and a message with no subtype field
        /// yields a base ALeaderboardMessage.
        /// </summary>
        private static global::Apocalypse.NetClient.Api.Leaderboard.ALeaderboardMessage ReadALeaderboardMessage(global::Apocalypse.NetClient.Api.Leaderboard.ALeaderboardMessage c, global::ProtoBuf.ProtoReader d)
        {
            int k;
            while ((k = d.ReadFieldHeader()) > 0)
            {
            switch(k)
            {
                case 101:
                    {
                        // If c already exists but is another type, such as a base instance, a
                        // LeaderboardResponse is created. ProtoReader.Merge carries c's current
                        // state into it, and the merged object replaces c.
                        if(c != null)
                        {
                            if(!(c is global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardResponse))
                            {
                                var created = new global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardResponse();
                                global::ProtoBuf.ProtoReader.NoteObject(created, d);
                                c = (global::Apocalypse.NetClient.Api.Leaderboard.ALeaderboardMessage)global::ProtoBuf.ProtoReader.Merge(d, c, created);
                            }
                        }
                        // If c was null, sub is null and ReadLeaderboardResponse creates the
                        // object itself. If c was already a LeaderboardResponse, it is filled in
                        // place.
                        var sub = (global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardResponse) c;
                        
                        var token0 = global::ProtoBuf.ProtoReader.StartSubItem(d);
                        
                        var r0 = (global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardResponse) PacketSerializer.ReadLeaderboardResponse(sub, d);
                        global::ProtoBuf.ProtoReader.EndSubItem(token0, d);
                        // The subtype result replaces c so that any later fields in the loop act
                        // on the concrete object.
                        c = r0;
                    }continue;

                case 100:
                    {
                        // Same upgrade as for field 101: a c of another type is merged into a new
                        // GetLeaderboardRequest before its fields are read.
                        if(c != null)
                        {
                            if(!(c is global::Apocalypse.NetClient.Api.Leaderboard.GetLeaderboardRequest))
                            {
                                var created = new global::Apocalypse.NetClient.Api.Leaderboard.GetLeaderboardRequest();
                                global::ProtoBuf.ProtoReader.NoteObject(created, d);
                                c = (global::Apocalypse.NetClient.Api.Leaderboard.ALeaderboardMessage)global::ProtoBuf.ProtoReader.Merge(d, c, created);
                            }
                        }
                        var sub = (global::Apocalypse.NetClient.Api.Leaderboard.GetLeaderboardRequest) c;
                        
                        var token0 = global::ProtoBuf.ProtoReader.StartSubItem(d);
                        
                        var r0 = (global::Apocalypse.NetClient.Api.Leaderboard.GetLeaderboardRequest) PacketSerializer.ReadGetLeaderboardRequest(sub, d);
                        global::ProtoBuf.ProtoReader.EndSubItem(token0, d);
                        c = r0;
                    }continue;

                // Unknown fields on the base message are skipped. If no subtype field has appeared
                // yet, c becomes a plain ALeaderboardMessage, which a later field 100 or 101 would
                // merge into the subtype.
                default:
                        if (c == null)
                        {
                            var created = new global::Apocalypse.NetClient.Api.Leaderboard.ALeaderboardMessage();
                            global::ProtoBuf.ProtoReader.NoteObject(created, d);
                            c = created;
                        }
                        d.SkipField();
                        continue;

            } // switch
            }
            // Without any field, the result is a base ALeaderboardMessage, never a subtype.
            if (c == null)
            {
                var created0 = new global::Apocalypse.NetClient.Api.Leaderboard.ALeaderboardMessage();
                global::ProtoBuf.ProtoReader.NoteObject(created0, d);
                c = created0;
            }
            return c;
        }

        private static void WriteGetLeaderboardRequest(global::Apocalypse.NetClient.Api.Leaderboard.GetLeaderboardRequest c, global::ProtoBuf.ProtoWriter d)
        {
            // The exact-type check runs before any bytes are written, so a derived runtime type
            // produces no partial output from this method.
            if ((object)c.GetType() != (object)typeof(global::Apocalypse.NetClient.Api.Leaderboard.GetLeaderboardRequest)) ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Api.Leaderboard.GetLeaderboardRequest), c.GetType());
            uint val0 = c.MessageId;
            // Zero values are omitted, and the reader then leaves the property at the new object's
            // initial value. For example, MessageId 0 adds no bytes for field 1, while MessageId
            // 300 is written as a two-byte varint after the header.
            if (val0 != (uint)0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, d);
                global::ProtoBuf.ProtoWriter.WriteUInt32(val0, d);
            }

            var val1 = c.Type;
            // An underlying value of 0 is omitted. Any other value goes through the switch, which
            // writes Absolute as 0 and Relative as 1, and ThrowEnumException (a ProtoException)
            // handles any other value.
            if (val1 != (global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardType)0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, d);
                switch(val1)
                {
                    case global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardType.Absolute:
                            global::ProtoBuf.ProtoWriter.WriteInt32((int)0, d);
                            break;

                    case global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardType.Relative:
                            global::ProtoBuf.ProtoWriter.WriteInt32((int)1, d);
                            break;

                    default:
                            global::ProtoBuf.ProtoWriter.ThrowEnumException(d, val1);
                            break;

                }
            }

            var val2 = c.Size;
            // Size is written as an int32 varint, so a negative size takes ten bytes on the wire,
            // while 0 to 127 takes one.
            if (val2 != (int)0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, d);
                global::ProtoBuf.ProtoWriter.WriteInt32(val2, d);
            }
        }
        /// <summary>
        /// Fills c, or a GetLeaderboardRequest created on the first field, from fields 1 to 3.
        /// Unknown fields are skipped, and an empty message gives a fresh instance.
        /// </summary>
        private static global::Apocalypse.NetClient.Api.Leaderboard.GetLeaderboardRequest ReadGetLeaderboardRequest(global::Apocalypse.NetClient.Api.Leaderboard.GetLeaderboardRequest c, global::ProtoBuf.ProtoReader d)
        {
            int k;
            // This holds the enum value mapped from the wire. It is declared outside the loop and
            // overwritten on each field-2 occurrence.
            global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardType ctx0000/* tmp */ = default;
            while ((k = d.ReadFieldHeader()) > 0)
            {
                uint val;
                global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardType val0;
                int val1;
            switch(k)
            {
                case 1:
                    {
                        if (c == null)
                        {
                            var created = new global::Apocalypse.NetClient.Api.Leaderboard.GetLeaderboardRequest();
                            global::ProtoBuf.ProtoReader.NoteObject(created, d);
                            c = created;
                        }
                        val = (uint)d.ReadUInt32();
                        c.MessageId = val;
                    }continue;

                case 2:
                    {
                        if (c == null)
                        {
                            var created = new global::Apocalypse.NetClient.Api.Leaderboard.GetLeaderboardRequest();
                            global::ProtoBuf.ProtoReader.NoteObject(created, d);
                            c = created;
                        }
                        var raw = d.ReadInt32();
                        // The raw wire integer is mapped back by value, not by cast: 0 becomes
                        // Absolute and 1 becomes Relative. Any other number, such as 2, goes to
                        // ThrowEnumException instead of being stored.
                        switch(raw)
                        {
                            case (int)0:
                                ctx0000/* tmp */ = global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardType.Absolute;
                                break;

                            case (int)1:
                                ctx0000/* tmp */ = global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardType.Relative;
                                break;

                            default:
                                d.ThrowEnumException(typeof(global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardType), raw);
                                break;

                        }
                        // When field 2 repeats, each occurrence overwrites Type, so the last value
                        // in the stream wins.
                        val0 = (global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardType) ctx0000/* tmp */;
                        c.Type = val0;
                    }continue;

                case 3:
                    {
                        if (c == null)
                        {
                            var created = new global::Apocalypse.NetClient.Api.Leaderboard.GetLeaderboardRequest();
                            global::ProtoBuf.ProtoReader.NoteObject(created, d);
                            c = created;
                        }
                        // A repeated field 3 likewise overwrites Size, keeping the last value.
                        val1 = (int)d.ReadInt32();
                        c.Size = val1;
                    }continue;

                default:
                        if (c == null)
                        {
                            var created = new global::Apocalypse.NetClient.Api.Leaderboard.GetLeaderboardRequest();
                            global::ProtoBuf.ProtoReader.NoteObject(created, d);
                            c = created;
                        }
                        d.SkipField();
                        continue;

            } // switch
            }
            if (c == null)
            {
                var created0 = new global::Apocalypse.NetClient.Api.Leaderboard.GetLeaderboardRequest();
                global::ProtoBuf.ProtoReader.NoteObject(created0, d);
                c = created0;
            }
            return c;
        }

        /// <summary>
        /// RequestMessageId as field 1 and Type as field 2 when nonzero, then each player of Data
        /// as field 3.
        /// </summary>
        private static void WriteLeaderboardResponse(global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardResponse c, global::ProtoBuf.ProtoWriter d)
        {
            // This check must precede the writes, so that a derived runtime type is handed to
            // ThrowUnexpectedSubtype before any field is emitted.
            if ((object)c.GetType() != (object)typeof(global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardResponse)) ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardResponse), c.GetType());
            if (c.RequestMessageId != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, d);
                global::ProtoBuf.ProtoWriter.WriteUInt32(c.RequestMessageId, d);
            }
            if (c.Type != (global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardType)0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, d);
                // Type is written as its underlying integer directly, without the name-to-number
                // switch used in WriteGetLeaderboardRequest, so every value passes through
                // unchanged.
                global::ProtoBuf.ProtoWriter.WriteInt32((int)c.Type, d);
            }
            if (c.Data != null)
            {
                // Each player gets its own field-3 entry. A null Data and an empty Data both write
                // nothing, so the reader sees no field 3 in either case and leaves Data null.
                foreach (var player in c.Data)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, d);
                    // The token frames this player as a length-delimited field, whose length
                    // prefix EndSubItem completes after WriteATransportObject runs.
                    var token = global::ProtoBuf.ProtoWriter.StartSubItem(player, d);
                    WriteATransportObject(player, d);
                    global::ProtoBuf.ProtoWriter.EndSubItem(token, d);
                }
            }
        }
        /// <summary>
        /// Fills c, or a LeaderboardResponse created on the first field, from fields 1 to 3.
        /// Unknown fields are skipped, and an empty message gives a fresh instance.
        /// </summary>
        private static global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardResponse ReadLeaderboardResponse(global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardResponse c, global::ProtoBuf.ProtoReader d)
        {
            int k;
            while ((k = d.ReadFieldHeader()) > 0)
            {
            switch(k)
            {
                case 1:
                case 2:
                case 3:
                        // A single case handles all three known fields: the object is created
                        // once, then k selects the property.
                        if (c == null)
                        {
                            c = new global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardResponse();
                            global::ProtoBuf.ProtoReader.NoteObject(c, d);
                        }
                        // Fields 1 and 2 overwrite their properties, and Type is cast from the raw
                        // integer without the 0/1 mapping. Each field-3 occurrence appends one
                        // player, creating Data on first use. For example, three field-3 entries
                        // on a new object leave Data with three players, in stream order.
                        if (k == 1) c.RequestMessageId = d.ReadUInt32();
                        else if (k == 2) c.Type = (global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardType)d.ReadInt32();
                        else
                        {
                            var token = global::ProtoBuf.ProtoReader.StartSubItem(d);
                            // Passing null lets ReadATransportObject create the player. The cast
                            // raises InvalidCastException if the object read is not a PlayerInfo.
                            var player = (global::Apocalypse.NetClient.Models.Game.PlayerInfo)ReadATransportObject(null, d);
                            global::ProtoBuf.ProtoReader.EndSubItem(token, d);
                            (c.Data ?? (c.Data = new List<global::Apocalypse.NetClient.Models.Game.PlayerInfo>())).Add(player);
                        }
                        continue;

                default:
                        if (c == null)
                        {
                            var created = new global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardResponse();
                            global::ProtoBuf.ProtoReader.NoteObject(created, d);
                            c = created;
                        }
                        d.SkipField();
                        continue;

            } // switch
            }
            if (c == null)
            {
                var created0 = new global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardResponse();
                global::ProtoBuf.ProtoReader.NoteObject(created0, d);
                c = created0;
            }
            return c;
        }

        /// <summary>
        /// This writes the enum as a standalone value under field 1. Unlike the property writers,
        /// it never skips zero: for example, Absolute is written as field 1 with value 0, and
        /// Relative with value 1.
        /// </summary>
        private static void WriteLeaderboardType(global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardType c, global::ProtoBuf.ProtoWriter d)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, d);
            switch(c)
            {
                case global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardType.Absolute:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)0, d);
                        break;

                case global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardType.Relative:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)1, d);
                        break;

                default:
                        global::ProtoBuf.ProtoWriter.ThrowEnumException(d, c);
                        break;

            }
        }
        /// <summary>
        /// This reads one int32 at the reader's current position without reading a field header
        /// itself, and the incoming c does not affect the result. Values 0 and 1 map to the two
        /// names, and any other value goes to ThrowEnumException.
        /// </summary>
        private static global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardType ReadLeaderboardType(global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardType c, global::ProtoBuf.ProtoReader d)
        {
            global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardType ctx0000/* tmp */ = default;
            var raw = d.ReadInt32();
            switch(raw)
            {
                case (int)0:
                    ctx0000/* tmp */ = global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardType.Absolute;
                    break;

                case (int)1:
                    ctx0000/* tmp */ = global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardType.Relative;
                    break;

                default:
                    d.ThrowEnumException(typeof(global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardType), raw);
                    break;

            }
            return (global::Apocalypse.NetClient.Api.Leaderboard.LeaderboardType)ctx0000/* tmp */;
        }

        /// <summary>
        /// MessageId as field 1 and ScoreInc as field 2, each only when nonzero.
        /// </summary>
        private static void WriteAddScoreRequest(global::Apocalypse.NetClient.Api.Player.AddScoreRequest c, global::ProtoBuf.ProtoWriter d)
        {
            // The exact runtime type must be AddScoreRequest; any other type is handed to
            // ThrowUnexpectedSubtype before fields are written.
            if ((object)c.GetType() != (object)typeof(global::Apocalypse.NetClient.Api.Player.AddScoreRequest)) ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Api.Player.AddScoreRequest), c.GetType());
            if (c.MessageId != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, d);
                global::ProtoBuf.ProtoWriter.WriteUInt32(c.MessageId, d);
            }
            // ScoreInc is an int32 varint, so a negative increment such as -1 takes ten bytes, and
            // 0 is not written at all.
            if (c.ScoreInc != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, d);
                global::ProtoBuf.ProtoWriter.WriteInt32(c.ScoreInc, d);
            }
        }
        /// <summary>
        /// Fills c, or an AddScoreRequest created on the first field, from fields 1 and 2. Unknown
        /// fields are skipped, and an empty message gives a fresh instance.
        /// </summary>
        private static global::Apocalypse.NetClient.Api.Player.AddScoreRequest ReadAddScoreRequest(global::Apocalypse.NetClient.Api.Player.AddScoreRequest c, global::ProtoBuf.ProtoReader d)
        {
            int k;
            while ((k = d.ReadFieldHeader()) > 0)
            {
            switch(k)
            {
                case 1:
                case 2:
                        if (c == null)
                        {
                            c = new global::Apocalypse.NetClient.Api.Player.AddScoreRequest();
                            global::ProtoBuf.ProtoReader.NoteObject(c, d);
                        }
                        // Any field other than 1 that reaches this line is field 2. A repeated
                        // field overwrites its property, so the last value wins.
                        if (k == 1) c.MessageId = d.ReadUInt32(); else c.ScoreInc = d.ReadInt32();
                        continue;

                default:
                        if (c == null)
                        {
                            var created = new global::Apocalypse.NetClient.Api.Player.AddScoreRequest();
                            global::ProtoBuf.ProtoReader.NoteObject(created, d);
                            c = created;
                        }
                        d.SkipField();
                        continue;

            } // switch
            }
            if (c == null)
            {
                var created0 = new global::Apocalypse.NetClient.Api.Player.AddScoreRequest();
                global::ProtoBuf.ProtoReader.NoteObject(created0, d);
                c = created0;
            }
            return c;
        }

        private static void WriteActivateTriggers(global::Apocalypse.NetClient.Models.Config.ActivateTriggers c, global::ProtoBuf.ProtoWriter d)
        {
            // The exact-type check comes first, so a derived ActivateTriggers is handed to
            // ThrowUnexpectedSubtype before anything is written.
            if ((object)c.GetType() != (object)typeof(global::Apocalypse.NetClient.Models.Config.ActivateTriggers)) ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Config.ActivateTriggers), c.GetType());
            var val0 = c.ActivateByEntities;
            // The mask is written as its raw integer without a name switch, so combined bits pass
            // through unchanged, and 0 is omitted.
            if (val0 != (global::Apocalypse.NetClient.Models.Config.EntityMask)0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, d);
                global::ProtoBuf.ProtoWriter.WriteInt32((int)val0, d);
            }

            var val1 = c.ActivateInRadius;
            // The radius uses Fixed32, always four bytes. Because -0f equals 0f, negative zero is
            // also omitted, while NaN compares unequal to 0 and is written.
            if (val1 != (float)0f)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Fixed32, d);
                global::ProtoBuf.ProtoWriter.WriteSingle(val1, d);
            }

            var val2 = c.TicksToActivate;
            if (val2 != (int)0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, d);
                global::ProtoBuf.ProtoWriter.WriteInt32(val2, d);
            }

            // TicksToStartCheckingTriggers is written as field 4 when nonzero, using the same
            // int32 varint encoding as field 3.
            var val3 = c.TicksToStartCheckingTriggers;
            if (val3 != (int)0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, d);
                global::ProtoBuf.ProtoWriter.WriteInt32(val3, d);
            }
        }
        /// <summary>
        /// Fills c, or an ActivateTriggers created on the first field, from fields 1 to 4. Unknown
        /// fields are skipped, and an empty message gives a fresh instance.
        /// </summary>
        private static global::Apocalypse.NetClient.Models.Config.ActivateTriggers ReadActivateTriggers(global::Apocalypse.NetClient.Models.Config.ActivateTriggers c, global::ProtoBuf.ProtoReader d)
        {
            int k;
            while ((k = d.ReadFieldHeader()) > 0)
            {
                global::Apocalypse.NetClient.Models.Config.EntityMask val;
                float val0;
                int val1;
            switch(k)
            {
                case 1:
                    {
                        if (c == null)
                        {
                            var created = new global::Apocalypse.NetClient.Models.Config.ActivateTriggers();
                            global::ProtoBuf.ProtoReader.NoteObject(created, d);
                            c = created;
                        }
                        // The cast accepts any integer, so mask values are stored exactly as
                        // received, with no check against named values.
                        val = (global::Apocalypse.NetClient.Models.Config.EntityMask)d.ReadInt32();
                        c.ActivateByEntities = val;
                    }continue;

                case 2:
                    {
                        if (c == null)
                        {
                            var created = new global::Apocalypse.NetClient.Models.Config.ActivateTriggers();
                            global::ProtoBuf.ProtoReader.NoteObject(created, d);
                            c = created;
                        }
                        // ReadSingle reads the four Fixed32 bytes written by WriteSingle, so the
                        // radius round-trips bit for bit.
                        val0 = (float)d.ReadSingle();
                        c.ActivateInRadius = val0;
                    }continue;

                case 3:
                    {
                        if (c == null)
                        {
                            var created = new global::Apocalypse.NetClient.Models.Config.ActivateTriggers();
                            global::ProtoBuf.ProtoReader.NoteObject(created, d);
                            c = created;
                        }
                        val1 = (int)d.ReadInt32();
                        c.TicksToActivate = val1;
                    }continue;

                case 4:
                    {
                        if (c == null)
                        {
                            var created = new global::Apocalypse.NetClient.Models.Config.ActivateTriggers();
                            global::ProtoBuf.ProtoReader.NoteObject(created, d);
                            c = created;
                        }
                        // val1 is shared by fields 3 and 4; each case assigns it just before use,
                        // so the two fields do not affect each other.
                        val1 = (int)d.ReadInt32();
                        c.TicksToStartCheckingTriggers = val1;
                    }continue;

                default:
                        if (c == null)
                        {
                            var created = new global::Apocalypse.NetClient.Models.Config.ActivateTriggers();
                            global::ProtoBuf.ProtoReader.NoteObject(created, d);
                            c = created;
                        }
                        d.SkipField();
                        continue;

            } // switch
            }
            if (c == null)
            {
                var created0 = new global::Apocalypse.NetClient.Models.Config.ActivateTriggers();
                global::ProtoBuf.ProtoReader.NoteObject(created0, d);
                c = created0;
            }
            return c;
        }

        /// <summary>
        /// This writes the enum as field 1 and always writes it, even for 0. Point to
        /// RayAroundPoint map to 0 to 4 in the order listed, and any other value goes to
        /// ThrowEnumException.
        /// </summary>
        private static void WriteAreaOfEffect(global::Apocalypse.NetClient.Models.Config.AreaOfEffect c, global::ProtoBuf.ProtoWriter d)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, d);
            switch(c)
            {
                case global::Apocalypse.NetClient.Models.Config.AreaOfEffect.Point:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)0, d);
                        break;

                case global::Apocalypse.NetClient.Models.Config.AreaOfEffect.CircleAroundPoint:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)1, d);
                        break;

                case global::Apocalypse.NetClient.Models.Config.AreaOfEffect.RayThrough:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)2, d);
                        break;

                case global::Apocalypse.NetClient.Models.Config.AreaOfEffect.Ray:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)3, d);
                        break;

                case global::Apocalypse.NetClient.Models.Config.AreaOfEffect.RayAroundPoint:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)4, d);
                        break;

                default:
                        global::ProtoBuf.ProtoWriter.ThrowEnumException(d, c);
                        break;

            }
        }
        /// <summary>
        /// This reads one int32 at the current position and maps 0 to 4 back to the five names; c
        /// is not used. Any other value, such as 5, goes to ThrowEnumException.
        /// </summary>
        private static global::Apocalypse.NetClient.Models.Config.AreaOfEffect ReadAreaOfEffect(global::Apocalypse.NetClient.Models.Config.AreaOfEffect c, global::ProtoBuf.ProtoReader d)
        {
            global::Apocalypse.NetClient.Models.Config.AreaOfEffect ctx0000/* tmp */ = default;
            var raw = d.ReadInt32();
            switch(raw)
            {
                case (int)0:
                    ctx0000/* tmp */ = global::Apocalypse.NetClient.Models.Config.AreaOfEffect.Point;
                    break;

                case (int)1:
                    ctx0000/* tmp */ = global::Apocalypse.NetClient.Models.Config.AreaOfEffect.CircleAroundPoint;
                    break;

                case (int)2:
                    ctx0000/* tmp */ = global::Apocalypse.NetClient.Models.Config.AreaOfEffect.RayThrough;
                    break;

                case (int)3:
                    ctx0000/* tmp */ = global::Apocalypse.NetClient.Models.Config.AreaOfEffect.Ray;
                    break;

                case (int)4:
                    ctx0000/* tmp */ = global::Apocalypse.NetClient.Models.Config.AreaOfEffect.RayAroundPoint;
                    break;

                default:
                    d.ThrowEnumException(typeof(global::Apocalypse.NetClient.Models.Config.AreaOfEffect), raw);
                    break;

            }
            return (global::Apocalypse.NetClient.Models.Config.AreaOfEffect)ctx0000/* tmp */;
        }

        /// <summary>
        /// This writes field 1 and then the wire number: Ray as 0, Cone as 1, CircleInPoint as 2
        /// and RayReducingDamage as 3. Zero is written too, and other values go to
        /// ThrowEnumException.
        /// </summary>
        private static void WriteAreaOfEffectType(global::Apocalypse.NetClient.Models.Config.AreaOfEffectType c, global::ProtoBuf.ProtoWriter d)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, d);
            switch(c)
            {
                case global::Apocalypse.NetClient.Models.Config.AreaOfEffectType.Ray:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)0, d);
                        break;

                case global::Apocalypse.NetClient.Models.Config.AreaOfEffectType.Cone:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)1, d);
                        break;

                case global::Apocalypse.NetClient.Models.Config.AreaOfEffectType.CircleInPoint:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)2, d);
                        break;

                case global::Apocalypse.NetClient.Models.Config.AreaOfEffectType.RayReducingDamage:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)3, d);
                        break;

                default:
                        global::ProtoBuf.ProtoWriter.ThrowEnumException(d, c);
                        break;

            }
        }
        /// <summary>
        /// This reads an int32 with no field header and maps 0 to 3 back to the four names,
        /// ignoring c. For example, raw 1 yields Cone, while raw 4 goes to ThrowEnumException.
        /// </summary>
        private static global::Apocalypse.NetClient.Models.Config.AreaOfEffectType ReadAreaOfEffectType(global::Apocalypse.NetClient.Models.Config.AreaOfEffectType c, global::ProtoBuf.ProtoReader d)
        {
            global::Apocalypse.NetClient.Models.Config.AreaOfEffectType ctx0000/* tmp */ = default;
            var raw = d.ReadInt32();
            switch(raw)
            {
                case (int)0:
                    ctx0000/* tmp */ = global::Apocalypse.NetClient.Models.Config.AreaOfEffectType.Ray;
                    break;

                case (int)1:
                    ctx0000/* tmp */ = global::Apocalypse.NetClient.Models.Config.AreaOfEffectType.Cone;
                    break;

                case (int)2:
                    ctx0000/* tmp */ = global::Apocalypse.NetClient.Models.Config.AreaOfEffectType.CircleInPoint;
                    break;

                case (int)3:
                    ctx0000/* tmp */ = global::Apocalypse.NetClient.Models.Config.AreaOfEffectType.RayReducingDamage;
                    break;

                default:
                    d.ThrowEnumException(typeof(global::Apocalypse.NetClient.Models.Config.AreaOfEffectType), raw);
                    break;

            }
            return (global::Apocalypse.NetClient.Models.Config.AreaOfEffectType)ctx0000/* tmp */;
        }

        /// <summary>
        /// This writes field 1 and then the wire number, with None through WeaponDamage as 0 to 6
        /// in the order listed. A value outside these seven goes to ThrowEnumException, and None is
        /// still written as 0.
        /// </summary>
        private static void WriteBuffPropertyType(global::Apocalypse.NetClient.Models.Config.BuffPropertyType c, global::ProtoBuf.ProtoWriter d)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, d);
            switch(c)
            {
                case global::Apocalypse.NetClient.Models.Config.BuffPropertyType.None:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)0, d);
                        break;

                case global::Apocalypse.NetClient.Models.Config.BuffPropertyType.UnitSpeed:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)1, d);
                        break;

                case global::Apocalypse.NetClient.Models.Config.BuffPropertyType.VisibleRange:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)2, d);
                        break;

                case global::Apocalypse.NetClient.Models.Config.BuffPropertyType.AttackRadius:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)3, d);
                        break;

                case global::Apocalypse.NetClient.Models.Config.BuffPropertyType.WarmupTime:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)4, d);
                        break;

                case global::Apocalypse.NetClient.Models.Config.BuffPropertyType.CritChance:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)5, d);
                        break;

                case global::Apocalypse.NetClient.Models.Config.BuffPropertyType.WeaponDamage:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)6, d);
                        break;

                default:
                        global::ProtoBuf.ProtoWriter.ThrowEnumException(d, c);
                        break;

            }
        }
        /// <summary>
        /// This reads an int32 and maps 0 to 6 back to the seven names, ignoring c. For example,
        /// raw 5 yields CritChance, and raw 7 goes to ThrowEnumException.
        /// </summary>
        private static global::Apocalypse.NetClient.Models.Config.BuffPropertyType ReadBuffPropertyType(global::Apocalypse.NetClient.Models.Config.BuffPropertyType c, global::ProtoBuf.ProtoReader d)
        {
            global::Apocalypse.NetClient.Models.Config.BuffPropertyType ctx0000/* tmp */ = default;
            var raw = d.ReadInt32();
            switch(raw)
            {
                case (int)0:
                    ctx0000/* tmp */ = global::Apocalypse.NetClient.Models.Config.BuffPropertyType.None;
                    break;

                case (int)1:
                    ctx0000/* tmp */ = global::Apocalypse.NetClient.Models.Config.BuffPropertyType.UnitSpeed;
                    break;

                case (int)2:
                    ctx0000/* tmp */ = global::Apocalypse.NetClient.Models.Config.BuffPropertyType.VisibleRange;
                    break;

                case (int)3:
                    ctx0000/* tmp */ = global::Apocalypse.NetClient.Models.Config.BuffPropertyType.AttackRadius;
                    break;

                case (int)4:
                    ctx0000/* tmp */ = global::Apocalypse.NetClient.Models.Config.BuffPropertyType.WarmupTime;
                    break;

                case (int)5:
                    ctx0000/* tmp */ = global::Apocalypse.NetClient.Models.Config.BuffPropertyType.CritChance;
                    break;

                case (int)6:
                    ctx0000/* tmp */ = global::Apocalypse.NetClient.Models.Config.BuffPropertyType.WeaponDamage;
                    break;

                default:
                    d.ThrowEnumException(typeof(global::Apocalypse.NetClient.Models.Config.BuffPropertyType), raw);
                    break;

            }
            return (global::Apocalypse.NetClient.Models.Config.BuffPropertyType)ctx0000/* tmp */;
        }

    }
