/*
 * Serializes string-keyed pairs by hand with protobuf-net, as a small message whose field 1 is the
 * key and field 2 the value. The writers omit null parts entirely. The readers start from the pair
 * passed in and overwrite only the parts the stream supplies, so a missing field keeps that part's
 * prior value. GetKeyImpl maps a type to its index in knownTypes.
 */
using System;
using System.Collections.Generic;

using ProtoBuf.Meta;
using ProtoBuf;

using Apocalypse.NetClient.Network;

public sealed partial class PacketSerializer : TypeModel 
{
    /// <summary>
    /// The value goes out as a length-delimited nested message written by WriteATransportObject,
    /// not as a string; WireType.String is protobuf's length-delimited wire type.
    /// </summary>
    private static void WriteKeyValuePair(KeyValuePair<string, ATransportObject> pair,
        ProtoWriter writer)
    {
        string key = pair.Key;
        if (key != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoWriter.WriteString(key, writer);
        }
        ATransportObject value = pair.Value;
        if (value != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            // StartSubItem and EndSubItem must pair up around the nested write so the sub-message
            // gets its length prefix.
            SubItemToken token = ProtoWriter.StartSubItem(value, writer);
            WriteATransportObject(value, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }
    private static KeyValuePair<string, ATransportObject> ReadKeyValuePair(
        KeyValuePair<string, ATransportObject> pair,
        ProtoReader reader)
    {
        string key = pair.Key;
        ATransportObject value = pair.Value;
        int num;
        // ReadFieldHeader returns 0 at the end of the current message, which ends the loop.
        while ((num = reader.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    {
                        string text = reader.ReadString();
                        if (text != null)
                        {
                            key = text;
                        }
                        break;
                    }
                case 2:
                    {
                        // The current value is handed to ReadATransportObject so it can be merged
                        // into; a null result leaves the previous value in place.
                        ATransportObject aTransportObject = value;
                        SubItemToken token = ProtoReader.StartSubItem(reader);
                        ATransportObject aTransportObject2 = 
                            ReadATransportObject(aTransportObject, reader);
                        ProtoReader.EndSubItem(token, reader);
                        if (aTransportObject2 != null)
                        {
                            value = aTransportObject2;
                        }
                        break;
                    }
                default:
                    // Unknown field numbers are skipped rather than rejected, so extra fields do
                    // not stop the read.
                    reader.SkipField();
                    break;
            }
        }
        // KeyValuePair is immutable, so the result is rebuilt from the collected parts.
        pair = new KeyValuePair<string, ATransportObject>(key, value);
        return pair;
    }

    private static void WriteKeyValuePair(KeyValuePair<string, string> pair, ProtoWriter writer)
    {
        string key = pair.Key;
        if (key != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoWriter.WriteString(key, writer);
        }
        string value = pair.Value;
        if (value != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            ProtoWriter.WriteString(value, writer);
        }
    }

    /// <summary>
    /// For example, given the pair ("a", null) and a stream holding only field 2 with "x", this
    /// returns ("a", "x").
    /// </summary>
    private static KeyValuePair<string, string> ReadKeyValuePair(KeyValuePair<string, string> pair,
        ProtoReader reader)
    {
        string key = pair.Key;
        string value = pair.Value;
        int field;
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
            case 1:
                {
                    string text = reader.ReadString();
                    if (text != null)
                    {
                        key = text;
                    }
                    break;
                }
            case 2:
                {
                    string text2 = reader.ReadString();
                    if (text2 != null)
                    {
                        value = text2;
                    }
                    break;
                }
            default:
                reader.SkipField();
                break;
            }
        }

        pair = new KeyValuePair<string, string>(key, value);
        return pair;
    }

    /// <summary>
    /// Returns the registered index for the type, or -1 when knownTypes has no entry for it.
    /// </summary>
    protected override int GetKeyImpl(Type type)
    {
        int index;
        if (knownTypes.TryGetValue(type, out index))
        {
            return index;
        }
        return -1;
    }
}
