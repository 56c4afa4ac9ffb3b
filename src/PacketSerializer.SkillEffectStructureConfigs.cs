/*
 * Reads and writes two config types, SkillEffectConfig and StructureConfig, in the protobuf wire
 * format, as part of the PacketSerializer type model. Each write method checks that the object's
 * type is exactly the expected one, then emits a header and value for each field that is not at
 * its default, in rising field-number order. Each read method loops over field headers until
 * ReadFieldHeader returns 0, creates the target object the first time a field arrives (or at the
 * end, if none did) and sets the matching property, so an existing object passed in is merged into
 * rather than replaced. StructureConfig nests two GeometryBuffs values, which WriteGeometryBuffs
 * and ReadGeometryBuffs handle inside length-delimited sub-items. The only state the methods touch
 * is the ProtoWriter or ProtoReader passed in and the object itself.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class PacketSerializer : TypeModel
{
    static void WriteSkillEffectConfig(global::Apocalypse.NetClient.Models.Config.SkillEffectConfig c, global::ProtoBuf.ProtoWriter d) {
        // Only the exact SkillEffectConfig type is accepted; any derived instance is passed to
        // ThrowUnexpectedSubtype rather than being written with just these fields.
        if((object)c.GetType() != typeof(global::Apocalypse.NetClient.Models.Config.SkillEffectConfig)) ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Config.SkillEffectConfig), c.GetType());
        global::Apocalypse.NetClient.Models.Config.EntityMask Mask = c.Mask;
        // A zero Mask is left out of the stream. On read, the property keeps whatever value the
        // target already had, which is 0 for a fresh object.
        if(Mask != 0) {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, d);
            // Mask is cast to int and written with no range check, unlike Type and
            // BuffPropertyType below. The reader casts it back the same way.
            global::ProtoBuf.ProtoWriter.WriteInt32((int)Mask, d);
        }
        global::Apocalypse.NetClient.Models.Config.EffectType Type = c.Type;
        if(Type != 0) {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, d);
            int typeValue = (int)Type;
            // Only the values 0 to 16 are written. For example, a Type cast from 17 reaches
            // ThrowEnumException, and nothing is written after the header.
            if(typeValue >= 0 && typeValue <= 16) global::ProtoBuf.ProtoWriter.WriteInt32(typeValue, d);
            else global::ProtoBuf.ProtoWriter.ThrowEnumException(d, Type);
        }
        float Value1 = c.Value1;
        // The != test means a value of -0.0 also counts as zero and is left out, while NaN
        // compares unequal to 0 and is written. Fixed32 stores the float as four bytes.
        if(Value1 != (float)0) {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Fixed32, d);
            global::ProtoBuf.ProtoWriter.WriteSingle(Value1, d);
        }
        float Value2 = c.Value2;
        if(Value2 != (float)0) {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Fixed32, d);
            global::ProtoBuf.ProtoWriter.WriteSingle(Value2, d);
        }
        float Value3 = c.Value3;
        if(Value3 != (float)0) {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Fixed32, d);
            global::ProtoBuf.ProtoWriter.WriteSingle(Value3, d);
        }
        float TotemDuration = c.TotemDuration;
        if(TotemDuration != (float)0) {
            // TotemDuration uses field 10, and fields 6 to 9 are unused by this type. A reader
            // that meets those numbers falls into the default case and skips them.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.Fixed32, d);
            global::ProtoBuf.ProtoWriter.WriteSingle(TotemDuration, d);
        }
        if (c.PostEffects != null)
        {
            // Each non-null element is written as its own field-11 entry, so the strings are
            // repeated and not packed. Null elements are dropped: ["a", null, "b"] reads back as
            // ["a", "b"]. An empty or null array writes nothing.
            for(int loc1 = 0; loc1 < c.PostEffects.Length; loc1++) {
                if (c.PostEffects[loc1] != null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(11, global::ProtoBuf.WireType.String, d);
                    global::ProtoBuf.ProtoWriter.WriteString(c.PostEffects[loc1], d);
                }
            }
        }
        global::Apocalypse.NetClient.Models.Config.BuffPropertyType BuffPropertyType = c.BuffPropertyType;
        if(BuffPropertyType != 0) {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(100, global::ProtoBuf.WireType.Variant, d);
            int buffValue = (int)BuffPropertyType;
            // BuffPropertyType is limited to 0 to 6 and uses field 100. Like Type, any other value
            // goes to ThrowEnumException.
            if(buffValue >= 0 && buffValue <= 6) global::ProtoBuf.ProtoWriter.WriteInt32(buffValue, d);
            else global::ProtoBuf.ProtoWriter.ThrowEnumException(d, BuffPropertyType);
        }
    }

    /// <summary>
    /// c may be null or an existing instance to merge into. Every case creates the object before
    /// using it, and NoteObject registers the new instance with the reader. The loop stops when
    /// ReadFieldHeader returns 0, which marks the end of the message.
    /// </summary>
    static global::Apocalypse.NetClient.Models.Config.SkillEffectConfig ReadSkillEffectConfig(global::Apocalypse.NetClient.Models.Config.SkillEffectConfig c, global::ProtoBuf.ProtoReader d)
    {
        int fieldNumber;
        while ((fieldNumber = d.ReadFieldHeader()) > 0) switch(fieldNumber) {
            case 1: {
                if(c == null) {
                    c = new global::Apocalypse.NetClient.Models.Config.SkillEffectConfig();
                    ProtoReader.NoteObject(c, d);
                }
                // Any int32 is cast to EntityMask without a range check, matching the writer.
                global::Apocalypse.NetClient.Models.Config.EntityMask loc1 = (global::Apocalypse.NetClient.Models.Config.EntityMask)d.ReadInt32();
                c.Mask = loc1; // enum EntityMask
                break;
            }
            case 2: {
                if(c == null) {
                    c = new global::Apocalypse.NetClient.Models.Config.SkillEffectConfig();
                    ProtoReader.NoteObject(c, d);
                }
                int num0 = d.ReadInt32();
                // The default value is assigned first because the compiler cannot tell that
                // ThrowEnumException never returns, so loc1 must be definitely assigned. Values
                // outside 0 to 16 throw instead of being stored.
                global::Apocalypse.NetClient.Models.Config.EffectType loc1 = default(global::Apocalypse.NetClient.Models.Config.EffectType);
                if(num0 >= 0 && num0 <= 16) loc1 = (global::Apocalypse.NetClient.Models.Config.EffectType)num0;
                else d.ThrowEnumException(typeof(global::Apocalypse.NetClient.Models.Config.EffectType), num0);
                c.Type = loc1; // enum EffectType
                break;
            }
            case 3: {
                if(c == null) {
                    c = new global::Apocalypse.NetClient.Models.Config.SkillEffectConfig();
                    ProtoReader.NoteObject(c, d);
                }
                float loc1 = d.ReadSingle();
                c.Value1 = loc1;
                break;
            }
            case 4: {
                if(c == null) {
                    c = new global::Apocalypse.NetClient.Models.Config.SkillEffectConfig();
                    ProtoReader.NoteObject(c, d);
                }
                float loc1 = d.ReadSingle();
                c.Value2 = loc1;
                break;
            }
            case 5: {
                if(c == null) {
                    c = new global::Apocalypse.NetClient.Models.Config.SkillEffectConfig();
                    ProtoReader.NoteObject(c, d);
                }
                float loc1 = d.ReadSingle();
                c.Value3 = loc1;
                break;
            }
            case 10: {
                if(c == null) {
                    c = new global::Apocalypse.NetClient.Models.Config.SkillEffectConfig();
                    ProtoReader.NoteObject(c, d);
                }
                float loc1 = d.ReadSingle();
                c.TotemDuration = loc1;
                break;
            }
            case 11: {
                if(c == null) {
                    c = new global::Apocalypse.NetClient.Models.Config.SkillEffectConfig();
                    ProtoReader.NoteObject(c, d);
                }
                // Incoming strings are appended to the existing array, not used to replace it.
                // With PostEffects ["x"] and two consecutive field-11 entries "a" and "b", the
                // result is ["x", "a", "b"].
                string[] oldVal = c.PostEffects;
                string[] newVal;
                List<string> lst = new List<System.String>();
                // The field number is saved so TryReadFieldHeader keeps consuming entries only
                // while the next header is also field 11. Field-11 entries separated by other
                // fields reach this case again and are appended in a second pass.
                int loc2 = d.FieldNumber;
                do {
                    string item = d.ReadString();
                    lst.Add(item);
                } while(d.TryReadFieldHeader(loc2));
                int loc1 = oldVal == null ? 0 : oldVal.Length;
                // The new array is sized as the old length plus the count read. The old part is
                // copied only when there was one, and the list fills the tail from index loc1.
                newVal = new string[loc1 + lst.Count];
                if (loc1 != 0)Array.Copy(oldVal, 0, newVal, 0, loc1);
                lst.CopyTo(newVal, loc1);
                if (newVal != null)c.PostEffects = newVal;
                break;
            }
            case 100: {
                if(c == null) {
                    c = new global::Apocalypse.NetClient.Models.Config.SkillEffectConfig();
                    ProtoReader.NoteObject(c, d);
                }
                int num0 = d.ReadInt32();
                global::Apocalypse.NetClient.Models.Config.BuffPropertyType loc1 = default(global::Apocalypse.NetClient.Models.Config.BuffPropertyType);
                if(num0 >= 0 && num0 <= 6) loc1 = (global::Apocalypse.NetClient.Models.Config.BuffPropertyType)num0;
                else d.ThrowEnumException(typeof(global::Apocalypse.NetClient.Models.Config.BuffPropertyType), num0);
                c.BuffPropertyType = loc1; // enum BuffPropertyType
                break;
            }
            default:
                if(c == null) {
                    c = new global::Apocalypse.NetClient.Models.Config.SkillEffectConfig();
                    ProtoReader.NoteObject(c, d);
                }
                // Unknown field numbers are skipped, but the object is still created first, so a
                // message holding only unknown fields still yields an instance.
                d.SkipField();
                break;
        }
        // A message with no fields at all, or a null c that no case touched, still returns a new,
        // empty SkillEffectConfig and never null.
        if(c == null) {
            c = new global::Apocalypse.NetClient.Models.Config.SkillEffectConfig();
            ProtoReader.NoteObject(c, d);
        }
        return c;
    }

    /// <summary>
    /// Same layout as WriteSkillEffectConfig: an exact type check, then each non-default field in
    /// field order 1 to 12, ending with two nested GeometryBuffs messages.
    /// </summary>
    static void WriteStructureConfig(global::Apocalypse.NetClient.Models.Config.StructureConfig c, global::ProtoBuf.ProtoWriter d) {
        if((object)c.GetType() != typeof(global::Apocalypse.NetClient.Models.Config.StructureConfig)) ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Config.StructureConfig), c.GetType());
        string DamagedEventId = c.DamagedEventId;
        // Only a null string is left out; an empty string is non-null and is written as a
        // zero-length field 1.
        if (DamagedEventId != null) {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, d);
            global::ProtoBuf.ProtoWriter.WriteString(DamagedEventId, d);
        }
        float DamageReduction = c.DamageReduction;
        if(DamageReduction != (float)0) {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Fixed32, d);
            global::ProtoBuf.ProtoWriter.WriteSingle(DamageReduction, d);
        }
        string DestroyedEventId = c.DestroyedEventId;
        if (DestroyedEventId != null) {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, d);
            global::ProtoBuf.ProtoWriter.WriteString(DestroyedEventId, d);
        }
        float Hp = c.Hp;
        if(Hp != (float)0) {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Fixed32, d);
            global::ProtoBuf.ProtoWriter.WriteSingle(Hp, d);
        }
        bool IsMovementBlocker = c.IsMovementBlocker;
        // Booleans are written only when true, so false is never sent and the reader leaves the
        // property unchanged.
        if(IsMovementBlocker == true) {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, d);
            global::ProtoBuf.ProtoWriter.WriteBoolean(IsMovementBlocker, d);
        }
        bool IsViewBlocker = c.IsViewBlocker;
        if(IsViewBlocker == true) {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Variant, d);
            global::ProtoBuf.ProtoWriter.WriteBoolean(IsViewBlocker, d);
        }
        int LimitAmount = c.LimitAmount;
        // LimitAmount and LimitDistance are written as int32 varints whenever they are non-zero,
        // including negative values.
        if(LimitAmount != 0) {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.Variant, d);
            global::ProtoBuf.ProtoWriter.WriteInt32(LimitAmount, d);
        }
        int LimitDistance = c.LimitDistance;
        if(LimitDistance != 0) {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.Variant, d);
            global::ProtoBuf.ProtoWriter.WriteInt32(LimitDistance, d);
        }
        float ShieldValue = c.ShieldValue;
        if(ShieldValue != (float)0) {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.Fixed32, d);
            global::ProtoBuf.ProtoWriter.WriteSingle(ShieldValue, d);
        }
        float Weight = c.Weight;
        if(Weight != (float)0) {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.Fixed32, d);
            global::ProtoBuf.ProtoWriter.WriteSingle(Weight, d);
        }
        // A nested message is written as field 11 with the String (length-delimited) wire type.
        // The token from StartSubItem must be passed to EndSubItem after WriteGeometryBuffs, so
        // the sub-item is closed around exactly the nested bytes.
        if (c.AttackerBuffs != null)
        {
            global::Apocalypse.NetClient.Models.Config.GeometryBuffs AttackerBuffs = c.AttackerBuffs;
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(11, global::ProtoBuf.WireType.String, d);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(AttackerBuffs, d);
            WriteGeometryBuffs(AttackerBuffs, d);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, d);
        }
        // DefenceBuffs follows the same sub-item pattern under field 12 and is left out when null.
        if (c.DefenceBuffs != null)
        {
            global::Apocalypse.NetClient.Models.Config.GeometryBuffs DefenceBuffs = c.DefenceBuffs;
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(12, global::ProtoBuf.WireType.String, d);
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(DefenceBuffs, d);
            WriteGeometryBuffs(DefenceBuffs, d);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, d);
        }
    }

    /// <summary>
    /// Same merge-and-lazy-create pattern as ReadSkillEffectConfig. It returns the instance passed
    /// in, or a new one, after the loop ends on header 0, and it is never null.
    /// </summary>
    static global::Apocalypse.NetClient.Models.Config.StructureConfig ReadStructureConfig(global::Apocalypse.NetClient.Models.Config.StructureConfig c, global::ProtoBuf.ProtoReader d)
    {
        int fieldNumber;
        while ((fieldNumber = d.ReadFieldHeader()) > 0) switch(fieldNumber) {
            case 1: {
                if(c == null) {
                    c = new global::Apocalypse.NetClient.Models.Config.StructureConfig();
                    ProtoReader.NoteObject(c, d);
                }
                string loc2 = d.ReadString();
                string loc1 = loc2;
                // The null check keeps an existing DamagedEventId if ReadString yields null. A
                // non-null string, including an empty one, overwrites the current value.
                if (loc1 != null) c.DamagedEventId = loc1; // string
                break;
            }
            case 2: {
                if(c == null) {
                    c = new global::Apocalypse.NetClient.Models.Config.StructureConfig();
                    ProtoReader.NoteObject(c, d);
                }
                float loc1 = d.ReadSingle();
                c.DamageReduction = loc1;
                break;
            }
            case 3: {
                if(c == null) {
                    c = new global::Apocalypse.NetClient.Models.Config.StructureConfig();
                    ProtoReader.NoteObject(c, d);
                }
                string loc2 = d.ReadString();
                string loc1 = loc2;
                if (loc1 != null) c.DestroyedEventId = loc1; // string
                break;
            }
            case 4: {
                if(c == null) {
                    c = new global::Apocalypse.NetClient.Models.Config.StructureConfig();
                    ProtoReader.NoteObject(c, d);
                }
                float loc1 = d.ReadSingle();
                c.Hp = loc1;
                break;
            }
            case 5: {
                if(c == null) {
                    c = new global::Apocalypse.NetClient.Models.Config.StructureConfig();
                    ProtoReader.NoteObject(c, d);
                }
                // ReadBoolean sets the property from the wire value. The writer only sends true,
                // but a false read here still overwrites the current value.
                bool loc1 = d.ReadBoolean();
                c.IsMovementBlocker = loc1; // bool
                break;
            }
            case 6: {
                if(c == null) {
                    c = new global::Apocalypse.NetClient.Models.Config.StructureConfig();
                    ProtoReader.NoteObject(c, d);
                }
                bool loc1 = d.ReadBoolean();
                c.IsViewBlocker = loc1; // bool
                break;
            }
            case 7: {
                if(c == null) {
                    c = new global::Apocalypse.NetClient.Models.Config.StructureConfig();
                    ProtoReader.NoteObject(c, d);
                }
                int loc1 = d.ReadInt32();
                c.LimitAmount = loc1;
                break;
            }
            case 8: {
                if(c == null) {
                    c = new global::Apocalypse.NetClient.Models.Config.StructureConfig();
                    ProtoReader.NoteObject(c, d);
                }
                int loc1 = d.ReadInt32();
                c.LimitDistance = loc1;
                break;
            }
            case 9: {
                if(c == null) {
                    c = new global::Apocalypse.NetClient.Models.Config.StructureConfig();
                    ProtoReader.NoteObject(c, d);
                }
                float loc1 = d.ReadSingle();
                c.ShieldValue = loc1;
                break;
            }
            case 10: {
                if(c == null) {
                    c = new global::Apocalypse.NetClient.Models.Config.StructureConfig();
                    ProtoReader.NoteObject(c, d);
                }
                float loc1 = d.ReadSingle();
                c.Weight = loc1;
                break;
            }
            case 11: {
                if(c == null) {
                    c = new global::Apocalypse.NetClient.Models.Config.StructureConfig();
                    ProtoReader.NoteObject(c, d);
                }
                // The current AttackerBuffs is passed into ReadGeometryBuffs as its target, and
                // StartSubItem and EndSubItem limit that read to the sub-message's bytes. The
                // outer loop then resumes after them.
                global::Apocalypse.NetClient.Models.Config.GeometryBuffs oldVal = c.AttackerBuffs;
                global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(d);
                global::Apocalypse.NetClient.Models.Config.GeometryBuffs newVal = ReadGeometryBuffs(oldVal, d);
                ProtoReader.EndSubItem(token, d);
                global::Apocalypse.NetClient.Models.Config.GeometryBuffs loc1 = newVal;
                // The property is set only when ReadGeometryBuffs returns non-null, so a null
                // result keeps the previous AttackerBuffs.
                if (loc1 != null) c.AttackerBuffs = loc1; // message
                break;
            }
            case 12: {
                if(c == null) {
                    c = new global::Apocalypse.NetClient.Models.Config.StructureConfig();
                    ProtoReader.NoteObject(c, d);
                }
                // DefenceBuffs is read the same way under field 12, starting from its current
                // value.
                global::Apocalypse.NetClient.Models.Config.GeometryBuffs oldVal = c.DefenceBuffs;
                global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(d);
                global::Apocalypse.NetClient.Models.Config.GeometryBuffs newVal = ReadGeometryBuffs(oldVal, d);
                ProtoReader.EndSubItem(token, d);
                global::Apocalypse.NetClient.Models.Config.GeometryBuffs loc1 = newVal;
                if (loc1 != null) c.DefenceBuffs = loc1; // message
                break;
            }
            default:
                if(c == null) {
                    c = new global::Apocalypse.NetClient.Models.Config.StructureConfig();
                    ProtoReader.NoteObject(c, d);
                }
                // Unknown fields, including any higher-numbered ones, are skipped so the reader
                // stays aligned on the next header.
                d.SkipField();
                break;
        }
        // A StructureConfig is always returned, even for a message with no fields at all.
        if(c == null) {
            c = new global::Apocalypse.NetClient.Models.Config.StructureConfig();
            ProtoReader.NoteObject(c, d);
        }
        return c;
    }

}
