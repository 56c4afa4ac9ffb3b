/*
 * Static protobuf-net packers and unpackers on a TypeModel subclass, covering game enums, two
 * float-weight messages, two fixed-point wrappers and a client-version error message. Enum writers
 * emit a field-1 varint header and then the value, while enum readers consume only the bare
 * varint, so the caller must already have read the header. Message writers leave out fields that
 * hold zero or null. Message readers loop over field headers, create their object on first need,
 * register it with NoteObject and skip unknown field numbers.
 */
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.NetClient.Models.Game;
using ProtoBuf;
using ProtoBuf.Meta;
using System;

public sealed partial class PacketSerializer : TypeModel
{
  #region (Proto)Packers

  /// <summary>
  /// Maps the enum's integer value through a closed table of 0 to 16 and writes the matching member
  /// as a varint. Anything outside that table is refused rather than written as a raw number.
  /// </summary>
  static void WriteEffectType(EffectType c, ProtoBuf.ProtoWriter d)
  {
    // The header is written before the value is checked, so an out-of-range value throws after
    // field 1's header has already reached the writer.
    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, d);
    // Example: (EffectType)3 hits case 3 and writes (int)EffectType.PushEffect, while a cast value
    // of 17 falls to default and raises the enum exception.
    switch((int)c)
    {
      case 0: ProtoBuf.ProtoWriter.WriteInt32((int)EffectType.Damage, d); break;
      case 1: ProtoBuf.ProtoWriter.WriteInt32((int)EffectType.NoReducableDamage, d); break;
      case 2: ProtoBuf.ProtoWriter.WriteInt32((int)EffectType.ObstacleAreaDamage, d); break;
      case 3: ProtoBuf.ProtoWriter.WriteInt32((int)EffectType.PushEffect, d); break;
      case 4: ProtoBuf.ProtoWriter.WriteInt32((int)EffectType.MisidentificationEffect, d); break;
      case 5: ProtoBuf.ProtoWriter.WriteInt32((int)EffectType.HealEffect, d); break;
      case 6: ProtoBuf.ProtoWriter.WriteInt32((int)EffectType.ResurrectEffect, d); break;
      case 7: ProtoBuf.ProtoWriter.WriteInt32((int)EffectType.ChangeSpeed, d); break;
      case 8: ProtoBuf.ProtoWriter.WriteInt32((int)EffectType.TeleportEffect, d); break;
      case 9: ProtoBuf.ProtoWriter.WriteInt32((int)EffectType.VisibleRadius, d); break;
      case 10: ProtoBuf.ProtoWriter.WriteInt32((int)EffectType.LaunchDrone, d); break;
      case 11: ProtoBuf.ProtoWriter.WriteInt32((int)EffectType.ExplodeDrone, d); break;
      case 12: ProtoBuf.ProtoWriter.WriteInt32((int)EffectType.AttackRadius, d); break;
      case 13: ProtoBuf.ProtoWriter.WriteInt32((int)EffectType.Invisible, d); break;
      case 14: ProtoBuf.ProtoWriter.WriteInt32((int)EffectType.BuffProperty, d); break;
      case 15: ProtoBuf.ProtoWriter.WriteInt32((int)EffectType.Vacuum, d); break;
      case 16: ProtoBuf.ProtoWriter.WriteInt32((int)EffectType.Harpoon, d); break;
      default: ProtoBuf.ProtoWriter.ThrowEnumException(d, c); break;
    }
  }

  /// <summary>
  /// Reverses WriteEffectType. The varint read here is mapped back through the same 0 to 16 table,
  /// and nothing in the result comes from the incoming value.
  /// </summary>
  static EffectType ReadEffectType(EffectType c, ProtoBuf.ProtoReader d)
  {
    EffectType result = default(EffectType);
    // Only the value is read here, with no field header, because the surrounding reader has
    // already consumed the header for this field.
    int value = d.ReadInt32();
    switch (value)
    {
      case 0: result = EffectType.Damage; break;
      case 1: result = EffectType.NoReducableDamage; break;
      case 2: result = EffectType.ObstacleAreaDamage; break;
      case 3: result = EffectType.PushEffect; break;
      case 4: result = EffectType.MisidentificationEffect; break;
      case 5: result = EffectType.HealEffect; break;
      case 6: result = EffectType.ResurrectEffect; break;
      case 7: result = EffectType.ChangeSpeed; break;
      case 8: result = EffectType.TeleportEffect; break;
      case 9: result = EffectType.VisibleRadius; break;
      case 10: result = EffectType.LaunchDrone; break;
      case 11: result = EffectType.ExplodeDrone; break;
      case 12: result = EffectType.AttackRadius; break;
      case 13: result = EffectType.Invisible; break;
      case 14: result = EffectType.BuffProperty; break;
      case 15: result = EffectType.Vacuum; break;
      case 16: result = EffectType.Harpoon; break;
      // A wire value such as 17 or -1 is reported through the reader's enum exception instead of
      // being cast into an undeclared member.
      default: d.ThrowEnumException(typeof(EffectType), value); break;
    }
    return result;
  }

  /// <summary>
  /// Unlike the table-checked enums, the value is cast straight to int and written, so combined
  /// bits or undeclared numbers pass through. A zero value still gets a header.
  /// </summary>
  static void WriteEntityMask(EntityMask c, ProtoBuf.ProtoWriter d)
  {
    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, d);
    ProtoBuf.ProtoWriter.WriteInt32((int)c, d);
  }

  /// <summary>
  /// Any integer on the wire becomes an EntityMask without validation, which mirrors the unchecked
  /// writer above.
  /// </summary>
  static EntityMask ReadEntityMask(EntityMask c, ProtoBuf.ProtoReader d)
  {
    return (EntityMask)d.ReadInt32();
  }

  /// <summary>
  /// Only the integer values 0 and 1 are accepted. Every other cast value goes to the enum
  /// exception.
  /// </summary>
  static void WriteGender(Gender c, ProtoBuf.ProtoWriter d)
  {
    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, d);
    switch((int)c)
    {
      case 0: ProtoBuf.ProtoWriter.WriteInt32((int)Gender.Male, d); break;
      case 1: ProtoBuf.ProtoWriter.WriteInt32((int)Gender.Female, d); break;
      default: ProtoBuf.ProtoWriter.ThrowEnumException(d, c); break;
    }
  }

  /// <summary>
  /// Reads the bare varint and accepts only 0 and 1. Other numbers raise an enum exception naming
  /// Gender and the offending value.
  /// </summary>
  static Gender ReadGender(Gender c, ProtoBuf.ProtoReader d)
  {
    Gender result = default(Gender);
    int value = d.ReadInt32();
    switch (value)
    {
      case 0: result = Gender.Male; break;
      case 1: result = Gender.Female; break;
      default: d.ThrowEnumException(typeof(Gender), value); break;
    }
    return result;
  }

  /// <summary>
  /// Writes up to six float fields, numbered 1 to 6, as four-byte Fixed32 values. Each one is
  /// written only when it differs from zero.
  /// </summary>
  static void WriteGeometryBuffs(GeometryBuffs c, ProtoBuf.ProtoWriter d)
  {
    // An instance of a derived type is rejected, because this packer knows only GeometryBuffs' own
    // six fields.
    if(c.GetType() != typeof(GeometryBuffs)) TypeModel.ThrowUnexpectedSubtype(typeof(GeometryBuffs), c.GetType());
    float s = c.Shield;
    // Both 0f and -0f compare equal to zero and are omitted, while NaN compares unequal and is
    // written. A reader therefore sees a missing field for either zero.
    if(s != (float)0)
    {
      ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Fixed32, d);
      ProtoBuf.ProtoWriter.WriteSingle(s, d);
    }
    float s0 = c.DamageReduction;
    if(s0 != (float)0)
    {
      ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Fixed32, d);
      ProtoBuf.ProtoWriter.WriteSingle(s0, d);
    }
    float s1 = c.Dodge;
    if(s1 != (float)0)
    {
      ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Fixed32, d);
      ProtoBuf.ProtoWriter.WriteSingle(s1, d);
    }
    float s2 = c.CritChance;
    if(s2 != (float)0)
    {
      ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Fixed32, d);
      ProtoBuf.ProtoWriter.WriteSingle(s2, d);
    }
    float s3 = c.CritMultiplier;
    if(s3 != (float)0)
    {
      ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Fixed32, d);
      ProtoBuf.ProtoWriter.WriteSingle(s3, d);
    }
    float s4 = c.DamageMultiplier;
    if(s4 != (float)0)
    {
      ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Fixed32, d);
      ProtoBuf.ProtoWriter.WriteSingle(s4, d);
    }
  }

  /// <summary>
  /// Fills c field by field until ReadFieldHeader returns zero or less, which marks the end of the
  /// message. When c is null, a new instance is created the first time any field, known or unknown,
  /// is met.
  /// </summary>
  static GeometryBuffs ReadGeometryBuffs(GeometryBuffs c, ProtoBuf.ProtoReader d)
  {
    int num;
    // A field number that repeats overwrites the earlier value, so the last occurrence wins.
    while ((num = d.ReadFieldHeader()) > 0)
    {
      switch (num)
      {
        case 1:
          // The new instance is passed to NoteObject before any field is assigned, so the reader
          // records it as soon as it exists.
          if(c == null) { GeometryBuffs tmp = new GeometryBuffs(); ProtoBuf.ProtoReader.NoteObject(tmp, d); c = tmp; }
          var one = d.ReadSingle(); c.Shield = one;
          break;
        case 2:
          if(c == null) { GeometryBuffs tmp = new GeometryBuffs(); ProtoBuf.ProtoReader.NoteObject(tmp, d); c = tmp; }
          var two = d.ReadSingle(); c.DamageReduction = two;
          break;
        case 3:
          if(c == null) { GeometryBuffs tmp = new GeometryBuffs(); ProtoBuf.ProtoReader.NoteObject(tmp, d); c = tmp; }
          var three = d.ReadSingle(); c.Dodge = three;
          break;
        case 4:
          if(c == null) { GeometryBuffs tmp = new GeometryBuffs(); ProtoBuf.ProtoReader.NoteObject(tmp, d); c = tmp; }
          var four = d.ReadSingle(); c.CritChance = four;
          break;
        case 5:
          if(c == null) { GeometryBuffs tmp = new GeometryBuffs(); ProtoBuf.ProtoReader.NoteObject(tmp, d); c = tmp; }
          var five = d.ReadSingle(); c.CritMultiplier = five;
          break;
        case 6:
          if(c == null) { GeometryBuffs tmp = new GeometryBuffs(); ProtoBuf.ProtoReader.NoteObject(tmp, d); c = tmp; }
          var six = d.ReadSingle(); c.DamageMultiplier = six;
          break;
        // Unknown field numbers still force creation of the instance and are then skipped whole,
        // which keeps the reader positioned at the next header.
        default:
          if(c == null) { GeometryBuffs tmp = new GeometryBuffs(); ProtoBuf.ProtoReader.NoteObject(tmp, d); c = tmp; }
          d.SkipField(); break;
      }
    }
    // Covers a message with no fields at all. The method then returns a fresh, empty GeometryBuffs
    // instead of null when no instance was passed in.
    if(c == null) { GeometryBuffs tmp = new GeometryBuffs(); ProtoBuf.ProtoReader.NoteObject(tmp, d); c = tmp; }
    return c;
  }

  /// <summary>
  /// Accepts integer values 0 to 4 and writes the corresponding declared member. Other values throw
  /// after the header has been written.
  /// </summary>
  static void WritePowerupType(PowerupType c, ProtoBuf.ProtoWriter d)
  {
    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, d);
    switch((int)c)
    {
      case 0: ProtoBuf.ProtoWriter.WriteInt32((int)PowerupType.Heal, d); break;
      case 1: ProtoBuf.ProtoWriter.WriteInt32((int)PowerupType.Cooldown, d); break;
      case 2: ProtoBuf.ProtoWriter.WriteInt32((int)PowerupType.BuffPowerup, d); break;
      case 3: ProtoBuf.ProtoWriter.WriteInt32((int)PowerupType.Reload, d); break;
      case 4: ProtoBuf.ProtoWriter.WriteInt32((int)PowerupType.Energy, d); break;
      default: ProtoBuf.ProtoWriter.ThrowEnumException(d, c); break;
    }
  }

  /// <summary>
  /// Maps wire values 0 to 4 back to PowerupType members. Any other number goes to the reader's
  /// enum exception.
  /// </summary>
  static PowerupType ReadPowerupType(PowerupType c, ProtoBuf.ProtoReader d)
  {
    PowerupType result = default(PowerupType);
    int value = d.ReadInt32();
    switch (value)
    {
      case 0: result = PowerupType.Heal; break;
      case 1: result = PowerupType.Cooldown; break;
      case 2: result = PowerupType.BuffPowerup; break;
      case 3: result = PowerupType.Reload; break;
      case 4: result = PowerupType.Energy; break;
      default: d.ThrowEnumException(typeof(PowerupType), value); break;
    }
    return result;
  }

  /// <summary>
  /// Same pattern as WriteGeometryBuffs but with two Fixed32 float fields. A zero weight, including
  /// -0f, produces no bytes for that field.
  /// </summary>
  static void WriteSelectTargetWeight(SelectTargetWeight c, ProtoBuf.ProtoWriter d)
  {
    if(c.GetType() != typeof(SelectTargetWeight)) TypeModel.ThrowUnexpectedSubtype(typeof(SelectTargetWeight), c.GetType());
    float s = c.CoreNavigationWeight;
    if(s != (float)0)
    {
      ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Fixed32, d);
      ProtoBuf.ProtoWriter.WriteSingle(s, d);
    }
    float s0 = c.UnitNavigationWeight;
    if(s0 != (float)0)
    {
      ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Fixed32, d);
      ProtoBuf.ProtoWriter.WriteSingle(s0, d);
    }
  }

  /// <summary>
  /// Reads fields 1 and 2 until the message ends, creates the instance lazily, and still returns an
  /// empty instance for an empty message when none was passed in. Fields that are absent keep
  /// whatever value c already held.
  /// </summary>
  static SelectTargetWeight ReadSelectTargetWeight(SelectTargetWeight c, ProtoBuf.ProtoReader d)
  {
    int num;
    while ((num = d.ReadFieldHeader()) > 0)
    {
      switch (num)
      {
        case 1:
          if(c == null) { SelectTargetWeight tmp = new SelectTargetWeight(); ProtoBuf.ProtoReader.NoteObject(tmp, d); c = tmp; }
          var one = d.ReadSingle(); c.CoreNavigationWeight = one;
          break;
        case 2:
          if(c == null) { SelectTargetWeight tmp = new SelectTargetWeight(); ProtoBuf.ProtoReader.NoteObject(tmp, d); c = tmp; }
          var two = d.ReadSingle(); c.UnitNavigationWeight = two;
          break;
        default:
          if(c == null) { SelectTargetWeight tmp = new SelectTargetWeight(); ProtoBuf.ProtoReader.NoteObject(tmp, d); c = tmp; }
          d.SkipField(); break;
      }
    }
    if(c == null) { SelectTargetWeight tmp = new SelectTargetWeight(); ProtoBuf.ProtoReader.NoteObject(tmp, d); c = tmp; }
    return c;
  }

  /// <summary>
  /// Validates the integer value against the table 0 to 15 before writing. For example, a cast
  /// value of 16 reaches default and throws.
  /// </summary>
  static void WriteSkillType(SkillType c, ProtoBuf.ProtoWriter d)
  {
    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, d);
    switch((int)c)
    {
      case 0: ProtoBuf.ProtoWriter.WriteInt32((int)SkillType.Grenade, d); break;
      case 1: ProtoBuf.ProtoWriter.WriteInt32((int)SkillType.Jetpack, d); break;
      case 2: ProtoBuf.ProtoWriter.WriteInt32((int)SkillType.Railgun, d); break;
      case 3: ProtoBuf.ProtoWriter.WriteInt32((int)SkillType.Misidentification, d); break;
      case 4: ProtoBuf.ProtoWriter.WriteInt32((int)SkillType.Heal, d); break;
      case 5: ProtoBuf.ProtoWriter.WriteInt32((int)SkillType.FreezeGrenade, d); break;
      case 6: ProtoBuf.ProtoWriter.WriteInt32((int)SkillType.Resurrect, d); break;
      case 7: ProtoBuf.ProtoWriter.WriteInt32((int)SkillType.FlashGrenade, d); break;
      case 8: ProtoBuf.ProtoWriter.WriteInt32((int)SkillType.LaunchScoutDrone, d); break;
      case 9: ProtoBuf.ProtoWriter.WriteInt32((int)SkillType.ExplodeDrone, d); break;
      case 10: ProtoBuf.ProtoWriter.WriteInt32((int)SkillType.ContactMine, d); break;
      case 11: ProtoBuf.ProtoWriter.WriteInt32((int)SkillType.Stealth, d); break;
      case 12: ProtoBuf.ProtoWriter.WriteInt32((int)SkillType.DeactivateStealth, d); break;
      case 13: ProtoBuf.ProtoWriter.WriteInt32((int)SkillType.VacuumGrenade, d); break;
      case 14: ProtoBuf.ProtoWriter.WriteInt32((int)SkillType.Harpoon, d); break;
      case 15: ProtoBuf.ProtoWriter.WriteInt32((int)SkillType.Shield, d); break;
      default: ProtoBuf.ProtoWriter.ThrowEnumException(d, c); break;
    }
  }

  /// <summary>
  /// Converts wire values 0 to 15 back into SkillType and raises an enum exception for any other
  /// number.
  /// </summary>
  static SkillType ReadSkillType(SkillType c, ProtoBuf.ProtoReader d)
  {
    SkillType result = default(SkillType);
    int value = d.ReadInt32();
    switch (value)
    {
      case 0: result = SkillType.Grenade; break;
      case 1: result = SkillType.Jetpack; break;
      case 2: result = SkillType.Railgun; break;
      case 3: result = SkillType.Misidentification; break;
      case 4: result = SkillType.Heal; break;
      case 5: result = SkillType.FreezeGrenade; break;
      case 6: result = SkillType.Resurrect; break;
      case 7: result = SkillType.FlashGrenade; break;
      case 8: result = SkillType.LaunchScoutDrone; break;
      case 9: result = SkillType.ExplodeDrone; break;
      case 10: result = SkillType.ContactMine; break;
      case 11: result = SkillType.Stealth; break;
      case 12: result = SkillType.DeactivateStealth; break;
      case 13: result = SkillType.VacuumGrenade; break;
      case 14: result = SkillType.Harpoon; break;
      case 15: result = SkillType.Shield; break;
      default: d.ThrowEnumException(typeof(SkillType), value); break;
    }
    return result;
  }

  /// <summary>
  /// Writes the raw integer with no table check, so any bit pattern survives the round trip through
  /// ReadVisionFlags.
  /// </summary>
  static void WriteVisionFlags(VisionFlags c, ProtoBuf.ProtoWriter d)
  {
    ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, d);
    ProtoBuf.ProtoWriter.WriteInt32((int)c, d);
  }

  /// <summary>
  /// Casts whatever integer arrives, mirroring the unchecked writer.
  /// </summary>
  static VisionFlags ReadVisionFlags(VisionFlags c, ProtoBuf.ProtoReader d)
  {
    return (VisionFlags)d.ReadInt32();
  }

  /// <summary>
  /// Serializes only the raw long held in _data as field 1. The field is omitted when _data is
  /// zero, so zero and an absent field read back the same.
  /// </summary>
  static void WriteFixed2X6(Fixed2X6 c, ProtoBuf.ProtoWriter d)
  {
    long s = c._data;
    if(s != (long)0)
    {
      ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, d);
      // WriteInt64 uses a plain varint rather than zigzag encoding, so any negative _data takes
      // ten bytes on the wire while small positive values take one or two.
      ProtoBuf.ProtoWriter.WriteInt64(s, d);
    }
  }

  /// <summary>
  /// Assigns field 1 straight into c._data and returns c. It neither checks the runtime type nor
  /// creates a new instance, so the caller's value is the one that gets filled.
  /// </summary>
  static Fixed2X6 ReadFixed2X6(Fixed2X6 c, ProtoBuf.ProtoReader d)
  {
    int num;
    while ((num = d.ReadFieldHeader()) > 0)
    {
      switch (num)
      {
        case 1:
          // When field 1 appears more than once, the last value read replaces the earlier ones.
          var one = d.ReadInt64(); c._data = one;
          break;
        default:
          // Any other field number is skipped, so an unknown field leaves _data untouched.
          d.SkipField(); break;
      }
    }
    return c;
  }

  /// <summary>
  /// Same encoding as Fixed2X6. The long _data becomes field 1 as a varint and is dropped when
  /// zero.
  /// </summary>
  static void WriteFixed4X4(Fixed4X4 c, ProtoBuf.ProtoWriter d)
  {
    long s = c._data;
    if(s != (long)0)
    {
      ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, d);
      ProtoBuf.ProtoWriter.WriteInt64(s, d);
    }
  }

  /// <summary>
  /// Reads Fixed4X4 exactly as ReadFixed2X6 reads its type. The last field 1 wins and other fields
  /// are skipped.
  /// </summary>
  static Fixed4X4 ReadFixed4X4(Fixed4X4 c, ProtoBuf.ProtoReader d)
  {
    int num;
    while ((num = d.ReadFieldHeader()) > 0)
    {
      switch (num)
      {
        case 1:
          var one = d.ReadInt64(); c._data = one;
          break;
        default:
          d.SkipField(); break;
      }
    }
    return c;
  }

  /// <summary>
  /// Writes four string fields and one long field in field-number order. Each string is skipped
  /// only when null, and the long only when zero.
  /// </summary>
  static void WriteClientNotSupportedError(ClientNotSupportedError c, ProtoBuf.ProtoWriter d)
  {
    // Only this exact type is written, and subclasses raise ThrowUnexpectedSubtype.
    if(c.GetType() != typeof(ClientNotSupportedError)) TypeModel.ThrowUnexpectedSubtype(typeof(ClientNotSupportedError), c.GetType());
    string s0 = c.Error;
    if(s0 != null)
    {
      ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, d);
      ProtoBuf.ProtoWriter.WriteString(s0, d);
    }
    string s1 = c.MinVersion;
    if(s1 != null)
    {
      ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, d);
      ProtoBuf.ProtoWriter.WriteString(s1, d);
    }
    // Field 3 goes out as a plain varint, so a zero PlayableIn is indistinguishable on the wire
    // from a missing one.
    long s2 = c.PlayableIn;
    if(s2 != (long)0)
    {
      ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, d);
      ProtoBuf.ProtoWriter.WriteInt64(s2, d);
    }
    string s3 = c.Msg;
    if(s3 != null)
    {
      ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, d);
      ProtoBuf.ProtoWriter.WriteString(s3, d);
    }
    string s4 = c.Url;
    if(s4 != null)
    {
      ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, d);
      ProtoBuf.ProtoWriter.WriteString(s4, d);
    }
  }

  /// <summary>
  /// Reads fields 1 to 5 until the message ends and creates the instance on first need. For an
  /// empty message with no instance passed in, it returns a new, empty error.
  /// </summary>
  static ClientNotSupportedError ReadClientNotSupportedError(ClientNotSupportedError c, ProtoBuf.ProtoReader d)
  {
    int num;
    while ((num = d.ReadFieldHeader()) > 0)
    {
      switch (num)
      {
        case 1:
          if(c == null) { ClientNotSupportedError tmp = new ClientNotSupportedError(); ProtoBuf.ProtoReader.NoteObject(tmp, d); c = tmp; }
          // The string is assigned only when ReadString returns non-null, so a null result leaves
          // any existing Error on a passed-in instance unchanged. Fields 2, 4 and 5 follow the
          // same rule.
          var one = d.ReadString(); if(one != null) { c.Error = one; }
          break;
        case 2:
          if(c == null) { ClientNotSupportedError tmp = new ClientNotSupportedError(); ProtoBuf.ProtoReader.NoteObject(tmp, d); c = tmp; }
          var two = d.ReadString(); if(two != null) { c.MinVersion = two; }
          break;
        case 3:
          if(c == null) { ClientNotSupportedError tmp = new ClientNotSupportedError(); ProtoBuf.ProtoReader.NoteObject(tmp, d); c = tmp; }
          // PlayableIn has no null case and takes the varint directly, overwriting any earlier
          // value.
          var three = d.ReadInt64(); c.PlayableIn = three;
          break;
        case 4:
          if(c == null) { ClientNotSupportedError tmp = new ClientNotSupportedError(); ProtoBuf.ProtoReader.NoteObject(tmp, d); c = tmp; }
          var four = d.ReadString(); if(four != null) { c.Msg = four; }
          break;
        case 5:
          if(c == null) { ClientNotSupportedError tmp = new ClientNotSupportedError(); ProtoBuf.ProtoReader.NoteObject(tmp, d); c = tmp; }
          var five = d.ReadString(); if(five != null) { c.Url = five; }
          break;
        default:
          if(c == null) { ClientNotSupportedError tmp = new ClientNotSupportedError(); ProtoBuf.ProtoReader.NoteObject(tmp, d); c = tmp; }
          d.SkipField(); break;
      }
    }
    // Ensures a non-null result even when the stream held no fields for this message.
    if(c == null) { ClientNotSupportedError tmp = new ClientNotSupportedError(); ProtoBuf.ProtoReader.NoteObject(tmp, d); c = tmp; }
    return c;
  }

  #endregion
}
