/*
 * Decodes robot-unit and skill configuration messages from protobuf-net's ProtoReader, and encodes
 * skill configurations through ProtoWriter, as part of a hand-written PacketSerializer TypeModel.
 * Each reader loops over field headers until the message ends. It creates the target object only
 * when it first needs one, and merges wire values into an instance passed in by the caller. Nested
 * messages are handed to other Read and Write helpers of the same class, bracketed by StartSubItem
 * and EndSubItem. Field numbers and enum wire values in WriteSkillConfig and ReadSkillConfig
 * mirror each other, so a change to one must be made in the other.
 */
using Apocalypse.NetClient.Models;
using Apocalypse.NetClient.Models.Config;
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;

public sealed partial class PacketSerializer : TypeModel
{
    /// <summary>
    /// Merges one RobotUnitConfig message into c, or into a fresh instance when c is null, and
    /// always returns a non-null object. A field seen twice keeps its last value, because each case
    /// simply overwrites the property.
    /// </summary>
    private static RobotUnitConfig ReadRobotUnitConfig(RobotUnitConfig c, ProtoReader d)
    {
        int field;
        // ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
        // loop. Fields are handled in whatever order they arrive.
        while ((field = d.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    {
                        // Every case repeats this lazy creation so that a caller-supplied instance
                        // is filled in place. NoteObject registers the new instance with the
                        // reader as soon as it exists, before any of its fields are read.
                        if (object.ReferenceEquals(c, null))
                        {
                            RobotUnitConfig instance = new RobotUnitConfig();
                            ProtoReader.NoteObject(instance, d);
                            c = instance;
                        }
                        string armorId = d.ReadString();
                        // A null string leaves the existing ArmorId untouched instead of clearing
                        // it. The same rule holds for Skin and WeaponId.
                        if (armorId != null)
                        {
                            c.ArmorId = armorId;
                        }
                        continue;
                    }
                case 2:
                    if (object.ReferenceEquals(c, null))
                    {
                        RobotUnitConfig instance2 = new RobotUnitConfig();
                        ProtoReader.NoteObject(instance2, d);
                        c = instance2;
                    }
                    // The current AttackStrategy is passed to the nested reader so that it can
                    // merge into it. A null result keeps the old value.
                    SelectTargetWeight attackStrategy = c.AttackStrategy;
                    // StartSubItem limits the reader to the nested message's length, and
                    // EndSubItem returns it to the outer message. Both must wrap the nested read,
                    // or the outer loop would read the inner fields as its own.
                    SubItemToken token = ProtoReader.StartSubItem(d);
                    SelectTargetWeight selectTargetWeight = PacketSerializer.ReadSelectTargetWeight(attackStrategy, d);
                    ProtoReader.EndSubItem(token, d);
                    SelectTargetWeight selectTargetWeight2 = selectTargetWeight;
                    if (selectTargetWeight2 != null)
                    {
                        c.AttackStrategy = selectTargetWeight2;
                    }
                    continue;
                case 3:
                    if (object.ReferenceEquals(c, null))
                    {
                        RobotUnitConfig instance3 = new RobotUnitConfig();
                        ProtoReader.NoteObject(instance3, d);
                        c = instance3;
                    }
                    // The float fields 3, 5, 7, 8, 10, 11, 13 and 14 are each read with ReadSingle
                    // and assigned directly, so an explicit 0 on the wire overwrites a non-zero
                    // existing value.
                    float drag = d.ReadSingle();
                    c.Drag = drag;
                    continue;
                case 4:
                    {
                        if (object.ReferenceEquals(c, null))
                        {
                            RobotUnitConfig instance4 = new RobotUnitConfig();
                            ProtoReader.NoteObject(instance4, d);
                            c = instance4;
                        }
                        int hitPoints = d.ReadInt32();
                        c.HitPoints = hitPoints;
                        continue;
                    }
                case 5:
                    if (object.ReferenceEquals(c, null))
                    {
                        RobotUnitConfig instance5 = new RobotUnitConfig();
                        ProtoReader.NoteObject(instance5, d);
                        c = instance5;
                    }
                    float movementSpeed = d.ReadSingle();
                    c.MovementSpeed = movementSpeed;
                    continue;
                case 6:
                    {
                        if (object.ReferenceEquals(c, null))
                        {
                            RobotUnitConfig instance6 = new RobotUnitConfig();
                            ProtoReader.NoteObject(instance6, d);
                            c = instance6;
                        }
                        int navPointFlags = d.ReadInt32();
                        c.NavPointFlags = navPointFlags;
                        continue;
                    }
                case 7:
                    if (object.ReferenceEquals(c, null))
                    {
                        RobotUnitConfig instance7 = new RobotUnitConfig();
                        ProtoReader.NoteObject(instance7, d);
                        c = instance7;
                    }
                    float pushDamageModifier = d.ReadSingle();
                    c.PushDamageModifier = pushDamageModifier;
                    continue;
                case 8:
                    if (object.ReferenceEquals(c, null))
                    {
                        RobotUnitConfig instance8 = new RobotUnitConfig();
                        ProtoReader.NoteObject(instance8, d);
                        c = instance8;
                    }
                    float pushFragileModifier = d.ReadSingle();
                    c.PushFragileModifier = pushFragileModifier;
                    continue;
                case 9:
                    {
                        if (object.ReferenceEquals(c, null))
                        {
                            RobotUnitConfig instance9 = new RobotUnitConfig();
                            ProtoReader.NoteObject(instance9, d);
                            c = instance9;
                        }
                        string skin = d.ReadString();
                        if (skin != null)
                        {
                            c.Skin = skin;
                        }
                        continue;
                    }
                case 10:
                    if (object.ReferenceEquals(c, null))
                    {
                        RobotUnitConfig instance10 = new RobotUnitConfig();
                        ProtoReader.NoteObject(instance10, d);
                        c = instance10;
                    }
                    float turnSpeed = d.ReadSingle();
                    c.TurnSpeed = turnSpeed;
                    continue;
                case 11:
                    if (object.ReferenceEquals(c, null))
                    {
                        RobotUnitConfig instance11 = new RobotUnitConfig();
                        ProtoReader.NoteObject(instance11, d);
                        c = instance11;
                    }
                    float visibleRange = d.ReadSingle();
                    c.VisibleRange = visibleRange;
                    continue;
                case 12:
                    {
                        if (object.ReferenceEquals(c, null))
                        {
                            RobotUnitConfig instance12 = new RobotUnitConfig();
                            ProtoReader.NoteObject(instance12, d);
                            c = instance12;
                        }
                        string weaponId = d.ReadString();
                        if (weaponId != null)
                        {
                            c.WeaponId = weaponId;
                        }
                        continue;
                    }
                case 13:
                    if (object.ReferenceEquals(c, null))
                    {
                        RobotUnitConfig instance13 = new RobotUnitConfig();
                        ProtoReader.NoteObject(instance13, d);
                        c = instance13;
                    }
                    float weight = d.ReadSingle();
                    c.Weight = weight;
                    continue;
                case 14:
                    if (object.ReferenceEquals(c, null))
                    {
                        RobotUnitConfig instance14 = new RobotUnitConfig();
                        ProtoReader.NoteObject(instance14, d);
                        c = instance14;
                    }
                    float radius = d.ReadSingle();
                    c.Radius = radius;
                    continue;
                case 15:
                    if (object.ReferenceEquals(c, null))
                    {
                        RobotUnitConfig instance15 = new RobotUnitConfig();
                        ProtoReader.NoteObject(instance15, d);
                        c = instance15;
                    }
                    // Field 15 is the last number with a case here. Any higher or unlisted number
                    // falls through to the skip below.
                    c.IsFlyingUnit = d.ReadBoolean();
                    continue;
            }
            // Unknown field numbers still force an instance to be created, and are then skipped
            // according to their wire type. Newer data with extra fields therefore decodes without
            // error.
            if (object.ReferenceEquals(c, null))
            {
                RobotUnitConfig instance16 = new RobotUnitConfig();
                ProtoReader.NoteObject(instance16, d);
                c = instance16;
            }
            d.SkipField();
        }
        // An empty message, or a null c with no fields, still yields a fresh instance, so callers
        // never receive null from this method.
        if (object.ReferenceEquals(c, null))
        {
            RobotUnitConfig instance17 = new RobotUnitConfig();
            ProtoReader.NoteObject(instance17, d);
            c = instance17;
        }
        return c;
    }

    /// <summary>
    /// Writes a SkillConfig in field-number order. Fields still at their default value (Point,
    /// Grenade, 0f, false, null) are omitted, so readers see them as absent and keep their own
    /// defaults. Only the exact SkillConfig type is accepted, and a subclass throws.
    /// </summary>
    private static void WriteSkillConfig(SkillConfig c, ProtoWriter d)
    {
        // The type is compared by exact reference, so an instance of any derived class goes to the
        // else branch.
        if (object.ReferenceEquals(c.GetType(), typeof(SkillConfig)))
        {
            AreaOfEffect areaOfEffect = c.AreaOfEffect;
            // Point is never written, so the branch writing 0 below can't be reached.
            if (areaOfEffect != AreaOfEffect.Point)
            {
                ProtoWriter.WriteFieldHeader(1, WireType.Variant, d);
                AreaOfEffect areaOfEffect2 = areaOfEffect;
                if (areaOfEffect2 == AreaOfEffect.Point)
                {
                    ProtoWriter.WriteInt32(0, d);
                }
                else if (areaOfEffect2 == AreaOfEffect.CircleAroundPoint)
                {
                    ProtoWriter.WriteInt32(1, d);
                }
                else if (areaOfEffect2 == AreaOfEffect.RayThrough)
                {
                    ProtoWriter.WriteInt32(2, d);
                }
                else if (areaOfEffect2 == AreaOfEffect.Ray)
                {
                    ProtoWriter.WriteInt32(3, d);
                }
                else
                {
                    if (areaOfEffect2 != AreaOfEffect.RayAroundPoint)
                    {
                        ProtoWriter.ThrowEnumException(d, areaOfEffect);
                    }
                    ProtoWriter.WriteInt32(4, d);
                }
            }
            // Zero floats are omitted. Since -0f == 0f, negative zero is also skipped, while NaN
            // compares unequal to 0f and is written.
            float castRadius = c.CastRadius;
            if (castRadius != 0f)
            {
                // Floats use Fixed32, four bytes each, matching the ReadSingle calls in the
                // reader.
                ProtoWriter.WriteFieldHeader(2, WireType.Fixed32, d);
                ProtoWriter.WriteSingle(castRadius, d);
            }
            float castTimeMinutes = c.CastTimeMinutes;
            if (castTimeMinutes != 0f)
            {
                ProtoWriter.WriteFieldHeader(3, WireType.Fixed32, d);
                ProtoWriter.WriteSingle(castTimeMinutes, d);
            }
            float cooldownMinutes = c.CooldownMinutes;
            if (cooldownMinutes != 0f)
            {
                ProtoWriter.WriteFieldHeader(4, WireType.Fixed32, d);
                ProtoWriter.WriteSingle(cooldownMinutes, d);
            }
            string[] effectIds = c.EffectIds;
            // A null array writes nothing, and an empty array also writes nothing, so both read
            // back as "no field 5".
            if (effectIds != null)
            {
                // Each element is written as its own field 5 entry rather than a packed block.
                // Null elements are dropped, so {"a", null, "b"} reads back as {"a", "b"}.
                foreach (string text in effectIds)
                {
                    if (text != null)
                    {
                        ProtoWriter.WriteFieldHeader(5, WireType.String, d);
                        ProtoWriter.WriteString(text, d);
                    }
                }
            }
            float effectRadius = c.EffectRadius;
            if (effectRadius != 0f)
            {
                ProtoWriter.WriteFieldHeader(6, WireType.Fixed32, d);
                ProtoWriter.WriteSingle(effectRadius, d);
            }
            VisionFlags mask = c.Mask;
            // VisionFlags is written as its raw int with no check against named values. Combined
            // flag bits therefore pass through, and the reader casts them back without validation.
            if (mask != default(VisionFlags))
            {
                ProtoWriter.WriteFieldHeader(7, WireType.Variant, d);
                ProtoWriter.WriteInt32((int)mask, d);
            }
            string sourceEventId = c.SourceEventId;
            if (sourceEventId != null)
            {
                ProtoWriter.WriteFieldHeader(8, WireType.String, d);
                ProtoWriter.WriteString(sourceEventId, d);
            }
            string targetEventId = c.TargetEventId;
            if (targetEventId != null)
            {
                ProtoWriter.WriteFieldHeader(9, WireType.String, d);
                ProtoWriter.WriteString(targetEventId, d);
            }
            // As with AreaOfEffect, Grenade maps to 0, so its branch below is never taken.
            SkillType type = c.Type;
            // Grenade is omitted, and the wire numbers 1 to 15 below must match ReadSkillConfig's
            // switch exactly.
            if (type != SkillType.Grenade)
            {
                ProtoWriter.WriteFieldHeader(10, WireType.Variant, d);
                SkillType skillType = type;
                if (skillType == SkillType.Grenade)
                {
                    ProtoWriter.WriteInt32(0, d);
                }
                else if (skillType == SkillType.Jetpack)
                {
                    ProtoWriter.WriteInt32(1, d);
                }
                else if (skillType == SkillType.Railgun)
                {
                    ProtoWriter.WriteInt32(2, d);
                }
                else if (skillType == SkillType.Misidentification)
                {
                    ProtoWriter.WriteInt32(3, d);
                }
                else if (skillType == SkillType.Heal)
                {
                    ProtoWriter.WriteInt32(4, d);
                }
                else if (skillType == SkillType.FreezeGrenade)
                {
                    ProtoWriter.WriteInt32(5, d);
                }
                else if (skillType == SkillType.Resurrect)
                {
                    ProtoWriter.WriteInt32(6, d);
                }
                else if (skillType == SkillType.FlashGrenade)
                {
                    ProtoWriter.WriteInt32(7, d);
                }
                else if (skillType == SkillType.LaunchScoutDrone)
                {
                    ProtoWriter.WriteInt32(8, d);
                }
                else if (skillType == SkillType.ExplodeDrone)
                {
                    ProtoWriter.WriteInt32(9, d);
                }
                else if (skillType == SkillType.ContactMine)
                {
                    ProtoWriter.WriteInt32(10, d);
                }
                else if (skillType == SkillType.Stealth)
                {
                    ProtoWriter.WriteInt32(11, d);
                }
                else if (skillType == SkillType.DeactivateStealth)
                {
                    ProtoWriter.WriteInt32(12, d);
                }
                else if (skillType == SkillType.VacuumGrenade)
                {
                    ProtoWriter.WriteInt32(13, d);
                }
                else if (skillType == SkillType.Harpoon)
                {
                    ProtoWriter.WriteInt32(14, d);
                }
                else
                {
                    if (skillType != SkillType.Shield)
                    {
                        // Any SkillType without a listed mapping reaches ThrowEnumException
                        // instead of being written as an arbitrary number.
                        ProtoWriter.ThrowEnumException(d, type);
                    }
                    ProtoWriter.WriteInt32(15, d);
                }
            }
            ActivateTriggers activateTriggers = c.ActivateTriggers;
            // A nested message is written as length-delimited data (WireType.String). StartSubItem
            // takes the object so that the writer can bracket the nested bytes produced by
            // WriteActivateTriggers.
            if (activateTriggers != null)
            {
                ProtoWriter.WriteFieldHeader(12, WireType.String, d);
                SubItemToken token = ProtoWriter.StartSubItem(activateTriggers, d);
                PacketSerializer.WriteActivateTriggers(activateTriggers, d);
                ProtoWriter.EndSubItem(token, d);
            }
            string transitionToSkill = c.TransitionToSkill;
            if (transitionToSkill != null)
            {
                ProtoWriter.WriteFieldHeader(13, WireType.String, d);
                ProtoWriter.WriteString(transitionToSkill, d);
            }
            bool unitCanApplyWhenRunning = c.UnitCanApplyWhenRunning;
            // Booleans are written only when true, so false is encoded as absence and decodes to
            // the reader's default.
            if (unitCanApplyWhenRunning)
            {
                ProtoWriter.WriteFieldHeader(14, WireType.Variant, d);
                ProtoWriter.WriteBoolean(unitCanApplyWhenRunning, d);
            }
            float startCooldown = c.StartCooldown;
            if (startCooldown != 0f)
            {
                ProtoWriter.WriteFieldHeader(15, WireType.Fixed32, d);
                ProtoWriter.WriteSingle(startCooldown, d);
            }
            float effectDelay = c.EffectDelay;
            if (effectDelay != 0f)
            {
                ProtoWriter.WriteFieldHeader(16, WireType.Fixed32, d);
                ProtoWriter.WriteSingle(effectDelay, d);
            }
            bool isToFindFreeNodeForTargetPosition = c.IsToFindFreeNodeForTargetPosition;
            if (isToFindFreeNodeForTargetPosition)
            {
                ProtoWriter.WriteFieldHeader(17, WireType.Variant, d);
                ProtoWriter.WriteBoolean(isToFindFreeNodeForTargetPosition, d);
            }
            // Field 20 is the final field. The early return inside it only skips the end of the
            // method and changes no output.
            bool isAutomaticTargetting = c.IsAutomaticTargetting;
            if (isAutomaticTargetting)
            {
                ProtoWriter.WriteFieldHeader(20, WireType.Variant, d);
                ProtoWriter.WriteBoolean(isAutomaticTargetting, d);
                return;
            }
        }
        else
        {
            // A derived SkillConfig cannot be encoded by this method, because its extra members
            // would have no field numbers here.
            TypeModel.ThrowUnexpectedSubtype(typeof(SkillConfig), c.GetType());
        }
    }

    /// <summary>
    /// Decodes one SkillConfig message, merging into c or into a new instance, and always returns
    /// non-null. Enum fields are translated from fixed wire numbers, and unknown enum numbers are
    /// rejected.
    /// </summary>
    private static SkillConfig ReadSkillConfig(SkillConfig c, ProtoReader d)
    {
        // These locals only hold the mapped enum value while it is assigned. They start at the
        // wire value 0 defaults, Point and Grenade, which the writer never emits.
        AreaOfEffect areaOfEffect = AreaOfEffect.Point;
        SkillType skillType = SkillType.Grenade;
        int field;
        while ((field = d.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (object.ReferenceEquals(c, null))
                    {
                        SkillConfig instance = new SkillConfig();
                        ProtoReader.NoteObject(instance, d);
                        c = instance;
                    }
                    int areaOfEffectValue = d.ReadInt32();
                    // The wire numbers 0 to 4 map to AreaOfEffect members in the same order that
                    // WriteSkillConfig uses. For example, 3 becomes Ray.
                    switch (areaOfEffectValue)
                    {
                        case 0:
                            areaOfEffect = AreaOfEffect.Point;
                            break;
                        case 1:
                            areaOfEffect = AreaOfEffect.CircleAroundPoint;
                            break;
                        case 2:
                            areaOfEffect = AreaOfEffect.RayThrough;
                            break;
                        case 3:
                            areaOfEffect = AreaOfEffect.Ray;
                            break;
                        case 4:
                            areaOfEffect = AreaOfEffect.RayAroundPoint;
                            break;
                        default:
                            // Any value outside 0 to 4 goes to ThrowEnumException with the raw
                            // number, so a newer enum member is not silently mapped to a wrong
                            // value.
                            d.ThrowEnumException(typeof(AreaOfEffect), areaOfEffectValue);
                            break;
                    }
                    AreaOfEffect areaOfEffect2 = areaOfEffect;
                    c.AreaOfEffect = areaOfEffect2;
                    continue;
                case 2:
                    if (object.ReferenceEquals(c, null))
                    {
                        SkillConfig instance2 = new SkillConfig();
                        ProtoReader.NoteObject(instance2, d);
                        c = instance2;
                    }
                    float castRadius = d.ReadSingle();
                    c.CastRadius = castRadius;
                    continue;
                case 3:
                    if (object.ReferenceEquals(c, null))
                    {
                        SkillConfig instance3 = new SkillConfig();
                        ProtoReader.NoteObject(instance3, d);
                        c = instance3;
                    }
                    float castTimeMinutes = d.ReadSingle();
                    c.CastTimeMinutes = castTimeMinutes;
                    continue;
                case 4:
                    if (object.ReferenceEquals(c, null))
                    {
                        SkillConfig instance4 = new SkillConfig();
                        ProtoReader.NoteObject(instance4, d);
                        c = instance4;
                    }
                    float cooldownMinutes = d.ReadSingle();
                    c.CooldownMinutes = cooldownMinutes;
                    continue;
                case 5:
                    {
                        if (object.ReferenceEquals(c, null))
                        {
                            SkillConfig instance5 = new SkillConfig();
                            ProtoReader.NoteObject(instance5, d);
                            c = instance5;
                        }
                        // Repeated field 5 entries are appended to any EffectIds already on c
                        // rather than replacing them. Decoding into a populated instance therefore
                        // concatenates the two lists.
                        string[] array = c.EffectIds;
                        List<string> list = new List<string>();
                        // FieldNumber is the number of the header just read, which is 5 here.
                        // TryReadFieldHeader consumes the next header only if it also carries that
                        // number, so a run of adjacent entries is collected in one pass. A later,
                        // non-adjacent run enters this case again and appends again.
                        int fieldNumber = d.FieldNumber;
                        do
                        {
                            list.Add(d.ReadString());
                        }
                        while (d.TryReadFieldHeader(fieldNumber));
                        string[] array2 = array;
                        int existingCount;
                        if (array == null)
                        {
                            existingCount = 0;
                        }
                        else
                        {
                            existingCount = array2.Length;
                        }
                        // fieldNumber is reused here to hold the count of existing elements, and
                        // it becomes the offset where the new strings start.
                        fieldNumber = existingCount;
                        // Worked example: with 2 existing ids and 3 read, the new array has 5
                        // slots. The old ids fill indices 0 and 1, and list.CopyTo places the new
                        // ones at 2 to 4.
                        string[] array3 = new string[existingCount + list.Count];
                        // The copy is skipped when there were no existing elements, which covers a
                        // null array.
                        if (fieldNumber != 0)
                        {
                            array.CopyTo(array3, 0);
                        }
                        list.CopyTo(array3, fieldNumber);
                        string[] array4 = array3;
                        // array4 is freshly allocated and never null, so EffectIds is always
                        // replaced by the merged array, even when existing ids were present.
                        if (array4 != null)
                        {
                            c.EffectIds = array4;
                        }
                        continue;
                    }
                case 6:
                    if (object.ReferenceEquals(c, null))
                    {
                        SkillConfig instance6 = new SkillConfig();
                        ProtoReader.NoteObject(instance6, d);
                        c = instance6;
                    }
                    float effectRadius = d.ReadSingle();
                    c.EffectRadius = effectRadius;
                    continue;
                case 7:
                    if (object.ReferenceEquals(c, null))
                    {
                        SkillConfig instance7 = new SkillConfig();
                        ProtoReader.NoteObject(instance7, d);
                        c = instance7;
                    }
                    // Any int is accepted as VisionFlags, including undefined bit combinations.
                    // This mirrors the writer's raw cast.
                    VisionFlags mask = (VisionFlags)d.ReadInt32();
                    c.Mask = mask;
                    continue;
                case 8:
                    {
                        if (object.ReferenceEquals(c, null))
                        {
                            SkillConfig instance8 = new SkillConfig();
                            ProtoReader.NoteObject(instance8, d);
                            c = instance8;
                        }
                        string sourceEventId = d.ReadString();
                        if (sourceEventId != null)
                        {
                            c.SourceEventId = sourceEventId;
                        }
                        continue;
                    }
                case 9:
                    {
                        if (object.ReferenceEquals(c, null))
                        {
                            SkillConfig instance9 = new SkillConfig();
                            ProtoReader.NoteObject(instance9, d);
                            c = instance9;
                        }
                        string targetEventId = d.ReadString();
                        if (targetEventId != null)
                        {
                            c.TargetEventId = targetEventId;
                        }
                        continue;
                    }
                case 10:
                    if (object.ReferenceEquals(c, null))
                    {
                        SkillConfig instance10 = new SkillConfig();
                        ProtoReader.NoteObject(instance10, d);
                        c = instance10;
                    }
                    int skillTypeValue = d.ReadInt32();
                    // Wire numbers 0 to 15 map to SkillType in the same order as WriteSkillConfig.
                    // For example, 10 becomes ContactMine and 15 becomes Shield.
                    switch (skillTypeValue)
                    {
                        case 0:
                            skillType = SkillType.Grenade;
                            break;
                        case 1:
                            skillType = SkillType.Jetpack;
                            break;
                        case 2:
                            skillType = SkillType.Railgun;
                            break;
                        case 3:
                            skillType = SkillType.Misidentification;
                            break;
                        case 4:
                            skillType = SkillType.Heal;
                            break;
                        case 5:
                            skillType = SkillType.FreezeGrenade;
                            break;
                        case 6:
                            skillType = SkillType.Resurrect;
                            break;
                        case 7:
                            skillType = SkillType.FlashGrenade;
                            break;
                        case 8:
                            skillType = SkillType.LaunchScoutDrone;
                            break;
                        case 9:
                            skillType = SkillType.ExplodeDrone;
                            break;
                        case 10:
                            skillType = SkillType.ContactMine;
                            break;
                        case 11:
                            skillType = SkillType.Stealth;
                            break;
                        case 12:
                            skillType = SkillType.DeactivateStealth;
                            break;
                        case 13:
                            skillType = SkillType.VacuumGrenade;
                            break;
                        case 14:
                            skillType = SkillType.Harpoon;
                            break;
                        case 15:
                            skillType = SkillType.Shield;
                            break;
                        default:
                            // Values above 15 or below 0 are rejected through ThrowEnumException
                            // instead of being cast.
                            d.ThrowEnumException(typeof(SkillType), skillTypeValue);
                            break;
                    }
                    SkillType skillType2 = skillType;
                    c.Type = skillType2;
                    continue;
                case 12:
                    if (object.ReferenceEquals(c, null))
                    {
                        SkillConfig instance11 = new SkillConfig();
                        ProtoReader.NoteObject(instance11, d);
                        c = instance11;
                    }
                    // The existing ActivateTriggers is handed to the nested reader so that it can
                    // merge. A null result leaves c.ActivateTriggers as it was.
                    ActivateTriggers activateTriggers = c.ActivateTriggers;
                    SubItemToken token2 = ProtoReader.StartSubItem(d);
                    ActivateTriggers activateTriggers2 = PacketSerializer.ReadActivateTriggers(activateTriggers, d);
                    ProtoReader.EndSubItem(token2, d);
                    ActivateTriggers activateTriggers3 = activateTriggers2;
                    if (activateTriggers3 != null)
                    {
                        c.ActivateTriggers = activateTriggers3;
                    }
                    continue;
                case 13:
                    {
                        if (object.ReferenceEquals(c, null))
                        {
                            SkillConfig instance12 = new SkillConfig();
                            ProtoReader.NoteObject(instance12, d);
                            c = instance12;
                        }
                        string transitionToSkill = d.ReadString();
                        if (transitionToSkill != null)
                        {
                            c.TransitionToSkill = transitionToSkill;
                        }
                        continue;
                    }
                case 14:
                    if (object.ReferenceEquals(c, null))
                    {
                        SkillConfig instance13 = new SkillConfig();
                        ProtoReader.NoteObject(instance13, d);
                        c = instance13;
                    }
                    // A false on the wire does overwrite a true already set on c. Only the writer
                    // treats false as absent.
                    c.UnitCanApplyWhenRunning = d.ReadBoolean();
                    continue;
                case 15:
                    if (object.ReferenceEquals(c, null))
                    {
                        SkillConfig instance14 = new SkillConfig();
                        ProtoReader.NoteObject(instance14, d);
                        c = instance14;
                    }
                    float startCooldown = d.ReadSingle();
                    c.StartCooldown = startCooldown;
                    continue;
                case 16:
                    if (object.ReferenceEquals(c, null))
                    {
                        SkillConfig instance15 = new SkillConfig();
                        ProtoReader.NoteObject(instance15, d);
                        c = instance15;
                    }
                    float effectDelay = d.ReadSingle();
                    c.EffectDelay = effectDelay;
                    continue;
                case 17:
                    if (object.ReferenceEquals(c, null))
                    {
                        SkillConfig instance16 = new SkillConfig();
                        ProtoReader.NoteObject(instance16, d);
                        c = instance16;
                    }
                    bool isToFindFreeNodeForTargetPosition = d.ReadBoolean();
                    c.IsToFindFreeNodeForTargetPosition = isToFindFreeNodeForTargetPosition;
                    continue;
                case 20:
                    if (object.ReferenceEquals(c, null))
                    {
                        SkillConfig instance17 = new SkillConfig();
                        ProtoReader.NoteObject(instance17, d);
                        c = instance17;
                    }
                    bool isAutomaticTargetting = d.ReadBoolean();
                    c.IsAutomaticTargetting = isAutomaticTargetting;
                    continue;
            }
            // Field numbers with no case above, such as 11, 18 and 19, or any unknown number, are
            // skipped after an instance is ensured, keeping the reader tolerant of extra data.
            if (object.ReferenceEquals(c, null))
            {
                SkillConfig instance18 = new SkillConfig();
                ProtoReader.NoteObject(instance18, d);
                c = instance18;
            }
            d.SkipField();
        }
        // With no fields at all and a null c, a default SkillConfig is created and noted, so
        // callers never receive null.
        if (object.ReferenceEquals(c, null))
        {
            SkillConfig instance19 = new SkillConfig();
            ProtoReader.NoteObject(instance19, d);
            c = instance19;
        }
        return c;
    }    
}
