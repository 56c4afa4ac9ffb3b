/*
 * Converts a system message wrapper, a family of configuration messages and a family of game
 * messages to and from protobuf wire format, as pairs of static writer and reader methods on the
 * PacketSerializer type model. Each writer emits only fields that differ from their default, each
 * as a field header plus value, and nests child messages in length-prefixed sub-items. Each reader
 * loops over field headers until its message or sub-item ends, dispatches on the field number and
 * skips numbers it does not know. The base message types carry their concrete subtype as a nested
 * sub-item under field numbers from 100 up, so the base reader picks the instance type before it
 * hands off to that subtype's reader. Readers accept an existing instance to merge into, create
 * one on the first field if none was given, and pass every new instance to NoteObject.
 */
using global::ProtoBuf.Meta;

public sealed partial class PacketSerializer : TypeModel
{
            /// <summary>
            /// Writes Topic as field 1 and Message as field 2, both length-delimited. A wrapper
            /// with both values at their defaults writes no bytes at all, so the enclosing sub-item
            /// has length zero.
            /// </summary>
            private static void WriteSystemMessageWrapper(global::Apocalypse.NetClient.Models.System.SystemMessageWrapper obj, global::ProtoBuf.ProtoWriter dest)
            {
                // Only the exact wrapper type is accepted; an instance of any derived type throws
                // here before anything is written, because this writer knows no fields beyond
                // these two.
                if (!(obj.GetType() == typeof(global::Apocalypse.NetClient.Models.System.SystemMessageWrapper)))
                    global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.System.SystemMessageWrapper), obj.GetType());
                // A null Topic is left out entirely rather than written as an empty string, so the
                // reader leaves Topic untouched for that message.
                if (obj.Topic != default(string))
                {
                    // Field 1 with wire type String gives the key byte (1 << 3) | 2 = 0x0A,
                    // followed by a varint byte length and the UTF-8 text.
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest); ProtoBuf.ProtoWriter.WriteString(obj.Topic, dest);
                }
                // A null array is skipped. A non-null empty array is still written, as key 0x12
                // with length 0.
                if (obj.Message != default(byte[]))
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest); ProtoBuf.ProtoWriter.WriteBytes(obj.Message, dest);
                }
            }
            /// <summary>
            /// Fills obj, or a new wrapper if obj is null, from the fields of the current message
            /// and returns it. The result is never null, even when the message holds no fields.
            /// </summary>
            private static global::Apocalypse.NetClient.Models.System.SystemMessageWrapper ReadSystemMessageWrapper(global::Apocalypse.NetClient.Models.System.SystemMessageWrapper obj, global::ProtoBuf.ProtoReader source)
            {
                int field;
                // ReadFieldHeader returns 0 at the end of the current message or sub-item, which
                // ends the loop; any positive value is the field number just read.
                while ((field = source.ReadFieldHeader()) > 0)
                {
                    switch (field)
                    {
                        case 1:
                            // The instance is created only when the first field arrives, so a
                            // caller-supplied obj is reused and merged into rather than replaced.
                            if (obj == default(global::Apocalypse.NetClient.Models.System.SystemMessageWrapper))
                            {
                                obj = new global::Apocalypse.NetClient.Models.System.SystemMessageWrapper();
                                // NoteObject is called straight after construction and before any
                                // field is assigned. Every reader here keeps this order for each
                                // instance it creates.
                                global::ProtoBuf.ProtoReader.NoteObject(obj, source);
                            }
                            var tmp1 = source.ReadString();
                            // The value is assigned only if non-null, so a later field 1
                            // overwrites an earlier one while a null result keeps the current
                            // Topic.
                            if (tmp1 != default(string)) obj.Topic = tmp1;
                            break;
                        case 2:
                            if (obj == default(global::Apocalypse.NetClient.Models.System.SystemMessageWrapper))
                            {
                                obj = new global::Apocalypse.NetClient.Models.System.SystemMessageWrapper();
                                global::ProtoBuf.ProtoReader.NoteObject(obj, source);
                            }
                            // AppendBytes adds the incoming bytes to whatever obj.Message already
                            // holds. When field 2 occurs twice, with 3 and then 2 bytes, Message
                            // ends up as one 5-byte array rather than the last chunk only.
                            var tmp2 = global::ProtoBuf.ProtoReader.AppendBytes(obj.Message, source);
                            if (tmp2 != default(byte[])) obj.Message = tmp2;
                            break;
                        default:
                            if (obj == default(global::Apocalypse.NetClient.Models.System.SystemMessageWrapper))
                            {
                                obj = new global::Apocalypse.NetClient.Models.System.SystemMessageWrapper();
                                global::ProtoBuf.ProtoReader.NoteObject(obj, source);
                            }
                            // Unknown field numbers are consumed and discarded whatever their wire
                            // type, so a message with extra fields still reads, and those values
                            // are lost.
                            source.SkipField();
                            break;
                    }
                }
                // An empty message (ReadFieldHeader returns 0 at once) with no obj passed in still
                // yields a fresh wrapper here, so callers never get null back.
                if (obj == default(global::Apocalypse.NetClient.Models.System.SystemMessageWrapper))
                {
                    obj = new global::Apocalypse.NetClient.Models.System.SystemMessageWrapper();
                    global::ProtoBuf.ProtoReader.NoteObject(obj, source);
                }
                return obj;
            }
            /// <summary>
            /// Writes a configuration message by finding its concrete subtype and nesting that
            /// subtype's fields in a sub-item under field 100 (request) or 101 (response). The base
            /// type writes no fields of its own.
            /// </summary>
            private static void WriteAConfigurationMessage(global::Apocalypse.NetClient.Api.Configuration.AConfigurationMessage obj, global::ProtoBuf.ProtoWriter dest)
            {
                global::Apocalypse.NetClient.Api.Configuration.ConfigurationRequest tmp0;
                // The as-casts are tried in order, request then response, and the first match
                // wins. A type deriving from both chains cannot occur in C#, so at most one branch
                // runs.
                if ((tmp0 = (obj as global::Apocalypse.NetClient.Api.Configuration.ConfigurationRequest)) != default(global::Apocalypse.NetClient.Api.Configuration.ConfigurationRequest))
                {
                    // Field 100 with wire type String gives the key (100 << 3) | 2 = 802, which
                    // encodes as the two varint bytes 0xA2 0x06.
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(100, global::ProtoBuf.WireType.String, dest);
                    // StartSubItem opens a length-prefixed block and EndSubItem closes it with the
                    // written length. The two calls must stay paired around the nested write, or
                    // the length prefix and the stream position fall out of step.
                    global::ProtoBuf.SubItemToken token0 = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
                    WriteConfigurationRequest(tmp0, dest);
                    global::ProtoBuf.ProtoWriter.EndSubItem(token0, dest);
                }
                else
                {
                    global::Apocalypse.NetClient.Api.Configuration.ConfigurationResponse tmp1;
                    if ((tmp1 = (obj as global::Apocalypse.NetClient.Api.Configuration.ConfigurationResponse)) != default(global::Apocalypse.NetClient.Api.Configuration.ConfigurationResponse))
                    {
                        global::ProtoBuf.ProtoWriter.WriteFieldHeader(101, global::ProtoBuf.WireType.String, dest);
                        global::ProtoBuf.SubItemToken token0 = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
                        WriteConfigurationResponse(tmp1, dest);
                        global::ProtoBuf.ProtoWriter.EndSubItem(token0, dest);
                    }
                    else
                    {
                        // Reached only when obj is neither known subtype. An instance of exactly
                        // AConfigurationMessage passes the check and writes nothing; any other
                        // derived type throws.
                        if (!(obj.GetType() == typeof(global::Apocalypse.NetClient.Api.Configuration.AConfigurationMessage)))
                            global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Api.Configuration.AConfigurationMessage), obj.GetType());
                    }
                }
            }
            /// <summary>
            /// Reads a configuration message whose concrete type is chosen by which subtype field
            /// (100 or 101) appears. The result may be a ConfigurationRequest, a
            /// ConfigurationResponse or, when neither field appears, a plain AConfigurationMessage.
            /// </summary>
            private static global::Apocalypse.NetClient.Api.Configuration.AConfigurationMessage ReadAConfigurationMessage(global::Apocalypse.NetClient.Api.Configuration.AConfigurationMessage obj, global::ProtoBuf.ProtoReader source)
            {
                int field;
                while ((field = source.ReadFieldHeader()) > 0)
                {
                    switch (field)
                    {
                        case 100:
                            // The instance is swapped only when one already exists and is of
                            // another type. A null obj is left null so the subtype reader creates
                            // the right type itself, and an obj that already has the right type is
                            // kept so its values are merged into.
                            if (!(obj == default(global::Apocalypse.NetClient.Api.Configuration.AConfigurationMessage) || obj is global::Apocalypse.NetClient.Api.Configuration.ConfigurationRequest))
                            {
                                var tmp0 = source;
                                var tmp1 = obj;
                                var tmp2 = new global::Apocalypse.NetClient.Api.Configuration.ConfigurationRequest();
                                global::ProtoBuf.ProtoReader.NoteObject(tmp2, source);
                                // Merge copies the state of the existing instance into the new
                                // subtype instance through the reader, and the new instance takes
                                // its place. This happens, for example, when the default branch
                                // below has already created a plain base instance because an
                                // unknown field came before field 100.
                                obj = (global::Apocalypse.NetClient.Api.Configuration.AConfigurationMessage)global::ProtoBuf.ProtoReader.Merge(tmp0, tmp1, tmp2);
                            }
                            // StartSubItem limits the reader to the nested block, so the subtype
                            // reader's ReadFieldHeader loop returns 0 at the end of the block and
                            // not at the end of the outer message.
                            var token0 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                            // This cast cannot fail: after the check above, obj is either null or
                            // already a ConfigurationRequest, and casting null yields null.
                            var tmp3 = ReadConfigurationRequest((global::Apocalypse.NetClient.Api.Configuration.ConfigurationRequest)obj, source);
                            global::ProtoBuf.ProtoReader.EndSubItem(token0, source);
                            // The subtype reader may return a new instance when obj was null, so
                            // its result replaces obj; a later field 100 then merges into this
                            // same instance.
                            obj = tmp3;
                            break;
                        case 101:
                            if (!(obj == default(global::Apocalypse.NetClient.Api.Configuration.AConfigurationMessage) || obj is global::Apocalypse.NetClient.Api.Configuration.ConfigurationResponse))
                            {
                                var tmp0 = source;
                                var tmp1 = obj;
                                var tmp2 = new global::Apocalypse.NetClient.Api.Configuration.ConfigurationResponse();
                                global::ProtoBuf.ProtoReader.NoteObject(tmp2, source);
                                obj = (global::Apocalypse.NetClient.Api.Configuration.AConfigurationMessage)global::ProtoBuf.ProtoReader.Merge(tmp0, tmp1, tmp2);
                            }
                            var token1 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                            var tmp4 = ReadConfigurationResponse((global::Apocalypse.NetClient.Api.Configuration.ConfigurationResponse)obj, source);
                            global::ProtoBuf.ProtoReader.EndSubItem(token1, source);
                            obj = tmp4;
                            break;
                        default:
                            if (obj == default(global::Apocalypse.NetClient.Api.Configuration.AConfigurationMessage))
                            {
                                // Unknown fields that arrive before any subtype field make a plain
                                // base instance, which the subtype branches above can later swap
                                // out through Merge.
                                obj = new global::Apocalypse.NetClient.Api.Configuration.AConfigurationMessage();
                                global::ProtoBuf.ProtoReader.NoteObject(obj, source);
                            }
                            source.SkipField();
                            break;
                    }
                }
                if (obj == default(global::Apocalypse.NetClient.Api.Configuration.AConfigurationMessage))
                {
                    obj = new global::Apocalypse.NetClient.Api.Configuration.AConfigurationMessage();
                    global::ProtoBuf.ProtoReader.NoteObject(obj, source);
                }
                return obj;
            }
            /// <summary>
            /// Writes MessageId as field 1, TypeName as field 2 and each entry of TypeNames as its
            /// own field 3, leaving out zero, null or empty values.
            /// </summary>
            private static void WriteConfigurationRequest(global::Apocalypse.NetClient.Api.Configuration.ConfigurationRequest obj, global::ProtoBuf.ProtoWriter dest)
            {
                // A type derived from ConfigurationRequest throws here, since it would have its
                // own subtype field under the base writer and not be written as a plain request.
                if (!(obj.GetType() == typeof(global::Apocalypse.NetClient.Api.Configuration.ConfigurationRequest)))
                    global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Api.Configuration.ConfigurationRequest), obj.GetType());
                // A MessageId of 0 is not written, so on reading it stays at whatever the target
                // instance held, which is 0 for a new one.
                if (obj.MessageId != default(uint))
                {
                    // MessageId is encoded as a varint. For 300 the output is the key byte 0x08,
                    // then 0xAC 0x02: the low seven bits 0x2C with the continuation bit set, then
                    // the remaining 2.
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest); ProtoBuf.ProtoWriter.WriteUInt32(obj.MessageId, dest);
                }
                if (obj.TypeName != default(string))
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest); ProtoBuf.ProtoWriter.WriteString(obj.TypeName, dest);
                }
                // Each element gets its own field-3 header (an unpacked repeated field). Three
                // names produce three key-and-string pairs, and an empty list writes nothing, just
                // like a null one.
                if (obj.TypeNames != null)
                {
                    var tmp6 = obj.TypeNames;
                    if (tmp6 != null)
                        foreach (var item in tmp6)
                        {
                            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest); ProtoBuf.ProtoWriter.WriteString(item, dest);
                        }
                }
            }
            /// <summary>
            /// Reads a configuration request, merging into obj when one is given. Repeated field 3
            /// entries are appended to TypeNames and do not replace it.
            /// </summary>
            private static global::Apocalypse.NetClient.Api.Configuration.ConfigurationRequest ReadConfigurationRequest(global::Apocalypse.NetClient.Api.Configuration.ConfigurationRequest obj, global::ProtoBuf.ProtoReader source)
            {
                int field;
                while ((field = source.ReadFieldHeader()) > 0)
                {
                    switch (field)
                    {
                        case 1:
                            if (obj == default(global::Apocalypse.NetClient.Api.Configuration.ConfigurationRequest))
                            {
                                obj = new global::Apocalypse.NetClient.Api.Configuration.ConfigurationRequest();
                                global::ProtoBuf.ProtoReader.NoteObject(obj, source);
                            }
                            // A later field 1 simply overwrites the earlier MessageId; an explicit
                            // 0 in the stream does set the property to 0.
                            obj.MessageId = source.ReadUInt32();
                            break;
                        case 2:
                            if (obj == default(global::Apocalypse.NetClient.Api.Configuration.ConfigurationRequest))
                            {
                                obj = new global::Apocalypse.NetClient.Api.Configuration.ConfigurationRequest();
                                global::ProtoBuf.ProtoReader.NoteObject(obj, source);
                            }
                            var tmp7 = source.ReadString();
                            if (tmp7 != default(string)) obj.TypeName = tmp7;
                            break;
                        case 3:
                            if (obj == default(global::Apocalypse.NetClient.Api.Configuration.ConfigurationRequest))
                            {
                                obj = new global::Apocalypse.NetClient.Api.Configuration.ConfigurationRequest();
                                global::ProtoBuf.ProtoReader.NoteObject(obj, source);
                            }
                            // An existing TypeNames list is appended to in place, so merging into
                            // an instance keeps its earlier names ahead of the new ones.
                            var tmp8 = obj.TypeNames;
                            var oldVal8 = tmp8;
                            if (tmp8 == null)
                            {
                                tmp8 = new global::System.Collections.Generic.List<string>();
                            }
                            // The current field number is saved so the loop below can keep taking
                            // consecutive entries of the same field without going back to the
                            // outer switch.
                            int lastField8 = source.FieldNumber;
                            do
                            {
                                tmp8.Add(source.ReadString());
                            } while (source.TryReadFieldHeader(lastField8));
                            // The property is assigned only when a new list was created here. An
                            // existing list was already changed in place and needs no
                            // reassignment.
                            var tmp9 = oldVal8 == tmp8 ? null : tmp8;
                            if (tmp9 != null)
                                obj.TypeNames = tmp9;
                            break;
                        default:
                            if (obj == default(global::Apocalypse.NetClient.Api.Configuration.ConfigurationRequest))
                            {
                                obj = new global::Apocalypse.NetClient.Api.Configuration.ConfigurationRequest();
                                global::ProtoBuf.ProtoReader.NoteObject(obj, source);
                            }
                            source.SkipField();
                            break;
                    }
                }
                if (obj == default(global::Apocalypse.NetClient.Api.Configuration.ConfigurationRequest))
                {
                    obj = new global::Apocalypse.NetClient.Api.Configuration.ConfigurationRequest();
                    global::ProtoBuf.ProtoReader.NoteObject(obj, source);
                }
                return obj;
            }
            /// <summary>
            /// Writes RequestMessageId as field 1, Config as a nested transport object under field
            /// 2 and each Configs entry as a nested key/value message under field 3.
            /// </summary>
            private static void WriteConfigurationResponse(global::Apocalypse.NetClient.Api.Configuration.ConfigurationResponse obj, global::ProtoBuf.ProtoWriter dest)
            {
                if (!(obj.GetType() == typeof(global::Apocalypse.NetClient.Api.Configuration.ConfigurationResponse)))
                    global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Api.Configuration.ConfigurationResponse), obj.GetType());
                // A RequestMessageId of 0 is left out, so a response to message id 0 is read back
                // with the default of 0 and is indistinguishable from an unset id.
                if (obj.RequestMessageId != default(uint))
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest); ProtoBuf.ProtoWriter.WriteUInt32(obj.RequestMessageId, dest);
                }
                if (obj.Config != default(global::Apocalypse.NetClient.Network.ATransportObject))
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
                    // Unlike the subtype wrappers and the dictionary entries, which pass null,
                    // this sub-item is opened with the Config instance itself.
                    global::ProtoBuf.SubItemToken token0 = global::ProtoBuf.ProtoWriter.StartSubItem(obj.Config, dest);
                    WriteATransportObject(obj.Config, dest);
                    global::ProtoBuf.ProtoWriter.EndSubItem(token0, dest);
                }
                // Each dictionary entry becomes one field-3 sub-item that WriteKeyValuePair fills;
                // entries are written in the dictionary's enumeration order.
                if (obj.Configs != null)
                {
                    var tmp10 = obj.Configs;
                    if (tmp10 != null)
                        foreach (var item in tmp10)
                        {
                            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
                            global::ProtoBuf.SubItemToken token1 = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
                            WriteKeyValuePair(item, dest);
                            global::ProtoBuf.ProtoWriter.EndSubItem(token1, dest);
                        }
                }
            }
            /// <summary>
            /// Reads a configuration response, merging into obj when one is given; Config merges
            /// into any existing transport object and Configs entries are added to any existing
            /// dictionary.
            /// </summary>
            private static global::Apocalypse.NetClient.Api.Configuration.ConfigurationResponse ReadConfigurationResponse(global::Apocalypse.NetClient.Api.Configuration.ConfigurationResponse obj, global::ProtoBuf.ProtoReader source)
            {
                int field;
                while ((field = source.ReadFieldHeader()) > 0)
                {
                    switch (field)
                    {
                        case 1:
                            if (obj == default(global::Apocalypse.NetClient.Api.Configuration.ConfigurationResponse))
                            {
                                obj = new global::Apocalypse.NetClient.Api.Configuration.ConfigurationResponse();
                                global::ProtoBuf.ProtoReader.NoteObject(obj, source);
                            }
                            obj.RequestMessageId = source.ReadUInt32();
                            break;
                        case 2:
                            if (obj == default(global::Apocalypse.NetClient.Api.Configuration.ConfigurationResponse))
                            {
                                obj = new global::Apocalypse.NetClient.Api.Configuration.ConfigurationResponse();
                                global::ProtoBuf.ProtoReader.NoteObject(obj, source);
                            }
                            // The current Config is passed in so ReadATransportObject can merge
                            // into it rather than start from scratch.
                            var tmp11 = obj.Config;
                            var token0 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                            var tmp12 = ReadATransportObject(tmp11, source);
                            global::ProtoBuf.ProtoReader.EndSubItem(token0, source);
                            var tmp13 = tmp12;
                            // Config is replaced only when the nested read produced a non-null
                            // object, so a failed or empty result keeps the earlier value.
                            if (tmp13 != default(global::Apocalypse.NetClient.Network.ATransportObject)) obj.Config = tmp13;
                            break;
                        case 3:
                            if (obj == default(global::Apocalypse.NetClient.Api.Configuration.ConfigurationResponse))
                            {
                                obj = new global::Apocalypse.NetClient.Api.Configuration.ConfigurationResponse();
                                global::ProtoBuf.ProtoReader.NoteObject(obj, source);
                            }
                            var tmp14 = obj.Configs;
                            var oldVal14 = tmp14;
                            if (tmp14 == null)
                            {
                                // A dictionary is created only when Configs is null; otherwise
                                // entries are added to the existing one, and it is not cleared
                                // first.
                                tmp14 = new global::System.Collections.Generic.Dictionary<string, global::Apocalypse.NetClient.Network.ATransportObject>();
                            }
                            int lastField14 = source.FieldNumber;
                            do
                            {
                                var tmp15 = tmp14;
                                global::System.Collections.Generic.KeyValuePair<string, global::Apocalypse.NetClient.Network.ATransportObject> tmp16;
                                tmp16 = default(global::System.Collections.Generic.KeyValuePair<string, global::Apocalypse.NetClient.Network.ATransportObject>);
                                var tmp17 = tmp16;
                                var token1 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                                // Each entry starts from a default pair, and the pair that
                                // ReadKeyValuePair returns is what gets added.
                                var tmp19 = ReadKeyValuePair(tmp17, source);
                                global::ProtoBuf.ProtoReader.EndSubItem(token1, source);
                                var tmp18 = tmp19;
                                // Dictionary.Add throws ArgumentException on a duplicate key and
                                // ArgumentNullException on a null key, so two entries with the
                                // same key, in one message or across a merge, stop the read with
                                // an exception.
                                tmp15.Add(tmp18.Key, tmp18.Value);
                            } while (source.TryReadFieldHeader(lastField14));
                            // As with TypeNames, the property is written back only when this case
                            // created the dictionary.
                            var tmp20 = oldVal14 == tmp14 ? null : tmp14;
                            if (tmp20 != null)
                                obj.Configs = tmp20;
                            break;
                        default:
                            if (obj == default(global::Apocalypse.NetClient.Api.Configuration.ConfigurationResponse))
                            {
                                obj = new global::Apocalypse.NetClient.Api.Configuration.ConfigurationResponse();
                                global::ProtoBuf.ProtoReader.NoteObject(obj, source);
                            }
                            source.SkipField();
                            break;
                    }
                }
                if (obj == default(global::Apocalypse.NetClient.Api.Configuration.ConfigurationResponse))
                {
                    obj = new global::Apocalypse.NetClient.Api.Configuration.ConfigurationResponse();
                    global::ProtoBuf.ProtoReader.NoteObject(obj, source);
                }
                return obj;
            }
            /// <summary>
            /// Writes a game message by finding its concrete subtype among four types and nesting
            /// it under field 100 (modes request), 101 (modes response), 102 (find-game request) or
            /// 103 (session response).
            /// </summary>
            private static void WriteAGameMessage(global::Apocalypse.NetClient.Api.Game.AGameMessage obj, global::ProtoBuf.ProtoWriter dest)
            {
                global::Apocalypse.NetClient.Api.Game.GameModesRequest tmp0;
                if ((tmp0 = (obj as global::Apocalypse.NetClient.Api.Game.GameModesRequest)) != default(global::Apocalypse.NetClient.Api.Game.GameModesRequest))
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(100, global::ProtoBuf.WireType.String, dest);
                    global::ProtoBuf.SubItemToken token0 = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
                    WriteGameModesRequest(tmp0, dest);
                    global::ProtoBuf.ProtoWriter.EndSubItem(token0, dest);
                }
                else
                {
                    global::Apocalypse.NetClient.Api.Game.GameModesResponse tmp1;
                    if ((tmp1 = (obj as global::Apocalypse.NetClient.Api.Game.GameModesResponse)) != default(global::Apocalypse.NetClient.Api.Game.GameModesResponse))
                    {
                        global::ProtoBuf.ProtoWriter.WriteFieldHeader(101, global::ProtoBuf.WireType.String, dest);
                        global::ProtoBuf.SubItemToken token0 = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
                        WriteGameModesResponse(tmp1, dest);
                        global::ProtoBuf.ProtoWriter.EndSubItem(token0, dest);
                    }
                    else
                    {
                        global::Apocalypse.NetClient.Api.Game.FindGameRequest tmp2;
                        if ((tmp2 = (obj as global::Apocalypse.NetClient.Api.Game.FindGameRequest)) != default(global::Apocalypse.NetClient.Api.Game.FindGameRequest))
                        {
                            global::ProtoBuf.ProtoWriter.WriteFieldHeader(102, global::ProtoBuf.WireType.String, dest);
                            global::ProtoBuf.SubItemToken token0 = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
                            WriteFindGameRequest(tmp2, dest);
                            global::ProtoBuf.ProtoWriter.EndSubItem(token0, dest);
                        }
                        else
                        {
                            global::Apocalypse.NetClient.Api.Game.GameSessionResponse tmp3;
                            if ((tmp3 = (obj as global::Apocalypse.NetClient.Api.Game.GameSessionResponse)) != default(global::Apocalypse.NetClient.Api.Game.GameSessionResponse))
                            {
                                global::ProtoBuf.ProtoWriter.WriteFieldHeader(103, global::ProtoBuf.WireType.String, dest);
                                global::ProtoBuf.SubItemToken token0 = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
                                WriteGameSessionResponse(tmp3, dest);
                                global::ProtoBuf.ProtoWriter.EndSubItem(token0, dest);
                            }
                            else
                            {
                                // An instance of exactly AGameMessage passes this check and writes
                                // no fields; any other derived type not handled above throws.
                                if (!(obj.GetType() == typeof(global::Apocalypse.NetClient.Api.Game.AGameMessage)))
                                    global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Api.Game.AGameMessage), obj.GetType());
                            }
                        }
                    }
                }
            }
            /// <summary>
            /// Reads a game message whose concrete type depends on which of the fields 100 to 103
            /// appears. Each case follows the same swap, cast, nested-read and reassign steps as
            /// the configuration reader.
            /// </summary>
            private static global::Apocalypse.NetClient.Api.Game.AGameMessage ReadAGameMessage(global::Apocalypse.NetClient.Api.Game.AGameMessage obj, global::ProtoBuf.ProtoReader source)
            {
                int field;
                while ((field = source.ReadFieldHeader()) > 0)
                {
                    switch (field)
                    {
                        case 100:
                            // Keeps obj when it is null or already a GameModesRequest; any other
                            // existing instance is replaced below with a GameModesRequest that
                            // carries its merged state.
                            if (!(obj == default(global::Apocalypse.NetClient.Api.Game.AGameMessage) || obj is global::Apocalypse.NetClient.Api.Game.GameModesRequest))
                            {
                                var tmp0 = source;
                                var tmp1 = obj;
                                var tmp2 = new global::Apocalypse.NetClient.Api.Game.GameModesRequest();
                                global::ProtoBuf.ProtoReader.NoteObject(tmp2, source);
                                // After this Merge, obj holds the new subtype instance, so the
                                // cast on the subtype reader call below cannot fail.
                                obj = (global::Apocalypse.NetClient.Api.Game.AGameMessage)global::ProtoBuf.ProtoReader.Merge(tmp0, tmp1, tmp2);
                            }
                            var token0 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                            var tmp3 = ReadGameModesRequest((global::Apocalypse.NetClient.Api.Game.GameModesRequest)obj, source);
                            global::ProtoBuf.ProtoReader.EndSubItem(token0, source);
                            // If fields 100 and then 101 both appear, the second case swaps the
                            // instance again through Merge, so the field seen last decides the
                            // returned type.
                            obj = tmp3;
                            break;
                        case 101:
                            if (!(obj == default(global::Apocalypse.NetClient.Api.Game.AGameMessage) || obj is global::Apocalypse.NetClient.Api.Game.GameModesResponse))
                            {
                                var tmp0 = source;
                                var tmp1 = obj;
                                var tmp2 = new global::Apocalypse.NetClient.Api.Game.GameModesResponse();
                                global::ProtoBuf.ProtoReader.NoteObject(tmp2, source);
                                obj = (global::Apocalypse.NetClient.Api.Game.AGameMessage)global::ProtoBuf.ProtoReader.Merge(tmp0, tmp1, tmp2);
                            }
                            var token1 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                            var tmp4 = ReadGameModesResponse((global::Apocalypse.NetClient.Api.Game.GameModesResponse)obj, source);
                            global::ProtoBuf.ProtoReader.EndSubItem(token1, source);
                            obj = tmp4;
                            break;
                        case 102:
                            if (!(obj == default(global::Apocalypse.NetClient.Api.Game.AGameMessage) || obj is global::Apocalypse.NetClient.Api.Game.FindGameRequest))
                            {
                                var tmp0 = source;
                                var tmp1 = obj;
                                var tmp2 = new global::Apocalypse.NetClient.Api.Game.FindGameRequest();
                                global::ProtoBuf.ProtoReader.NoteObject(tmp2, source);
                                obj = (global::Apocalypse.NetClient.Api.Game.AGameMessage)global::ProtoBuf.ProtoReader.Merge(tmp0, tmp1, tmp2);
                            }
                            var token2 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                            var tmp5 = ReadFindGameRequest((global::Apocalypse.NetClient.Api.Game.FindGameRequest)obj, source);
                            global::ProtoBuf.ProtoReader.EndSubItem(token2, source);
                            obj = tmp5;
                            break;
                        case 103:
                            if (!(obj == default(global::Apocalypse.NetClient.Api.Game.AGameMessage) || obj is global::Apocalypse.NetClient.Api.Game.GameSessionResponse))
                            {
                                var tmp0 = source;
                                var tmp1 = obj;
                                var tmp2 = new global::Apocalypse.NetClient.Api.Game.GameSessionResponse();
                                global::ProtoBuf.ProtoReader.NoteObject(tmp2, source);
                                obj = (global::Apocalypse.NetClient.Api.Game.AGameMessage)global::ProtoBuf.ProtoReader.Merge(tmp0, tmp1, tmp2);
                            }
                            var token3 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                            var tmp6 = ReadGameSessionResponse((global::Apocalypse.NetClient.Api.Game.GameSessionResponse)obj, source);
                            global::ProtoBuf.ProtoReader.EndSubItem(token3, source);
                            obj = tmp6;
                            break;
                        // Unknown fields are skipped as in the other readers, but first a plain
                        // AGameMessage is created if none exists, so the result is never null.
                        default:
                            if (obj == default(global::Apocalypse.NetClient.Api.Game.AGameMessage))
                            {
                                obj = new global::Apocalypse.NetClient.Api.Game.AGameMessage();
                                global::ProtoBuf.ProtoReader.NoteObject(obj, source);
                            }
                            source.SkipField();
                            break;
                    }
                }
                if (obj == default(global::Apocalypse.NetClient.Api.Game.AGameMessage))
                {
                    obj = new global::Apocalypse.NetClient.Api.Game.AGameMessage();
                    global::ProtoBuf.ProtoReader.NoteObject(obj, source);
                }
                return obj;
            }
            /// <summary>
            /// Writes only MessageId, as varint field 1. A request with MessageId 0 therefore
            /// writes no bytes, and its sub-item under field 100 has length zero.
            /// </summary>
            private static void WriteGameModesRequest(global::Apocalypse.NetClient.Api.Game.GameModesRequest obj, global::ProtoBuf.ProtoWriter dest)
            {
                if (!(obj.GetType() == typeof(global::Apocalypse.NetClient.Api.Game.GameModesRequest)))
                    global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Api.Game.GameModesRequest), obj.GetType());
                if (obj.MessageId != default(uint))
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest); ProtoBuf.ProtoWriter.WriteUInt32(obj.MessageId, dest);
                }
            }
            /// <summary>
            /// Reads a game-modes request; only field 1 is known, and every other field is skipped.
            /// </summary>
            private static global::Apocalypse.NetClient.Api.Game.GameModesRequest ReadGameModesRequest(global::Apocalypse.NetClient.Api.Game.GameModesRequest obj, global::ProtoBuf.ProtoReader source)
            {
                int field;
                while ((field = source.ReadFieldHeader()) > 0)
                {
                    switch (field)
                    {
                        case 1:
                            if (obj == default(global::Apocalypse.NetClient.Api.Game.GameModesRequest))
                            {
                                obj = new global::Apocalypse.NetClient.Api.Game.GameModesRequest();
                                global::ProtoBuf.ProtoReader.NoteObject(obj, source);
                            }
                            // Read as an unsigned varint, so the full range from 0 to 4294967295
                            // is kept.
                            obj.MessageId = source.ReadUInt32();
                            break;
                        default:
                            if (obj == default(global::Apocalypse.NetClient.Api.Game.GameModesRequest))
                            {
                                obj = new global::Apocalypse.NetClient.Api.Game.GameModesRequest();
                                global::ProtoBuf.ProtoReader.NoteObject(obj, source);
                            }
                            source.SkipField();
                            break;
                    }
                }
                if (obj == default(global::Apocalypse.NetClient.Api.Game.GameModesRequest))
                {
                    obj = new global::Apocalypse.NetClient.Api.Game.GameModesRequest();
                    global::ProtoBuf.ProtoReader.NoteObject(obj, source);
                }
                return obj;
            }
            /// <summary>
            /// Writes RequestMessageId as field 1 and each GameModes element as a field-2 sub-item
            /// written through the transport-object writer, not through a mode-specific one.
            /// </summary>
            private static void WriteGameModesResponse(global::Apocalypse.NetClient.Api.Game.GameModesResponse obj, global::ProtoBuf.ProtoWriter dest)
            {
                if (!(obj.GetType() == typeof(global::Apocalypse.NetClient.Api.Game.GameModesResponse)))
                    global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Api.Game.GameModesResponse), obj.GetType());
                if (obj.RequestMessageId != default(uint))
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest); ProtoBuf.ProtoWriter.WriteUInt32(obj.RequestMessageId, dest);
                }
                if (obj.GameModes != null)
                {
                    var tmp6 = obj.GameModes;
                    if (tmp6 != null)
                        foreach (var item in tmp6)
                        {
                            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
                            // The element itself is passed to StartSubItem, as with Config in the
                            // configuration response.
                            global::ProtoBuf.SubItemToken token0 = global::ProtoBuf.ProtoWriter.StartSubItem(item, dest);
                            // The polymorphic transport-object writer is used, so each mode is
                            // encoded with whatever subtype layout that writer gives it, and the
                            // reader below must decode it the same way.
                            WriteATransportObject(item, dest);
                            global::ProtoBuf.ProtoWriter.EndSubItem(token0, dest);
                        }
                }
            }
            /// <summary>
            /// Reads a game-modes response; mode entries under field 2 are appended to any existing
            /// GameModes list.
            /// </summary>
            private static global::Apocalypse.NetClient.Api.Game.GameModesResponse ReadGameModesResponse(global::Apocalypse.NetClient.Api.Game.GameModesResponse obj, global::ProtoBuf.ProtoReader source)
            {
                int field;
                while ((field = source.ReadFieldHeader()) > 0)
                {
                    switch (field)
                    {
                        case 1:
                            if (obj == default(global::Apocalypse.NetClient.Api.Game.GameModesResponse))
                            {
                                obj = new global::Apocalypse.NetClient.Api.Game.GameModesResponse();
                                global::ProtoBuf.ProtoReader.NoteObject(obj, source);
                            }
                            obj.RequestMessageId = source.ReadUInt32();
                            break;
                        case 2:
                            if (obj == default(global::Apocalypse.NetClient.Api.Game.GameModesResponse))
                            {
                                obj = new global::Apocalypse.NetClient.Api.Game.GameModesResponse();
                                global::ProtoBuf.ProtoReader.NoteObject(obj, source);
                            }
                            var tmp11 = obj.GameModes;
                            var oldVal11 = tmp11;
                            if (tmp11 == null)
                            {
                                // A new list is created only when GameModes is null; otherwise
                                // entries are appended to the existing list.
                                tmp11 = new global::System.Collections.Generic.List<global::Apocalypse.NetClient.Models.Game.GameMode>();
                            }
                            int lastField11 = source.FieldNumber;
                            do
                            {
                                var tmp13 = tmp11;
                                var token1 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                                // Each entry is read as a fresh transport object (null, so nothing
                                // is merged) and then cast to GameMode. If the nested data yields
                                // another transport subtype, the cast throws InvalidCastException,
                                // and if it yields null, a null entry is added.
                                var tmp12 = (global::Apocalypse.NetClient.Models.Game.GameMode)ReadATransportObject(null, source);
                                global::ProtoBuf.ProtoReader.EndSubItem(token1, source);
                                // Entries keep their stream order. Three consecutive field-2
                                // entries are read in this one loop via TryReadFieldHeader and
                                // appended as list items 0, 1 and 2.
                                tmp13.Add(tmp12);
                            } while (source.TryReadFieldHeader(lastField11));
                            // The list is assigned back only if this case created it; an existing
                            // list was already extended in place.
                            var tmp16 = oldVal11 == tmp11 ? null : tmp11;
                            if (tmp16 != null)
                                obj.GameModes = tmp16;
                            break;
                        default:
                            if (obj == default(global::Apocalypse.NetClient.Api.Game.GameModesResponse))
                            {
                                obj = new global::Apocalypse.NetClient.Api.Game.GameModesResponse();
                                global::ProtoBuf.ProtoReader.NoteObject(obj, source);
                            }
                            source.SkipField();
                            break;
                    }
                }
                if (obj == default(global::Apocalypse.NetClient.Api.Game.GameModesResponse))
                {
                    obj = new global::Apocalypse.NetClient.Api.Game.GameModesResponse();
                    global::ProtoBuf.ProtoReader.NoteObject(obj, source);
                }
                return obj;
            }
}
