/*
 * Reads and writes a family of config objects as protobuf messages through protobuf-net's
 * ProtoReader and ProtoWriter. ReadAConfig reads the base AConfig message. Each subtype field in
 * it (100–113) holds a length-delimited sub-message, which is handed to that subtype's own reader.
 * The Write/Read pairs for ArmorConfig, EnemyWaveConfig and EntityUpgradeConfig encode and decode
 * their fields by number, and each pair must use the same numbers and wire types. The readers
 * accept an existing instance or null, create the object lazily on the first field, and skip
 * unknown field numbers. The writers leave out zero and null values, so after a read those
 * properties keep whatever the target instance already holds.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

using Apocalypse.NetClient.Models.Config;
using Apocalypse.Services.Network;

public sealed partial class PacketSerializer : TypeModel {
    /// <summary>
    /// Loops until ReadFieldHeader returns 0, which marks the end of the current message or
    /// sub-item. c may be null or an instance filled by an earlier read. This method never
    /// constructs a plain AConfig, so with null input a subtype field must arrive before field 1 or
    /// any unknown field, or the read throws. For example, fields 100 then 1 create an ArmorConfig
    /// and then set its Id, while field 1 first throws.
    /// </summary>
    private static AConfig ReadAConfig(AConfig c, ProtoReader d)
    {
        int e;
        while ((e = d.ReadFieldHeader()) > 0) {
            string f;
            switch (e) {
            case 1:
                // There is no object to hold Id yet, and AConfig is not created here, so the read
                // ends with an exception.
                if (c == null) {
                    TypeModel.ThrowCannotCreateInstance(typeof(AConfig));
                    c = null;
                }
                f = d.ReadString();
                if (f != null) c.Id = f;
                break;
            case 100:
                // Here c already holds a different type, for example an EnemyWaveConfig from field
                // 101 followed by field 100. A new ArmorConfig is registered with the reader, and
                // the state read so far is merged into it, which keeps earlier values such as Id.
                // When c is null the cast below yields null and ReadArmorConfig creates the
                // instance.
                if (c != null && !(c is ArmorConfig)) {
                    var created = new ArmorConfig();
                    ProtoReader.NoteObject(created, d);
                    c = (AConfig)ProtoReader.Merge(d, c, created);
                }
                var g = (ArmorConfig)c;
                // The StartSubItem/EndSubItem pair limits the nested read to the sub-message's
                // length, so ReadArmorConfig's loop stops at its end rather than at the end of the
                // outer message. The token must go back to EndSubItem in matching order.
                SubItemToken h = ProtoReader.StartSubItem(d);
                g = ReadArmorConfig(g, d);
                ProtoReader.EndSubItem(h, d);
                // The subtype reader may return a different object than it was given, so c is
                // replaced and later fields such as Id apply to the subtype instance.
                c = g;
                break;
            // Cases 101–113 repeat the pattern of case 100, each with its own field number,
            // subtype and reader.
            case 101:
                if (c != null && !(c is EnemyWaveConfig)) {
                    var created = new EnemyWaveConfig();
                    ProtoReader.NoteObject(created, d);
                    c = (AConfig)ProtoReader.Merge(d, c, created);
                }
                var i = (EnemyWaveConfig)c;
                SubItemToken j = ProtoReader.StartSubItem(d);
                i = ReadEnemyWaveConfig(i, d);
                ProtoReader.EndSubItem(j, d);
                c = i;
                break;
            case 102:
                if (c != null && !(c is EntityUpgradeConfig)) {
                    var created = new EntityUpgradeConfig();
                    ProtoReader.NoteObject(created, d);
                    c = (AConfig)ProtoReader.Merge(d, c, created);
                }
                var k = (EntityUpgradeConfig)c;
                SubItemToken l = ProtoReader.StartSubItem(d);
                k = ReadEntityUpgradeConfig(k, d);
                ProtoReader.EndSubItem(l, d);
                c = k;
                break;
            case 103:
                if (c != null && !(c is EventConfig)) {
                    var created = new EventConfig();
                    ProtoReader.NoteObject(created, d);
                    c = (AConfig)ProtoReader.Merge(d, c, created);
                }
                var m = (EventConfig)c;
                SubItemToken n = ProtoReader.StartSubItem(d);
                m = ReadEventConfig(m, d);
                ProtoReader.EndSubItem(n, d);
                c = m;
                break;
            case 104:
                if (c != null && !(c is FocusPointConfig)) {
                    var created = new FocusPointConfig();
                    ProtoReader.NoteObject(created, d);
                    c = (AConfig)ProtoReader.Merge(d, c, created);
                }
                var o = (FocusPointConfig)c;
                SubItemToken p = ProtoReader.StartSubItem(d);
                o = ReadFocusPointConfig(o, d);
                ProtoReader.EndSubItem(p, d);
                c = o;
                break;
            case 105:
                if (c != null && !(c is HumanUnitConfig)) {
                    var created = new HumanUnitConfig();
                    ProtoReader.NoteObject(created, d);
                    c = (AConfig)ProtoReader.Merge(d, c, created);
                }
                var q = (HumanUnitConfig)c;
                SubItemToken r = ProtoReader.StartSubItem(d);
                q = ReadHumanUnitConfig(q, d);
                ProtoReader.EndSubItem(r, d);
                c = q;
                break;
            case 106:
                if (c != null && !(c is InventoryConfig)) {
                    var created = new InventoryConfig();
                    ProtoReader.NoteObject(created, d);
                    c = (AConfig)ProtoReader.Merge(d, c, created);
                }
                var s = (InventoryConfig)c;
                SubItemToken t = ProtoReader.StartSubItem(d);
                s = ReadInventoryConfig(s, d);
                ProtoReader.EndSubItem(t, d);
                c = s;
                break;
            case 107:
                if (c != null && !(c is ModificationConfig)) {
                    var created = new ModificationConfig();
                    ProtoReader.NoteObject(created, d);
                    c = (AConfig)ProtoReader.Merge(d, c, created);
                }
                var u = (ModificationConfig)c;
                SubItemToken v = ProtoReader.StartSubItem(d);
                u = ReadModificationConfig(u, d);
                ProtoReader.EndSubItem(v, d);
                c = u;
                break;
            case 108:
                if (c != null && !(c is PowerupConfig)) {
                    var created = new PowerupConfig();
                    ProtoReader.NoteObject(created, d);
                    c = (AConfig)ProtoReader.Merge(d, c, created);
                }
                var w = (PowerupConfig)c;
                SubItemToken x = ProtoReader.StartSubItem(d);
                w = ReadPowerupConfig(w, d);
                ProtoReader.EndSubItem(x, d);
                c = w;
                break;
            case 109:
                if (c != null && !(c is RobotUnitConfig)) {
                    var created = new RobotUnitConfig();
                    ProtoReader.NoteObject(created, d);
                    c = (AConfig)ProtoReader.Merge(d, c, created);
                }
                var y = (RobotUnitConfig)c;
                SubItemToken z = ProtoReader.StartSubItem(d);
                y = ReadRobotUnitConfig(y, d);
                ProtoReader.EndSubItem(z, d);
                c = y;
                break;
            case 110:
                if (c != null && !(c is SkillConfig)) {
                    var created = new SkillConfig();
                    ProtoReader.NoteObject(created, d);
                    c = (AConfig)ProtoReader.Merge(d, c, created);
                }
                var A = (SkillConfig)c;
                SubItemToken B = ProtoReader.StartSubItem(d);
                A = ReadSkillConfig(A, d);
                ProtoReader.EndSubItem(B, d);
                c = A;
                break;
            case 111:
                if (c != null && !(c is SkillEffectConfig)) {
                    var created = new SkillEffectConfig();
                    ProtoReader.NoteObject(created, d);
                    c = (AConfig)ProtoReader.Merge(d, c, created);
                }
                var C = (SkillEffectConfig)c;
                SubItemToken D = ProtoReader.StartSubItem(d);
                C = ReadSkillEffectConfig(C, d);
                ProtoReader.EndSubItem(D, d);
                c = C;
                break;
            case 112:
                if (c != null && !(c is StructureConfig)) {
                    var created = new StructureConfig();
                    ProtoReader.NoteObject(created, d);
                    c = (AConfig)ProtoReader.Merge(d, c, created);
                }
                var E = (StructureConfig)c;
                SubItemToken F = ProtoReader.StartSubItem(d);
                E = ReadStructureConfig(E, d);
                ProtoReader.EndSubItem(F, d);
                c = E;
                break;
            case 113:
                if (c != null && !(c is WeaponConfig)) {
                    var created = new WeaponConfig();
                    ProtoReader.NoteObject(created, d);
                    c = (AConfig)ProtoReader.Merge(d, c, created);
                }
                var G = (WeaponConfig)c;
                SubItemToken H = ProtoReader.StartSubItem(d);
                G = ReadWeaponConfig(G, d);
                ProtoReader.EndSubItem(H, d);
                c = G;
                break;
            // Unknown field numbers are skipped, but only once an object exists. With null input,
            // an unknown field ahead of any subtype field throws.
            default:
                if (c == null) {
                    TypeModel.ThrowCannotCreateInstance(typeof(AConfig));
                    c = null;
                }
                d.SkipField();
                break;
            }
        }
        // An empty message read with null input reaches this point with c still null and throws,
        // so a null is never returned.
        if (c == null) {
            TypeModel.ThrowCannotCreateInstance(typeof(AConfig));
            c = null;
        }
        return c;
    }

    /// <summary>
    /// The exact-type check throws when c is a derived type, because this writer only knows these
    /// three fields and would not write the derived ones.
    /// </summary>
    private static void WriteArmorConfig(ArmorConfig c, ProtoWriter d)
    {
        if (c.GetType() != typeof(ArmorConfig))
            TypeModel.ThrowUnexpectedSubtype(typeof(ArmorConfig), c.GetType());

        float e = c.DamageReduction;
        // A value of 0f, including -0f which compares equal to it, is not written. A later read
        // then leaves the property at the target's current value. Nonzero floats go as Fixed32,
        // four bytes each.
        if (e != 0f) {
            ProtoWriter.WriteFieldHeader(1, WireType.Fixed32, d);
            ProtoWriter.WriteSingle(e, d);
        }
        float f = c.DodgeChance;
        if (f != 0f) {
            ProtoWriter.WriteFieldHeader(2, WireType.Fixed32, d);
            ProtoWriter.WriteSingle(f, d);
        }
        float g = c.ShieldValue;
        if (g != 0f) {
            ProtoWriter.WriteFieldHeader(3, WireType.Fixed32, d);
            ProtoWriter.WriteSingle(g, d);
        }
    }

    /// <summary>
    /// Sets fields 1–3 in any order, and a repeated field number overwrites the earlier value. The
    /// instance is created at the first field of any number, unknown ones included.
    /// </summary>
    private static ArmorConfig ReadArmorConfig(ArmorConfig c, ProtoReader d)
    {
        int e;
        while ((e = d.ReadFieldHeader()) > 0) {
            switch (e) {
            case 1: {
                    if (c == null) { c = new ArmorConfig(); ProtoReader.NoteObject(c, d); }
                    var f = d.ReadSingle();
                    c.DamageReduction = f;
                } break;
            case 2: {
                    if (c == null) { c = new ArmorConfig(); ProtoReader.NoteObject(c, d); }
                    var g = d.ReadSingle();
                    c.DodgeChance = g;
                } break;
            case 3: {
                    if (c == null) { c = new ArmorConfig(); ProtoReader.NoteObject(c, d); }
                    var h = d.ReadSingle();
                    c.ShieldValue = h;
                } break;
            default: {
                    if (c == null) { c = new ArmorConfig(); ProtoReader.NoteObject(c, d); }
                    d.SkipField();
                } break;
            }
        }
        // Covers an empty sub-item: with no fields and null input this still returns a new
        // registered ArmorConfig rather than null.
        if (c == null) { c = new ArmorConfig(); ProtoReader.NoteObject(c, d); }
        return c;
    }

    /// <summary>
    /// Ints go as varints and floats as Fixed32, in field order 1–7. Zero numbers and a null
    /// EnemyId are left out, matching the numbers ReadEnemyWaveConfig expects.
    /// </summary>
    private static void WriteEnemyWaveConfig(EnemyWaveConfig c, ProtoWriter d)
    {
        if (c.GetType() != typeof(EnemyWaveConfig))
            TypeModel.ThrowUnexpectedSubtype(typeof(EnemyWaveConfig), c.GetType());

        int e = c.DelayTime;
        // Negative values are written as well; a protobuf int32 varint takes ten bytes when the
        // value is negative.
        if (e != 0) {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, d);
            ProtoWriter.WriteInt32(e, d);
        }
        string f = c.EnemyId;
        if (f != null) {
            ProtoWriter.WriteFieldHeader(2, WireType.String, d);
            ProtoWriter.WriteString(f, d);
        }
        int g = c.MaxPlayerPower;
        if (g != 0) {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, d);
            ProtoWriter.WriteInt32(g, d);
        }
        int h = c.MinPlayerPower;
        if (h != 0) {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, d);
            ProtoWriter.WriteInt32(h, d);
        }
        int i = c.PowerCost;
        if (i != 0) {
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, d);
            ProtoWriter.WriteInt32(i, d);
        }
        float j = c.UnitProbability;
        if (j != 0f) {
            ProtoWriter.WriteFieldHeader(6, WireType.Fixed32, d);
            ProtoWriter.WriteSingle(j, d);
        }
        float k = c.WaveProbability;
        if (k != 0f) {
            ProtoWriter.WriteFieldHeader(7, WireType.Fixed32, d);
            ProtoWriter.WriteSingle(k, d);
        }
    }

    /// <summary>
    /// Uses the same lazy-creation pattern as ReadArmorConfig, and the field numbers and wire types
    /// must match WriteEnemyWaveConfig.
    /// </summary>
    private static EnemyWaveConfig ReadEnemyWaveConfig(EnemyWaveConfig c, ProtoReader d)
    {
        int e;
        while ((e = d.ReadFieldHeader()) > 0) {
            switch (e) {
            case 1: {
                    if (c == null) { c = new EnemyWaveConfig(); ProtoReader.NoteObject(c, d); }
                    var f = d.ReadInt32();
                    c.DelayTime = f;
                } break;
            case 2: {
                    if (c == null) { c = new EnemyWaveConfig(); ProtoReader.NoteObject(c, d); }
                    var g = d.ReadString();
                    // A null string leaves any existing EnemyId in place instead of clearing it.
                    if (g != null) c.EnemyId = g;
                } break;
            case 3: {
                    if (c == null) { c = new EnemyWaveConfig(); ProtoReader.NoteObject(c, d); }
                    var h = d.ReadInt32();
                    c.MaxPlayerPower = h;
                } break;
            case 4: {
                    if (c == null) { c = new EnemyWaveConfig(); ProtoReader.NoteObject(c, d); }
                    var i = d.ReadInt32();
                    c.MinPlayerPower = i;
                } break;
            case 5: {
                    if (c == null) { c = new EnemyWaveConfig(); ProtoReader.NoteObject(c, d); }
                    var j = d.ReadInt32();
                    c.PowerCost = j;
                } break;
            case 6: {
                    if (c == null) { c = new EnemyWaveConfig(); ProtoReader.NoteObject(c, d); }
                    var k = d.ReadSingle();
                    c.UnitProbability = k;
                } break;
            case 7: {
                     if (c == null) { c = new EnemyWaveConfig(); ProtoReader.NoteObject(c, d); }
                     var l = d.ReadSingle();
                     c.WaveProbability = l;
                 } break;
            default: {
                    if (c == null) { c = new EnemyWaveConfig(); ProtoReader.NoteObject(c, d); }
                    d.SkipField();
                } break;
            }
        }
        if (c == null) { c = new EnemyWaveConfig(); ProtoReader.NoteObject(c, d); }
        return c;
    }

    /// <summary>
    /// Cost is written as a nested message in field 1. Each non-null element of Modifications
    /// becomes its own field-4 sub-message, and null elements are dropped, so a three-element array
    /// with one null reads back with two entries.
    /// </summary>
    private static void WriteEntityUpgradeConfig(EntityUpgradeConfig c, ProtoWriter d)
    {
        if (c.GetType() != typeof(EntityUpgradeConfig))
            TypeModel.ThrowUnexpectedSubtype(typeof(EntityUpgradeConfig), c.GetType());

        PlayerResources e = c.Cost;
        if (e != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, d);
            // StartSubItem/EndSubItem wrap WritePlayerResources so the nested bytes are
            // length-prefixed. The token ties the two calls together.
            SubItemToken f = ProtoWriter.StartSubItem(e, d);
            WritePlayerResources(e, d);
            ProtoWriter.EndSubItem(f, d);
        }
        string g = c.EnitiyId;
        if (g != null) {
            ProtoWriter.WriteFieldHeader(2, WireType.String, d);
            ProtoWriter.WriteString(g, d);
        }
        int h = c.Level;
        if (h != 0) {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, d);
            ProtoWriter.WriteInt32(h, d);
        }
        ModificationReference[] i = c.Modifications;
        if (i != null) {
            foreach (ModificationReference j in i) {
                if (j != null) {
                    ProtoWriter.WriteFieldHeader(4, WireType.String, d);
                    SubItemToken k = ProtoWriter.StartSubItem(j, d);
                    WriteModificationReference(j, d);
                    ProtoWriter.EndSubItem(k, d);
                }
            }
        }
    }

    /// <summary>
    /// Reads into an existing EntityUpgradeConfig or a new one. Cost and Modifications build on the
    /// values already held, while scalar fields overwrite.
    /// </summary>
    private static EntityUpgradeConfig ReadEntityUpgradeConfig(EntityUpgradeConfig c, ProtoReader d)
    {
        int e;
        while ((e = d.ReadFieldHeader()) > 0) {
            switch (e) {
            case 1: {
                    if (c == null) { c = new EntityUpgradeConfig(); ProtoReader.NoteObject(c, d); }
                    SubItemToken f = ProtoReader.StartSubItem(d);
                    // The current Cost is passed in, so a second field 1 merges into the same
                    // PlayerResources instead of replacing it. The result is assigned only when it
                    // is non-null.
                    var g = ReadPlayerResources(c.Cost, d);
                    ProtoReader.EndSubItem(f, d);
                    if (g != null) c.Cost = g;
                } break;
            case 2: {
                    if (c == null) { c = new EntityUpgradeConfig(); ProtoReader.NoteObject(c, d); }
                    var h = d.ReadString();
                    if (h != null) c.EnitiyId = h;
                } break;
            case 3: {
                    if (c == null) { c = new EntityUpgradeConfig(); ProtoReader.NoteObject(c, d); }
                    var i = d.ReadInt32();
                    c.Level = i;
                } break;
            case 4: {
                    if (c == null) { c = new EntityUpgradeConfig(); ProtoReader.NoteObject(c, d); }
                    // For repeated field 4, elements are gathered for as long as the next header
                    // is also 4, then appended after the existing array. For example, an existing
                    // array of 2 entries plus 3 consecutive field-4 items gives a new 5-element
                    // array: old entries at 0–1, new ones at 2–4. A later, non-adjacent field 4
                    // enters this case again and appends again.
                    ModificationReference[] j = c.Modifications, k;
                    var l = new List<ModificationReference>();
                    bool m;
                    do {
                        SubItemToken f = ProtoReader.StartSubItem(d);
                        // Each element is read into a fresh object with a null target, so it is
                        // never merged into an existing element.
                        var n = ReadModificationReference(null, d);
                        ProtoReader.EndSubItem(f, d);
                        l.Add(n);
                        // TryReadFieldHeader consumes the next header only when it is field 4.
                        // Otherwise the header stays for the outer loop's ReadFieldHeader.
                        m = d.TryReadFieldHeader(4);
                    } while(m);
                    k = new ModificationReference[(j == null ? 0 : j.Length) + l.Count];
                    if (j != null && j.Length != 0) j.CopyTo(k, 0);
                    l.CopyTo(k, k.Length - l.Count);
                    if (k != null) c.Modifications = k;
                } break;
            default: {
                    if (c == null) { c = new EntityUpgradeConfig(); ProtoReader.NoteObject(c, d); }
                    d.SkipField();
                } break;
            }
        }
        // An empty sub-item still gets a new registered instance, so like the other readers this
        // never returns null.
        if (c == null) { c = new EntityUpgradeConfig(); ProtoReader.NoteObject(c, d); }
        return c;
    }
}
