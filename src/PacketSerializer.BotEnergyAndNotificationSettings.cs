/*
 * Converts a set of game, settings and error models, and two enums, to and from the protobuf wire
 * format using the ProtoWriter and ProtoReader primitives. Every Write method first rejects any
 * runtime type other than the exact declared class. It then emits each member under a fixed field
 * number, leaving out nulls and numeric zeros. Every Read method loops over incoming field headers
 * and creates its target lazily, registering it with NoteObject. It assigns known fields, skips
 * unknown ones, and always returns an instance. Each Write/Read pair must agree on field numbers,
 * wire types and enum integer mappings, or round-trips silently lose or misread data.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class PacketSerializer : TypeModel
{
    /// <summary>
    /// Writes Platform as field 1 and Token as field 2, both length-delimited. A null string is
    /// left off the wire entirely, but an empty string is still written because only null is
    /// tested.
    /// </summary>
    private static void WritePlayerPushToken(global::Apocalypse.NetClient.Models.Game.PlayerPushToken c, ProtoWriter d)
    {
        // Comparing the exact type rather than using assignability means a subclass instance is
        // rejected instead of being written with its extra members silently dropped.
        if(c.GetType() != typeof(global::Apocalypse.NetClient.Models.Game.PlayerPushToken)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Game.PlayerPushToken), c.GetType());
        string s1 = c.Platform;
        if(s1 != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, d);
            ProtoWriter.WriteString(s1, d);
        }
        string s2 = c.Token;
        if(s2 != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, d);
            ProtoWriter.WriteString(s2, d);
        }
    }
    /// <summary>
    /// Passing an existing instance as c merges the stream into it. Fields absent from the stream
    /// keep their previous values, and a null from ReadString never overwrites a set property.
    /// Passing null makes the method build a fresh instance.
    /// </summary>
    private static global::Apocalypse.NetClient.Models.Game.PlayerPushToken ReadPlayerPushToken(global::Apocalypse.NetClient.Models.Game.PlayerPushToken c, ProtoReader d)
    {
        // ReadFieldHeader returns 0 at the end of the current message or sub-item, which is what
        // ends the loop.
        while(d.ReadFieldHeader() > 0)
        {
            switch(d.FieldNumber)
            {
                case 1:
                    // The instance is created only once the first field arrives and is registered
                    // with NoteObject before its values are read. Every other case, and the final
                    // check, repeat this so c is non-null whichever field comes first.
                    if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Game.PlayerPushToken(); ProtoReader.NoteObject(__v, d); c = __v; }
                    var __assign_s1 = d.ReadString();
                    if(__assign_s1 != null) { c.Platform = __assign_s1; }
                    break;
                case 2:
                    if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Game.PlayerPushToken(); ProtoReader.NoteObject(__v, d); c = __v; }
                    var __assign_s2 = d.ReadString();
                    if(__assign_s2 != null) { c.Token = __assign_s2; }
                    break;
                default:
                    // An unknown field number still forces creation of the instance and is then
                    // skipped, so a sender with extra fields does not break this reader.
                    if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Game.PlayerPushToken(); ProtoReader.NoteObject(__v, d); c = __v; }
                    d.SkipField(); break;
            }
        }
        // A message with no fields at all still yields a new, registered instance, so callers
        // never receive null from this method.
        if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Game.PlayerPushToken(); ProtoReader.NoteObject(__v, d); c = __v; }
        return c;
    }
    /// <summary>
    /// Uses the same layout as the push-token pair: Msg as field 1 and Url as field 2, each omitted
    /// when null.
    /// </summary>
    private static void WriteWwwError(global::Apocalypse.NetClient.Models.Game.WwwError c, ProtoWriter d)
    {
        if(c.GetType() != typeof(global::Apocalypse.NetClient.Models.Game.WwwError)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Game.WwwError), c.GetType());
        string s1 = c.Msg;
        if(s1 != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, d);
            ProtoWriter.WriteString(s1, d);
        }
        string s2 = c.Url;
        if(s2 != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, d);
            ProtoWriter.WriteString(s2, d);
        }
    }
    /// <summary>
    /// Merges into c when one is given, keeping prior Msg and Url values for fields that are
    /// missing from the stream.
    /// </summary>
    private static global::Apocalypse.NetClient.Models.Game.WwwError ReadWwwError(global::Apocalypse.NetClient.Models.Game.WwwError c, ProtoReader d)
    {
        while(d.ReadFieldHeader() > 0)
        {
            switch(d.FieldNumber)
            {
                case 1:
                    if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Game.WwwError(); ProtoReader.NoteObject(__v, d); c = __v; }
                    var __assign_s1 = d.ReadString();
                    if(__assign_s1 != null) { c.Msg = __assign_s1; }
                    break;
                case 2:
                    if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Game.WwwError(); ProtoReader.NoteObject(__v, d); c = __v; }
                    var __assign_s2 = d.ReadString();
                    if(__assign_s2 != null) { c.Url = __assign_s2; }
                    break;
                default:
                    if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Game.WwwError(); ProtoReader.NoteObject(__v, d); c = __v; }
                    d.SkipField(); break;
            }
        }
        if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Game.WwwError(); ProtoReader.NoteObject(__v, d); c = __v; }
        return c;
    }
    /// <summary>
    /// MinDelay and MaxDelay travel as 4-byte Fixed32 floats in fields 1 and 2. A value of 0F, and
    /// also -0F since it compares equal, is not written. NaN compares unequal to 0F, so it is
    /// written.
    /// </summary>
    private static void WriteBotCommandDelayData(global::Apocalypse.NetClient.Models.Settings.BotCommandDelayData c, ProtoWriter d)
    {
        if(c.GetType() != typeof(global::Apocalypse.NetClient.Models.Settings.BotCommandDelayData)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Settings.BotCommandDelayData), c.GetType());
        float f1 = c.MinDelay;
        // Because zero is omitted, a sender's MinDelay of 0 cannot clear a receiver's value when
        // merging. If an existing target holds 0.5, it still holds 0.5 after reading.
        if(f1 != 0F)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Fixed32, d);
            ProtoWriter.WriteSingle(f1, d);
        }
        float f2 = c.MaxDelay;
        if(f2 != 0F)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Fixed32, d);
            ProtoWriter.WriteSingle(f2, d);
        }
    }
    /// <summary>
    /// Reads the two floats into c, or into a new instance. No ordering between MinDelay and
    /// MaxDelay is checked here.
    /// </summary>
    private static global::Apocalypse.NetClient.Models.Settings.BotCommandDelayData ReadBotCommandDelayData(global::Apocalypse.NetClient.Models.Settings.BotCommandDelayData c, ProtoReader d)
    {
        while(d.ReadFieldHeader() > 0)
        {
            switch(d.FieldNumber)
            {
                case 1:
                    if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Settings.BotCommandDelayData(); ProtoReader.NoteObject(__v, d); c = __v; }
                    // A repeated field 1 in the stream simply overwrites the value, so the last
                    // occurrence wins.
                    c.MinDelay = d.ReadSingle();
                    break;
                case 2:
                    if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Settings.BotCommandDelayData(); ProtoReader.NoteObject(__v, d); c = __v; }
                    c.MaxDelay = d.ReadSingle();
                    break;
                default:
                    if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Settings.BotCommandDelayData(); ProtoReader.NoteObject(__v, d); c = __v; }
                    d.SkipField(); break;
            }
        }
        if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Settings.BotCommandDelayData(); ProtoReader.NoteObject(__v, d); c = __v; }
        return c;
    }
    /// <summary>
    /// BotNames is written as a non-packed repeated string, one field-1 entry per element. Null
    /// elements are dropped, so ["a", null, "b"] reads back as ["a", "b"]. A null or empty array
    /// writes nothing.
    /// </summary>
    private static void WriteBotGroup(global::Apocalypse.NetClient.Models.Settings.BotGroup c, ProtoWriter d)
    {
        if(c.GetType() != typeof(global::Apocalypse.NetClient.Models.Settings.BotGroup)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Settings.BotGroup), c.GetType());
        string[] a1 = c.BotNames;
        if(a1 != null)
        {
            foreach(string s in a1)
            {
                if(s != null)
                {
                    ProtoWriter.WriteFieldHeader(1, WireType.String, d);
                    ProtoWriter.WriteString(s, d);
                }
            }
        }
    }
    private static global::Apocalypse.NetClient.Models.Settings.BotGroup ReadBotGroup(global::Apocalypse.NetClient.Models.Settings.BotGroup c, ProtoReader d)
    {
        while(d.ReadFieldHeader() > 0)
        {
            switch(d.FieldNumber)
            {
                case 1:
                    if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Settings.BotGroup(); ProtoReader.NoteObject(__v, d); c = __v; }
                    // The existing BotNames of c is kept and the incoming names are appended after
                    // it rather than replacing it. For example, 2 existing names plus 3 on the
                    // wire give a 5-element array.
                    var __array_a1 = c.BotNames;
                    string[] __newArr_a1;
                    List<string> __tmp_a1 = new List<string>();
                    int __fieldA_a1 = d.FieldNumber;
                    // The do/while reads the first string, whose header was already consumed, and
                    // then keeps going while TryReadFieldHeader finds another field-1 header
                    // directly next. A later, non-adjacent field-1 run re-enters this case and
                    // appends again.
                    do __tmp_a1.Add(d.ReadString()); while (d.TryReadFieldHeader(__fieldA_a1));
                    int __oldLen_a1 = __array_a1 == null ? 0 : __array_a1.Length;
                    // A new array sized old length plus new count is allocated. The old entries
                    // are copied to the front and the new ones after them, so order is preserved.
                    __newArr_a1 = new string[__oldLen_a1 + __tmp_a1.Count];
                    if (__oldLen_a1 != 0) __array_a1.CopyTo(__newArr_a1, 0);
                    __tmp_a1.CopyTo(__newArr_a1, __oldLen_a1);
                    var __assign_a1 = __newArr_a1;
                    // The array built above is never null, so BotNames is always replaced by the
                    // combined array here.
                    if(__assign_a1 != null) { c.BotNames = __assign_a1; }
                    break;
                default:
                    if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Settings.BotGroup(); ProtoReader.NoteObject(__v, d); c = __v; }
                    d.SkipField(); break;
            }
        }
        if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Settings.BotGroup(); ProtoReader.NoteObject(__v, d); c = __v; }
        return c;
    }
    /// <summary>
    /// Writes Height, PlayerCount and Width as varint fields 1, 2 and 3, skipping zeros. A negative
    /// int written with WriteInt32 takes the full 10-byte varint form in protobuf encoding.
    /// </summary>
    private static void WriteDynamicMapSize(global::Apocalypse.NetClient.Models.Settings.DynamicMapSize c, ProtoWriter d)
    {
        if(c.GetType() != typeof(global::Apocalypse.NetClient.Models.Settings.DynamicMapSize)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Settings.DynamicMapSize), c.GetType());
        int i1 = c.Height;
        if(i1 != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, d);
            ProtoWriter.WriteInt32(i1, d);
        }
        int i2 = c.PlayerCount;
        if(i2 != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, d);
            ProtoWriter.WriteInt32(i2, d);
        }
        int i3 = c.Width;
        if(i3 != 0)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, d);
            ProtoWriter.WriteInt32(i3, d);
        }
    }
    /// <summary>
    /// Each int field overwrites its property directly, so the last occurrence in the stream wins.
    /// No range or sign checks are made.
    /// </summary>
    private static global::Apocalypse.NetClient.Models.Settings.DynamicMapSize ReadDynamicMapSize(global::Apocalypse.NetClient.Models.Settings.DynamicMapSize c, ProtoReader d)
    {
        while(d.ReadFieldHeader() > 0)
        {
            switch(d.FieldNumber)
            {
                case 1:
                    if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Settings.DynamicMapSize(); ProtoReader.NoteObject(__v, d); c = __v; }
                    c.Height = d.ReadInt32();
                    break;
                case 2:
                    if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Settings.DynamicMapSize(); ProtoReader.NoteObject(__v, d); c = __v; }
                    c.PlayerCount = d.ReadInt32();
                    break;
                case 3:
                    if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Settings.DynamicMapSize(); ProtoReader.NoteObject(__v, d); c = __v; }
                    c.Width = d.ReadInt32();
                    break;
                default:
                    if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Settings.DynamicMapSize(); ProtoReader.NoteObject(__v, d); c = __v; }
                    d.SkipField(); break;
            }
        }
        if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Settings.DynamicMapSize(); ProtoReader.NoteObject(__v, d); c = __v; }
        return c;
    }
    /// <summary>
    /// Levels is written as repeated field 1, with each non-null PairFixed4X4 as a length-delimited
    /// nested message. Parameter is written as field 2, a varint carrying an explicit integer code.
    /// </summary>
    private static void WriteEnergyMod(global::Apocalypse.NetClient.Models.Settings.EnergyMod c, ProtoWriter d)
    {
        if(c.GetType() != typeof(global::Apocalypse.NetClient.Models.Settings.EnergyMod)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Settings.EnergyMod), c.GetType());
        global::Apocalypse.NetClient.Models.Data.PairFixed4X4[] a1 = c.Levels;
        if(a1 != null)
        {
            foreach(global::Apocalypse.NetClient.Models.Data.PairFixed4X4 oTmp in a1)
            {
                if(oTmp != null)
                {
                    ProtoWriter.WriteFieldHeader(1, WireType.String, d);
                    // StartSubItem and EndSubItem bracket the nested body so its length prefix is
                    // written correctly. The body itself comes from WriteATransportObject, so the
                    // two calls must stay paired around it.
                    SubItemToken oToken = ProtoWriter.StartSubItem(oTmp, d);
                    WriteATransportObject(oTmp, d);
                    ProtoWriter.EndSubItem(oToken, d);
                }
            }
        }
        global::Apocalypse.Services.Network.ParameterType p1 = c.Parameter;
        // A Parameter equal to the enum's default value is not written at all. On read, the
        // target's Parameter then keeps whatever value it already had.
        if(p1 != default(global::Apocalypse.Services.Network.ParameterType))
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, d);
            // Wire codes 0–13 are fixed by this switch rather than by the enum's own numeric
            // values. Any change here must be mirrored in the matching switch in ReadEnergyMod.
            switch(p1)
            {
                case global::Apocalypse.Services.Network.ParameterType.Hitpoints:
                    ProtoWriter.WriteInt32(0, d);
                    break;
                case global::Apocalypse.Services.Network.ParameterType.WeaponDamage:
                    ProtoWriter.WriteInt32(1, d);
                    break;
                case global::Apocalypse.Services.Network.ParameterType.Shield:
                    ProtoWriter.WriteInt32(2, d);
                    break;
                case global::Apocalypse.Services.Network.ParameterType.DamageReduction:
                    ProtoWriter.WriteInt32(3, d);
                    break;
                case global::Apocalypse.Services.Network.ParameterType.Speed:
                    ProtoWriter.WriteInt32(4, d);
                    break;
                case global::Apocalypse.Services.Network.ParameterType.WeaponReloadTicks:
                    ProtoWriter.WriteInt32(5, d);
                    break;
                case global::Apocalypse.Services.Network.ParameterType.WeaponAttackRange:
                    ProtoWriter.WriteInt32(6, d);
                    break;
                case global::Apocalypse.Services.Network.ParameterType.WeaponAttackCooldownTicks:
                    ProtoWriter.WriteInt32(7, d);
                    break;
                case global::Apocalypse.Services.Network.ParameterType.WeaponClipSize:
                    ProtoWriter.WriteInt32(8, d);
                    break;
                case global::Apocalypse.Services.Network.ParameterType.WeaponBulletCountInFireQueue:
                    ProtoWriter.WriteInt32(9, d);
                    break;
                case global::Apocalypse.Services.Network.ParameterType.WeaponTimeoutBetweenFireQueues:
                    ProtoWriter.WriteInt32(10, d);
                    break;
                case global::Apocalypse.Services.Network.ParameterType.WeaponCritChance:
                    ProtoWriter.WriteInt32(11, d);
                    break;
                case global::Apocalypse.Services.Network.ParameterType.WeaponCritMultiplier:
                    ProtoWriter.WriteInt32(12, d);
                    break;
                case global::Apocalypse.Services.Network.ParameterType.DodgeChance:
                    ProtoWriter.WriteInt32(13, d);
                    break;
                default:
                    // A value with no case, such as an integer cast to the enum, makes
                    // ThrowEnumException abort serialization instead of writing an unmapped code.
                    ProtoWriter.ThrowEnumException(d, p1);
                    break;
            }
        }
    }
    /// <summary>
    /// Reads Levels, appending to any existing array, and decodes field 2 back into a ParameterType
    /// through the reverse of the writer's switch.
    /// </summary>
    private static global::Apocalypse.NetClient.Models.Settings.EnergyMod ReadEnergyMod(global::Apocalypse.NetClient.Models.Settings.EnergyMod c, ProtoReader d)
    {
        // f2 holds the decoded enum between the switch and the assignment to c.Parameter. It
        // starts at the default value so the variable is definitely assigned.
        global::Apocalypse.Services.Network.ParameterType f2 = default(global::Apocalypse.Services.Network.ParameterType);
        while(d.ReadFieldHeader() > 0)
        {
            switch(d.FieldNumber)
            {
                case 1:
                    if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Settings.EnergyMod(); ProtoReader.NoteObject(__v, d); c = __v; }
                    global::Apocalypse.NetClient.Models.Data.PairFixed4X4[] __array_a1 = c.Levels;
                    global::Apocalypse.NetClient.Models.Data.PairFixed4X4[] __newArr_a1;
                    List<global::Apocalypse.NetClient.Models.Data.PairFixed4X4> __tmp_a1 = new List<global::Apocalypse.NetClient.Models.Data.PairFixed4X4>();
                    int __fieldA_a1 = d.FieldNumber;
                    // Each entry is read as its own sub-item via ReadATransportObject with a null
                    // target, so every element is a fresh object. The result is cast to
                    // PairFixed4X4, and that cast throws InvalidCastException if another type
                    // comes back.
                    do { SubItemToken __token_a1 = ProtoReader.StartSubItem(d); global::Apocalypse.NetClient.Models.Data.PairFixed4X4 __sub_a1 = (global::Apocalypse.NetClient.Models.Data.PairFixed4X4)ReadATransportObject(null, d); ProtoReader.EndSubItem(__token_a1, d); __tmp_a1.Add(__sub_a1); } while (d.TryReadFieldHeader(__fieldA_a1));
                    // Appending follows the same pattern as BotNames: existing Levels first, then
                    // the newly read items, in one newly allocated array.
                    int __oldLen_a1 = __array_a1 == null ? 0 : __array_a1.Length;
                    __newArr_a1 = new global::Apocalypse.NetClient.Models.Data.PairFixed4X4[__oldLen_a1 + __tmp_a1.Count];
                    if (__oldLen_a1 != 0) __array_a1.CopyTo(__newArr_a1, 0);
                    __tmp_a1.CopyTo(__newArr_a1, __oldLen_a1);
                    var __assign_a1 = __newArr_a1;
                    if(__assign_a1 != null) { c.Levels = __assign_a1; }
                    break;
                case 2:
                    if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Settings.EnergyMod(); ProtoReader.NoteObject(__v, d); c = __v; }
                    int __value_f2 = d.ReadInt32();
                    // This is the inverse of the writer's mapping. A code outside 0–13, for
                    // example 14, reaches ThrowEnumException rather than producing an unnamed enum
                    // value.
                    switch(__value_f2)
                    {
                        case 0:
                            f2 = global::Apocalypse.Services.Network.ParameterType.Hitpoints;
                            break;
                        case 1:
                            f2 = global::Apocalypse.Services.Network.ParameterType.WeaponDamage;
                            break;
                        case 2:
                            f2 = global::Apocalypse.Services.Network.ParameterType.Shield;
                            break;
                        case 3:
                            f2 = global::Apocalypse.Services.Network.ParameterType.DamageReduction;
                            break;
                        case 4:
                            f2 = global::Apocalypse.Services.Network.ParameterType.Speed;
                            break;
                        case 5:
                            f2 = global::Apocalypse.Services.Network.ParameterType.WeaponReloadTicks;
                            break;
                        case 6:
                            f2 = global::Apocalypse.Services.Network.ParameterType.WeaponAttackRange;
                            break;
                        case 7:
                            f2 = global::Apocalypse.Services.Network.ParameterType.WeaponAttackCooldownTicks;
                            break;
                        case 8:
                            f2 = global::Apocalypse.Services.Network.ParameterType.WeaponClipSize;
                            break;
                        case 9:
                            f2 = global::Apocalypse.Services.Network.ParameterType.WeaponBulletCountInFireQueue;
                            break;
                        case 10:
                            f2 = global::Apocalypse.Services.Network.ParameterType.WeaponTimeoutBetweenFireQueues;
                            break;
                        case 11:
                            f2 = global::Apocalypse.Services.Network.ParameterType.WeaponCritChance;
                            break;
                        case 12:
                            f2 = global::Apocalypse.Services.Network.ParameterType.WeaponCritMultiplier;
                            break;
                        case 13:
                            f2 = global::Apocalypse.Services.Network.ParameterType.DodgeChance;
                            break;
                        default:
                            d.ThrowEnumException(typeof(global::Apocalypse.Services.Network.ParameterType), __value_f2);
                            break;
                    }
                    // Assignment happens after mapping, so a repeated field 2 ends with the last
                    // valid code read.
                    c.Parameter = f2;
                    break;
                default:
                    if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Settings.EnergyMod(); ProtoReader.NoteObject(__v, d); c = __v; }
                    d.SkipField(); break;
            }
        }
        if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Settings.EnergyMod(); ProtoReader.NoteObject(__v, d); c = __v; }
        return c;
    }
    /// <summary>
    /// Cost is written as Fixed32 field 1, omitted when zero. SkillId is written as string field 2,
    /// omitted when null.
    /// </summary>
    private static void WriteEnergyReduceOnApplySkill(global::Apocalypse.NetClient.Models.Settings.EnergyReduceOnApplySkill c, ProtoWriter d)
    {
        if(c.GetType() != typeof(global::Apocalypse.NetClient.Models.Settings.EnergyReduceOnApplySkill)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Settings.EnergyReduceOnApplySkill), c.GetType());
        float f1 = c.Cost;
        if(f1 != 0F)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Fixed32, d);
            ProtoWriter.WriteSingle(f1, d);
        }
        string s2 = c.SkillId;
        if(s2 != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, d);
            ProtoWriter.WriteString(s2, d);
        }
    }
    /// <summary>
    /// Merges into c when one is supplied. A zero Cost from a sender never reaches the wire, so it
    /// cannot reset an existing Cost on the receiving side.
    /// </summary>
    private static global::Apocalypse.NetClient.Models.Settings.EnergyReduceOnApplySkill ReadEnergyReduceOnApplySkill(global::Apocalypse.NetClient.Models.Settings.EnergyReduceOnApplySkill c, ProtoReader d)
    {
        while(d.ReadFieldHeader() > 0)
        {
            switch(d.FieldNumber)
            {
                case 1:
                    if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Settings.EnergyReduceOnApplySkill(); ProtoReader.NoteObject(__v, d); c = __v; }
                    c.Cost = d.ReadSingle();
                    break;
                case 2:
                    if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Settings.EnergyReduceOnApplySkill(); ProtoReader.NoteObject(__v, d); c = __v; }
                    var __assign_s2 = d.ReadString();
                    if(__assign_s2 != null) { c.SkillId = __assign_s2; }
                    break;
                default:
                    if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Settings.EnergyReduceOnApplySkill(); ProtoReader.NoteObject(__v, d); c = __v; }
                    d.SkipField(); break;
            }
        }
        if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Settings.EnergyReduceOnApplySkill(); ProtoReader.NoteObject(__v, d); c = __v; }
        return c;
    }
    /// <summary>
    /// Writes Month, Day, Hour and Minute as varint fields 1–4 and AlertAction and AlertBody as
    /// string fields 5–6. Zeros and nulls are skipped and no date or time ranges are validated, so
    /// Hour 0 with Minute 30 writes only field 4.
    /// </summary>
    private static void WriteNotification(global::Apocalypse.NetClient.Models.Settings.Notification c, ProtoWriter d)
    {
        if(c.GetType() != typeof(global::Apocalypse.NetClient.Models.Settings.Notification)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Settings.Notification), c.GetType());
        int i1 = c.Month;
        if(i1 != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, d);
            ProtoWriter.WriteInt32(i1, d);
        }
        int i2 = c.Day;
        if(i2 != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, d);
            ProtoWriter.WriteInt32(i2, d);
        }
        int i3 = c.Hour;
        if(i3 != 0)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, d);
            ProtoWriter.WriteInt32(i3, d);
        }
        int i4 = c.Minute;
        if(i4 != 0)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, d);
            ProtoWriter.WriteInt32(i4, d);
        }
        string s5 = c.AlertAction;
        if(s5 != null)
        {
            ProtoWriter.WriteFieldHeader(5, WireType.String, d);
            ProtoWriter.WriteString(s5, d);
        }
        string s6 = c.AlertBody;
        if(s6 != null)
        {
            ProtoWriter.WriteFieldHeader(6, WireType.String, d);
            ProtoWriter.WriteString(s6, d);
        }
    }
    /// <summary>
    /// Each field is assigned independently as it arrives. For the 0:30 example, reading into a
    /// fresh instance leaves Hour at whatever the Notification constructor sets.
    /// </summary>
    private static global::Apocalypse.NetClient.Models.Settings.Notification ReadNotification(global::Apocalypse.NetClient.Models.Settings.Notification c, ProtoReader d)
    {
        while(d.ReadFieldHeader() > 0)
        {
            switch(d.FieldNumber)
            {
                case 1:
                    if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Settings.Notification(); ProtoReader.NoteObject(__v, d); c = __v; }
                    c.Month = d.ReadInt32();
                    break;
                case 2:
                    if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Settings.Notification(); ProtoReader.NoteObject(__v, d); c = __v; }
                    c.Day = d.ReadInt32();
                    break;
                case 3:
                    if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Settings.Notification(); ProtoReader.NoteObject(__v, d); c = __v; }
                    c.Hour = d.ReadInt32();
                    break;
                case 4:
                    if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Settings.Notification(); ProtoReader.NoteObject(__v, d); c = __v; }
                    c.Minute = d.ReadInt32();
                    break;
                case 5:
                    if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Settings.Notification(); ProtoReader.NoteObject(__v, d); c = __v; }
                    var __assign_s5 = d.ReadString();
                    // As elsewhere, a null string from the reader never clears an AlertAction
                    // already present on a merged target.
                    if(__assign_s5 != null) { c.AlertAction = __assign_s5; }
                    break;
                case 6:
                    if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Settings.Notification(); ProtoReader.NoteObject(__v, d); c = __v; }
                    var __assign_s6 = d.ReadString();
                    if(__assign_s6 != null) { c.AlertBody = __assign_s6; }
                    break;
                default:
                    if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Settings.Notification(); ProtoReader.NoteObject(__v, d); c = __v; }
                    d.SkipField(); break;
            }
        }
        if(c == null) { var __v = new global::Apocalypse.NetClient.Models.Settings.Notification(); ProtoReader.NoteObject(__v, d); c = __v; }
        return c;
    }
    /// <summary>
    /// Unlike the enum members above, this standalone enum is always written as field 1, with no
    /// default check. NonActivated, IsBeingActivated and IsActivated map to 0, 1 and 2, and any
    /// other value makes ThrowEnumException abort the write.
    /// </summary>
    private static void WriteActivatableMechanismState(global::Apocalypse.Services.Network.ActivatableMechanismState c, ProtoWriter d)
    {
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, d);
        switch(c)
        {
            case global::Apocalypse.Services.Network.ActivatableMechanismState.NonActivated:
                ProtoWriter.WriteInt32(0, d);
                break;
            case global::Apocalypse.Services.Network.ActivatableMechanismState.IsBeingActivated:
                ProtoWriter.WriteInt32(1, d);
                break;
            case global::Apocalypse.Services.Network.ActivatableMechanismState.IsActivated:
                ProtoWriter.WriteInt32(2, d);
                break;
            default:
                ProtoWriter.ThrowEnumException(d, c);
                break;
        }
    }
}
