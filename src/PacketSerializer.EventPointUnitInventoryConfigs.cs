/*
 * Converts four configuration types to and from the protobuf wire format using protobuf-net's
 * ProtoWriter and ProtoReader, with one Write and one Read method per type. Each Write method
 * emits a field only when its value differs from the default, tagging it with a fixed field number
 * and wire type. The matching Read method switches on those same numbers, so the two must be
 * changed together. Read methods take an existing instance or null: they merge decoded fields into
 * it, create and register a new instance on first need, and skip fields they do not know. Repeated
 * string fields are appended to any array already present.
 */
using Apocalypse.NetClient.Models.Config;
using ProtoBuf.Meta;
using System;

#pragma warning disable CS1591, CS0612, CS3021, IDE1006
    public sealed partial class PacketSerializer : TypeModel
    {
        /// <summary>
        /// Writes an EventConfig's two floats into d as fields 1 and 2; no length prefix or end
        /// marker is written here, only field headers and their payloads.
        /// </summary>
        private static void WriteEventConfig(Apocalypse.NetClient.Models.Config.EventConfig c, global::ProtoBuf.ProtoWriter d)
        {
            // Only the exact type is accepted: an instance of a subclass makes
            // ThrowUnexpectedSubtype throw before any bytes are written.
            if (c.GetType() != typeof(global::Apocalypse.NetClient.Models.Config.EventConfig)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Config.EventConfig), c.GetType());
            var x = c.Duration;
            // Zero is omitted, so a reader sees an absent field and keeps whatever value its
            // instance already holds; if a constructor gives Duration a nonzero value, a written
            // zero comes back as that value. The value -0.0f compares equal to 0 and is skipped
            // too, while NaN compares unequal and is written.
            if (x != default(float))
            {
                // Fixed32 stores the float as four little-endian bytes after a header whose value
                // is (1 << 3) | 5 = 13, which fits in one byte.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Fixed32, d);
                global::ProtoBuf.ProtoWriter.WriteSingle(x, d);
            }
            ;
            var y = c.Radius;
            if (y != default(float))
            {
                // Field 2 gets header (2 << 3) | 5 = 21; these numbers must stay equal to the ones
                // ReadEventConfig switches on, or values land in the wrong property or are
                // skipped.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Fixed32, d);
                global::ProtoBuf.ProtoWriter.WriteSingle(y, d);
            }
            ;
        }

        /// <summary>
        /// Decodes fields into c, or into a new EventConfig when c is null, and returns the
        /// instance that was filled; when c is non-null the same reference comes back with only the
        /// fields present in the stream changed.
        /// </summary>
        private static global::Apocalypse.NetClient.Models.Config.EventConfig ReadEventConfig(global::Apocalypse.NetClient.Models.Config.EventConfig c, global::ProtoBuf.ProtoReader d)
        {
            int num;
            // ReadFieldHeader returns 0 at the end of the current message, which ends the loop;
            // each positive value is a field number dispatched below.
            while ((num = d.ReadFieldHeader()) > 0)
            {
                switch (num)
                {
                    case 1:
                        // The instance is created lazily on the first field and passed to
                        // NoteObject so the reader records it; a caller-supplied instance is
                        // filled in place instead.
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.EventConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        // A repeated scalar field simply overwrites, so the last occurrence wins:
                        // Duration 2.5 followed by Duration 4.0 leaves 4.0.
                        c.Duration = d.ReadSingle();
                        continue;
                    case 2:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.EventConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        c.Radius = d.ReadSingle();
                        continue;
                    default:
                        // Unknown field numbers still create the instance; SkipField then consumes
                        // that field's payload according to its wire type, so the loop resumes at
                        // the next header.
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.EventConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        d.SkipField();
                        continue;
                }
            }
            // An empty message never enters a case, so this step makes the result non-null: with c
            // null and no fields, a default-constructed instance is returned.
            if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.EventConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
            return c;
        }

        /// <summary>
        /// Writes up to thirteen FocusPointConfig fields, numbered 1 to 13, mixing fixed 32-bit
        /// floats, varint ints and length-delimited strings.
        /// </summary>
        private static void WriteFocusPointConfig(Apocalypse.NetClient.Models.Config.FocusPointConfig c, global::ProtoBuf.ProtoWriter d)
        {
            if (c.GetType() != typeof(global::Apocalypse.NetClient.Models.Config.FocusPointConfig)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Config.FocusPointConfig), c.GetType());
            var x = c.ArmorId;
            // Null strings are omitted, but an empty string is written as a header plus zero
            // length, so "" and null stay distinct on the wire.
            if (!(x is null))
            {
                // Wire type String is length-delimited: header (1 << 3) | 2 = 10, then a varint
                // byte count, then the UTF-8 bytes.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, d);
                global::ProtoBuf.ProtoWriter.WriteString(x, d);
            }
            ;
            var y = c.Drag;
            if (y != default(float))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Fixed32, d);
                global::ProtoBuf.ProtoWriter.WriteSingle(y, d);
            }
            ;
            var z = c.HitPoints;
            if (z != default(int))
            {
                // Int32 uses varint encoding: a small positive value takes one or two bytes, while
                // a negative value is sign-extended to 64 bits and takes ten bytes.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, d);
                global::ProtoBuf.ProtoWriter.WriteInt32(z, d);
            }
            ;
            var aa = c.MovementSpeed;
            if (aa != default(float))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Fixed32, d);
                global::ProtoBuf.ProtoWriter.WriteSingle(aa, d);
            }
            ;
            var ab = c.PushDamageModifier;
            if (ab != default(float))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Fixed32, d);
                global::ProtoBuf.ProtoWriter.WriteSingle(ab, d);
            }
            ;
            var ac = c.PushFragileModifier;
            if (ac != default(float))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Fixed32, d);
                global::ProtoBuf.ProtoWriter.WriteSingle(ac, d);
            }
            ;
            var ad = c.SkillIds;
            if (!(ad is null))
            {
                // Each element gets its own field 7 header rather than one packed block, and null
                // elements are dropped, so ["a", null, "b"] reads back as ["a", "b"]; an empty
                // array writes nothing at all.
                foreach (var ae in ad)
                {
                    if (ae is null)
                    {
                        continue;
                    }
                    else
                    {
                        global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.String, d);
                        global::ProtoBuf.ProtoWriter.WriteString(ae, d);
                    }
                }
            }
            var af = c.TempHitPointsInNetworkGame;
            if (af != default(int))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.Variant, d);
                global::ProtoBuf.ProtoWriter.WriteInt32(af, d);
            }
            ;
            var ag = c.TurnSpeed;
            if (ag != default(float))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.Fixed32, d);
                global::ProtoBuf.ProtoWriter.WriteSingle(ag, d);
            }
            ;
            var ah = c.VisibleRange;
            if (ah != default(float))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.Fixed32, d);
                global::ProtoBuf.ProtoWriter.WriteSingle(ah, d);
            }
            ;
            var ai = c.WeaponId;
            if (!(ai is null))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(11, global::ProtoBuf.WireType.String, d);
                global::ProtoBuf.ProtoWriter.WriteString(ai, d);
            }
            ;
            var aj = c.Weight;
            if (aj != default(float))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(12, global::ProtoBuf.WireType.Fixed32, d);
                global::ProtoBuf.ProtoWriter.WriteSingle(aj, d);
            }
            ;
            // Radius carries the highest number, 13, although the earlier fields follow
            // alphabetical order; the reader identifies fields by number, not by position in the
            // stream.
            var ak = c.Radius;
            if (ak != default(float))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(13, global::ProtoBuf.WireType.Fixed32, d);
                global::ProtoBuf.ProtoWriter.WriteSingle(ak, d);
            }
            ;
        }

        /// <summary>
        /// Mirror of WriteFocusPointConfig: each field number maps back to the property written
        /// under it, with the same lazy creation, last-wins and skip behaviour as ReadEventConfig.
        /// </summary>
        private static global::Apocalypse.NetClient.Models.Config.FocusPointConfig ReadFocusPointConfig(global::Apocalypse.NetClient.Models.Config.FocusPointConfig c, global::ProtoBuf.ProtoReader d)
        {
            int num;
            while ((num = d.ReadFieldHeader()) > 0)
            {
                switch (num)
                {
                    case 1:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.FocusPointConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        string s1 = d.ReadString();
                        // The assignment happens only for a non-null result, so a null never
                        // overwrites an ArmorId the instance already holds.
                        if (!(s1 is null)) c.ArmorId = s1;
                        continue;
                    case 2:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.FocusPointConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        c.Drag = d.ReadSingle();
                        continue;
                    case 3:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.FocusPointConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        c.HitPoints = d.ReadInt32();
                        continue;
                    case 4:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.FocusPointConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        c.MovementSpeed = d.ReadSingle();
                        continue;
                    case 5:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.FocusPointConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        c.PushDamageModifier = d.ReadSingle();
                        continue;
                    case 6:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.FocusPointConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        c.PushFragileModifier = d.ReadSingle();
                        continue;
                    case 7:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.FocusPointConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        // The existing array is captured first so that new entries are appended
                        // after it instead of replacing it.
                        string[] s2 = c.SkillIds;
                        string[] x;
                        var y = new System.Collections.Generic.List<string>();
                        // The current field number is remembered so TryReadFieldHeader consumes
                        // further headers only while they carry this same number; a header with
                        // another number is left for the outer loop.
                        int z = d.FieldNumber;
                        // At least one string is read, because the header that led into this case
                        // already announced one element.
                        do
                        {
                            y.Add(d.ReadString());
                        }
                        while (d.TryReadFieldHeader(z));
                        var aa = s2;
                        int ab = aa is null ? 0 : aa.Length;
                        // The combined array is sized as old length plus new count: with existing
                        // ["a"] and incoming "b", "c", ab is 1, x gets 3 slots and ends as ["a",
                        // "b", "c"]. If field 7 appears again after other fields, this case runs
                        // again and appends that run too, since SkillIds now holds the earlier
                        // result.
                        x = new string[ab + y.Count];
                        // The copy is skipped when nothing exists to copy, which also avoids
                        // passing a null source array.
                        if (ab != 0) Array.Copy(s2, x, ab);
                        y.CopyTo(x, ab);
                        if (!(x is null)) c.SkillIds = x;
                        continue;
                    case 8:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.FocusPointConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        c.TempHitPointsInNetworkGame = d.ReadInt32();
                        continue;
                    case 9:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.FocusPointConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        c.TurnSpeed = d.ReadSingle();
                        continue;
                    case 10:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.FocusPointConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        c.VisibleRange = d.ReadSingle();
                        continue;
                    case 11:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.FocusPointConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        string s3 = d.ReadString();
                        if (!(s3 is null)) c.WeaponId = s3;
                        continue;
                    case 12:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.FocusPointConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        c.Weight = d.ReadSingle();
                        continue;
                    case 13:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.FocusPointConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        c.Radius = d.ReadSingle();
                        continue;
                    default:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.FocusPointConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        d.SkipField();
                        continue;
                }
            }
            if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.FocusPointConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
            return c;
        }

        /// <summary>
        /// Writes up to seventeen HumanUnitConfig fields, numbered 1 to 17; besides the shapes
        /// FocusPointConfig uses, it adds an enum, a bool and more string ids.
        /// </summary>
        private static void WriteHumanUnitConfig(Apocalypse.NetClient.Models.Config.HumanUnitConfig c, global::ProtoBuf.ProtoWriter d)
        {
            if (c.GetType() != typeof(global::Apocalypse.NetClient.Models.Config.HumanUnitConfig)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Config.HumanUnitConfig), c.GetType());
            var x = c.ArmorId;
            if (!(x is null))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, d);
                global::ProtoBuf.ProtoWriter.WriteString(x, d);
            }
            ;
            var y = c.Drag;
            if (y != default(float))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Fixed32, d);
                global::ProtoBuf.ProtoWriter.WriteSingle(y, d);
            }
            ;
            var z = c.Gender;
            // The enum is skipped when it equals default(Gender), whose underlying value is 0;
            // whichever member has value 0, if any, is never written and comes back only through
            // the instance's own initial value.
            if (z != default(global::Apocalypse.NetClient.Models.Config.Gender))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, d);
                // Only Male and Female are encodable, each as its integer value; any other value,
                // such as an out-of-range int cast to Gender, makes ThrowEnumException throw after
                // the field 3 header has already been written.
                switch (z)
                {
                    case global::Apocalypse.NetClient.Models.Config.Gender.Male:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)global::Apocalypse.NetClient.Models.Config.Gender.Male, d);
                        break;
                    case global::Apocalypse.NetClient.Models.Config.Gender.Female:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)global::Apocalypse.NetClient.Models.Config.Gender.Female, d);
                        break;
                    default:
                        global::ProtoBuf.ProtoWriter.ThrowEnumException(d, z);
                        break;
                }
            }
            ;
            var aa = c.HitPoints;
            if (aa != default(int))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, d);
                global::ProtoBuf.ProtoWriter.WriteInt32(aa, d);
            }
            ;
            var ab = c.PlayerCanTake;
            // A bool is written only when true, as a one-byte varint 1 under header (5 << 3) | 0 =
            // 40.
            if (ab != default(bool))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, d);
                global::ProtoBuf.ProtoWriter.WriteBoolean(ab, d);
            }
            ;
            var ac = c.MovementEventId;
            if (!(ac is null))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.String, d);
                global::ProtoBuf.ProtoWriter.WriteString(ac, d);
            }
            ;
            var ad = c.MovementSpeed;
            if (ad != default(float))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.Fixed32, d);
                global::ProtoBuf.ProtoWriter.WriteSingle(ad, d);
            }
            ;
            var ae = c.OnHitEventId;
            if (!(ae is null))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.String, d);
                global::ProtoBuf.ProtoWriter.WriteString(ae, d);
            }
            ;
            var af = c.PushDamageModifier;
            if (af != default(float))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.Fixed32, d);
                global::ProtoBuf.ProtoWriter.WriteSingle(af, d);
            }
            ;
            var ag = c.PushFragileModifier;
            if (ag != default(float))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.Fixed32, d);
                global::ProtoBuf.ProtoWriter.WriteSingle(ag, d);
            }
            ;
            var ah = c.SkillIds;
            if (!(ah is null))
            {
                // Same per-element encoding and null dropping as FocusPointConfig's skill list,
                // but field numbers are per type: SkillIds is 7 there and 11 here.
                foreach (var ai in ah)
                {
                    if (ai is null)
                    {
                        continue;
                    }
                    else
                    {
                        global::ProtoBuf.ProtoWriter.WriteFieldHeader(11, global::ProtoBuf.WireType.String, d);
                        global::ProtoBuf.ProtoWriter.WriteString(ai, d);
                    }
                }
            }
            var aj = c.TurnSpeed;
            if (aj != default(float))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(12, global::ProtoBuf.WireType.Fixed32, d);
                global::ProtoBuf.ProtoWriter.WriteSingle(aj, d);
            }
            ;
            var ak = c.VisibleRange;
            if (ak != default(float))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(13, global::ProtoBuf.WireType.Fixed32, d);
                global::ProtoBuf.ProtoWriter.WriteSingle(ak, d);
            }
            ;
            var al = c.WeaponId;
            if (!(al is null))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(14, global::ProtoBuf.WireType.String, d);
                global::ProtoBuf.ProtoWriter.WriteString(al, d);
            }
            ;
            var am = c.Weight;
            if (am != default(float))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(15, global::ProtoBuf.WireType.Fixed32, d);
                global::ProtoBuf.ProtoWriter.WriteSingle(am, d);
            }
            ;
            // SkinId and Radius take the two highest numbers, 16 and 17, after the alphabetically
            // ordered fields.
            var an = c.SkinId;
            if (!(an is null))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(16, global::ProtoBuf.WireType.String, d);
                global::ProtoBuf.ProtoWriter.WriteString(an, d);
            }
            ;
            var ao = c.Radius;
            if (ao != default(float))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(17, global::ProtoBuf.WireType.Fixed32, d);
                global::ProtoBuf.ProtoWriter.WriteSingle(ao, d);
            }
            ;
        }

        /// <summary>
        /// Decodes HumanUnitConfig fields 1 to 17 with the same merge rules as the other readers;
        /// unlike the float and string cases, field 3 throws on a value outside the Gender members.
        /// </summary>
        private static global::Apocalypse.NetClient.Models.Config.HumanUnitConfig ReadHumanUnitConfig(global::Apocalypse.NetClient.Models.Config.HumanUnitConfig c, global::ProtoBuf.ProtoReader d)
        {
            int num;
            while ((num = d.ReadFieldHeader()) > 0)
            {
                switch (num)
                {
                    case 1:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.HumanUnitConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        string s1 = d.ReadString();
                        if (!(s1 is null)) c.ArmorId = s1;
                        continue;
                    case 2:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.HumanUnitConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        c.Drag = d.ReadSingle();
                        continue;
                    case 3:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.HumanUnitConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        int x = d.ReadInt32();
                        // The raw int is checked against the two known members; any other number
                        // goes to ThrowEnumException instead of being stored in Gender.
                        switch (x)
                        {
                            case (int)global::Apocalypse.NetClient.Models.Config.Gender.Male:
                                c.Gender = global::Apocalypse.NetClient.Models.Config.Gender.Male;
                                break;
                            case (int)global::Apocalypse.NetClient.Models.Config.Gender.Female:
                                c.Gender = global::Apocalypse.NetClient.Models.Config.Gender.Female;
                                break;
                            default:
                                d.ThrowEnumException(typeof(global::Apocalypse.NetClient.Models.Config.Gender), x);
                                break;
                        }
                        continue;
                    case 4:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.HumanUnitConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        c.HitPoints = d.ReadInt32();
                        continue;
                    case 5:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.HumanUnitConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        // The writer emits this field only when true, so an absent field leaves
                        // PlayerCanTake at whatever value the instance already had.
                        c.PlayerCanTake = d.ReadBoolean();
                        continue;
                    case 6:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.HumanUnitConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        string s2 = d.ReadString();
                        if (!(s2 is null)) c.MovementEventId = s2;
                        continue;
                    case 7:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.HumanUnitConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        c.MovementSpeed = d.ReadSingle();
                        continue;
                    case 8:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.HumanUnitConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        string s3 = d.ReadString();
                        if (!(s3 is null)) c.OnHitEventId = s3;
                        continue;
                    case 9:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.HumanUnitConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        c.PushDamageModifier = d.ReadSingle();
                        continue;
                    case 10:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.HumanUnitConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        c.PushFragileModifier = d.ReadSingle();
                        continue;
                    case 11:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.HumanUnitConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        string[] s4 = c.SkillIds;
                        string[] y;
                        var z = new System.Collections.Generic.List<string>();
                        // Here the captured number is 11; TryReadFieldHeader stops at the first
                        // header carrying any other number.
                        int aa = d.FieldNumber;
                        do
                        {
                            z.Add(d.ReadString());
                        }
                        while (d.TryReadFieldHeader(aa));
                        var ab = s4;
                        // Example: with no existing skills ac is 0, so y gets exactly z.Count
                        // slots and Array.Copy is not called; the strings are appended exactly as
                        // in ReadFocusPointConfig.
                        int ac = ab is null ? 0 : ab.Length;
                        y = new string[ac + z.Count];
                        if (ac != 0) Array.Copy(s4, y, ac);
                        z.CopyTo(y, ac);
                        if (!(y is null)) c.SkillIds = y;
                        continue;
                    case 12:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.HumanUnitConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        c.TurnSpeed = d.ReadSingle();
                        continue;
                    case 13:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.HumanUnitConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        c.VisibleRange = d.ReadSingle();
                        continue;
                    case 14:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.HumanUnitConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        string s5 = d.ReadString();
                        if (!(s5 is null)) c.WeaponId = s5;
                        continue;
                    case 15:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.HumanUnitConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        c.Weight = d.ReadSingle();
                        continue;
                    case 16:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.HumanUnitConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        string s6 = d.ReadString();
                        // SkinId follows the same rule as the other strings: a null result leaves
                        // the earlier value in place.
                        if (!(s6 is null)) c.SkinId = s6;
                        continue;
                    case 17:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.HumanUnitConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        c.Radius = d.ReadSingle();
                        continue;
                    default:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.HumanUnitConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        d.SkipField();
                        continue;
                }
            }
            if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.HumanUnitConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
            return c;
        }

        /// <summary>
        /// Writes the single ItemId string as field 1; with ItemId null nothing is written, giving
        /// an empty message.
        /// </summary>
        private static void WriteInventoryConfig(Apocalypse.NetClient.Models.Config.InventoryConfig c, global::ProtoBuf.ProtoWriter d)
        {
            if (c.GetType() != typeof(global::Apocalypse.NetClient.Models.Config.InventoryConfig)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Config.InventoryConfig), c.GetType());
            var x = c.ItemId;
            // An empty string is still written, with header 10 and length 0, so it reads back as
            // "" rather than staying null.
            if (!(x is null))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, d);
                global::ProtoBuf.ProtoWriter.WriteString(x, d);
            }
            ;
        }

        /// <summary>
        /// Reads only field 1 into ItemId; an empty message still yields an instance through the
        /// final null check.
        /// </summary>
        private static global::Apocalypse.NetClient.Models.Config.InventoryConfig ReadInventoryConfig(global::Apocalypse.NetClient.Models.Config.InventoryConfig c, global::ProtoBuf.ProtoReader d)
        {
            int num;
            // Any field other than 1 is skipped, so a message carrying extra fields still yields
            // an instance with only ItemId set.
            while ((num = d.ReadFieldHeader()) > 0)
            {
                switch (num)
                {
                    case 1:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.InventoryConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        string s1 = d.ReadString();
                        if (!(s1 is null)) c.ItemId = s1;
                        continue;
                    default:
                        if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.InventoryConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
                        d.SkipField();
                        continue;
                }
            }
            if (c is null) { c = new global::Apocalypse.NetClient.Models.Config.InventoryConfig(); global::ProtoBuf.ProtoReader.NoteObject(c, d); }
            return c;
        }
    }
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
