/*
 * Serializes and deserializes ModificationConfig, PowerupConfig and RobotUnitConfig in the
 * protobuf wire format using protobuf-net's ProtoWriter and ProtoReader. Each writer emits a field
 * only when its value differs from zero, null, false or the enum default, so omitted fields are
 * left untouched by the readers. The readers loop over field headers, create the target object on
 * the first field and register it with NoteObject, skip unknown field numbers, and still return a
 * fresh object when the message has no fields. Enum fields are range-checked both when written and
 * when read. Field numbers and wire types must match between each Write and Read pair.
 */
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Services.Network;
using ProtoBuf;
using ProtoBuf.Meta;
using System;

public sealed partial class PacketSerializer : TypeModel
{
    /// <summary>
    /// The caller must pass a non-null instance, since c.GetType() is called first.
    /// </summary>
    private static void WriteModificationConfig(ModificationConfig c, ProtoWriter d)
    {
        // Only the exact type is accepted because only the base type's four fields are written, so
        // any extra members on a derived instance would otherwise be dropped without notice.
        if (c.GetType() != typeof(ModificationConfig))
        {
            ThrowUnexpectedSubtype(typeof(ModificationConfig), c.GetType());
        }
        int level = c.Level;
        // Zero is not written, so on read Level keeps whatever value the new or merged object
        // already holds.
        if (level != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, d);
            ProtoWriter.WriteInt32(level, d);
        }
        ParameterType parameter = c.Parameter;
        if (parameter != default(ParameterType))
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, d);
            int parameterValue = (int)parameter;
            // Default 0 never gets here, so values 1 through 13 are written; 14, for example, goes
            // to ThrowEnumException instead of the stream.
            if (parameterValue >= 0 && parameterValue <= 13)
            {
                ProtoWriter.WriteInt32(parameterValue, d);
            }
            else
            {
                ProtoWriter.ThrowEnumException(d, parameter);
            }
        }
        string referenceId = c.ReferenceId;
        // Only null is skipped; an empty string is still written as a length-zero field.
        if (referenceId != null)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.String, d);
            ProtoWriter.WriteString(referenceId, d);
        }
        float value = c.Value;
        // Since -0f == 0f, negative zero is omitted as well, while NaN compares unequal to 0f and
        // is written.
        if (value != 0f)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.Fixed32, d);
            ProtoWriter.WriteSingle(value, d);
        }
    }

    /// <summary>
    /// A non-null c is filled in place, so fields present in the stream overwrite its members while
    /// absent fields keep their prior values.
    /// </summary>
    private static ModificationConfig ReadModificationConfig(ModificationConfig c, ProtoReader d)
    {
        int field;
        // ReadFieldHeader returns 0 at the end of the message or of the enclosing sub-item, which
        // ends the loop.
        while ((field = d.ReadFieldHeader()) > 0)
        {
            // The object is created inside the loop so that it exists before the first assignment,
            // and it is registered with the reader as soon as it is created.
            if (c == null)
            {
                c = new ModificationConfig();
                ProtoReader.NoteObject(c, d);
            }
            switch (field)
            {
                case 1:
                    c.Level = d.ReadInt32();
                    break;
                case 2:
                {
                    int parameterValue = d.ReadInt32();
                    // An out-of-range value such as 20 throws rather than being cast and stored,
                    // keeping Parameter within the same 0 to 13 range the writer enforces.
                    if (parameterValue >= 0 && parameterValue <= 13)
                    {
                        c.Parameter = (ParameterType)parameterValue;
                    }
                    else
                    {
                        d.ThrowEnumException(typeof(ParameterType), parameterValue);
                    }
                    break;
                }
                case 3:
                {
                    string referenceId = d.ReadString();
                    // A null result leaves the existing ReferenceId in place instead of clearing
                    // it.
                    if (referenceId != null)
                    {
                        c.ReferenceId = referenceId;
                    }
                    break;
                }
                case 4:
                    c.Value = d.ReadSingle();
                    break;
                default:
                    // Unknown field numbers are skipped, so a message carrying extra fields still
                    // reads.
                    d.SkipField();
                    break;
            }
        }
        // An empty message has no headers, so the loop never runs; this keeps the return value
        // non-null in every case.
        if (c == null)
        {
            c = new ModificationConfig();
            ProtoReader.NoteObject(c, d);
        }
        return c;
    }

    /// <summary>
    /// Field numbers jump from 8 to 10 and then to 100, so ReadPowerupConfig must use the same
    /// numbers for the values to round-trip.
    /// </summary>
    private static void WritePowerupConfig(PowerupConfig c, ProtoWriter d)
    {
        if (c.GetType() != typeof(PowerupConfig))
        {
            ThrowUnexpectedSubtype(typeof(PowerupConfig), c.GetType());
        }
        string activateEventId = c.ActivateEventId;
        if (activateEventId != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, d);
            ProtoWriter.WriteString(activateEventId, d);
        }
        float amount = c.Amount;
        if (amount != 0f)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Fixed32, d);
            ProtoWriter.WriteSingle(amount, d);
        }
        float duration = c.Duration;
        if (duration != 0f)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Fixed32, d);
            ProtoWriter.WriteSingle(duration, d);
        }
        string name = c.Name;
        if (name != null)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.String, d);
            ProtoWriter.WriteString(name, d);
        }
        string respawnEventId = c.RespawnEventId;
        if (respawnEventId != null)
        {
            ProtoWriter.WriteFieldHeader(5, WireType.String, d);
            ProtoWriter.WriteString(respawnEventId, d);
        }
        float respawnTimeout = c.RespawnTimeout;
        if (respawnTimeout != 0f)
        {
            ProtoWriter.WriteFieldHeader(6, WireType.Fixed32, d);
            ProtoWriter.WriteSingle(respawnTimeout, d);
        }
        PowerupType powerupType = c.Type;
        if (powerupType != default(PowerupType))
        {
            ProtoWriter.WriteFieldHeader(7, WireType.Variant, d);
            int powerupTypeValue = (int)powerupType;
            // Values 1 through 4 are written, while 5 or a negative value goes to
            // ThrowEnumException.
            if (powerupTypeValue >= 0 && powerupTypeValue <= 4)
            {
                ProtoWriter.WriteInt32(powerupTypeValue, d);
            }
            else
            {
                ProtoWriter.ThrowEnumException(d, powerupType);
            }
        }
        float weight = c.Weight;
        if (weight != 0f)
        {
            ProtoWriter.WriteFieldHeader(8, WireType.Fixed32, d);
            ProtoWriter.WriteSingle(weight, d);
        }
        float dotEffectPeriod = c.DotEffectPeriod;
        if (dotEffectPeriod != 0f)
        {
            ProtoWriter.WriteFieldHeader(10, WireType.Fixed32, d);
            ProtoWriter.WriteSingle(dotEffectPeriod, d);
        }
        BuffPropertyType buffProperty = c.BuffProperty;
        if (buffProperty != default(BuffPropertyType))
        {
            // A field number of 100 still needs a two-byte header varint, because field numbers
            // above 15 no longer fit in a single byte.
            ProtoWriter.WriteFieldHeader(100, WireType.Variant, d);
            int buffPropertyValue = (int)buffProperty;
            // The accepted range here is 0 to 6, which is narrower than the range for
            // ParameterType.
            if (buffPropertyValue >= 0 && buffPropertyValue <= 6)
            {
                ProtoWriter.WriteInt32(buffPropertyValue, d);
            }
            else
            {
                ProtoWriter.ThrowEnumException(d, buffProperty);
            }
        }
    }

    private static PowerupConfig ReadPowerupConfig(PowerupConfig c, ProtoReader d)
    {
        int field;
        // Fields may arrive in any order; each case only assigns its own member, so a repeated
        // field number ends up with the last value read.
        while ((field = d.ReadFieldHeader()) > 0)
        {
            if (c == null)
            {
                c = new PowerupConfig();
                ProtoReader.NoteObject(c, d);
            }
            switch (field)
            {
                case 1:
                {
                    string activateEventId = d.ReadString();
                    if (activateEventId != null)
                    {
                        c.ActivateEventId = activateEventId;
                    }
                    break;
                }
                case 2:
                    c.Amount = d.ReadSingle();
                    break;
                case 3:
                    c.Duration = d.ReadSingle();
                    break;
                case 4:
                {
                    string name = d.ReadString();
                    if (name != null)
                    {
                        c.Name = name;
                    }
                    break;
                }
                case 5:
                {
                    string respawnEventId = d.ReadString();
                    if (respawnEventId != null)
                    {
                        c.RespawnEventId = respawnEventId;
                    }
                    break;
                }
                case 6:
                    c.RespawnTimeout = d.ReadSingle();
                    break;
                case 7:
                {
                    int powerupTypeValue = d.ReadInt32();
                    // The same 0 to 4 bound as the writer is used, so any written value reads
                    // back.
                    if (powerupTypeValue >= 0 && powerupTypeValue <= 4)
                    {
                        c.Type = (PowerupType)powerupTypeValue;
                    }
                    else
                    {
                        d.ThrowEnumException(typeof(PowerupType), powerupTypeValue);
                    }
                    break;
                }
                case 8:
                    c.Weight = d.ReadSingle();
                    break;
                case 10:
                    c.DotEffectPeriod = d.ReadSingle();
                    break;
                case 100:
                {
                    int buffPropertyValue = d.ReadInt32();
                    // Values outside 0 to 6 throw here in the same way as in WritePowerupConfig.
                    if (buffPropertyValue >= 0 && buffPropertyValue <= 6)
                    {
                        c.BuffProperty = (BuffPropertyType)buffPropertyValue;
                    }
                    else
                    {
                        d.ThrowEnumException(typeof(BuffPropertyType), buffPropertyValue);
                    }
                    break;
                }
                default:
                    d.SkipField();
                    break;
            }
        }
        if (c == null)
        {
            c = new PowerupConfig();
            ProtoReader.NoteObject(c, d);
        }
        return c;
    }

    /// <summary>
    /// No matching reader appears alongside this writer, so the numbering here is fixed by the
    /// existing stream layout.
    /// </summary>
    private static void WriteRobotUnitConfig(RobotUnitConfig c, ProtoWriter d)
    {
        if (c.GetType() != typeof(RobotUnitConfig))
        {
            ThrowUnexpectedSubtype(typeof(RobotUnitConfig), c.GetType());
        }
        string armorId = c.ArmorId;
        if (armorId != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, d);
            ProtoWriter.WriteString(armorId, d);
        }
        SelectTargetWeight attackStrategy = c.AttackStrategy;
        // A null strategy is omitted completely rather than written as an empty nested message.
        if (attackStrategy != null)
        {
            // The nested message is written as a length-delimited field, which is why
            // WireType.String is used for a non-string value.
            ProtoWriter.WriteFieldHeader(2, WireType.String, d);
            // StartSubItem returns a token that EndSubItem needs to finish the length prefix, so
            // WriteSelectTargetWeight must write only its own fields between the two calls.
            SubItemToken token = ProtoWriter.StartSubItem(attackStrategy, d);
            WriteSelectTargetWeight(attackStrategy, d);
            ProtoWriter.EndSubItem(token, d);
        }
        float drag = c.Drag;
        if (drag != 0f)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Fixed32, d);
            ProtoWriter.WriteSingle(drag, d);
        }
        int hitPoints = c.HitPoints;
        if (hitPoints != 0)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, d);
            ProtoWriter.WriteInt32(hitPoints, d);
        }
        float movementSpeed = c.MovementSpeed;
        if (movementSpeed != 0f)
        {
            ProtoWriter.WriteFieldHeader(5, WireType.Fixed32, d);
            ProtoWriter.WriteSingle(movementSpeed, d);
        }
        int navPointFlags = c.NavPointFlags;
        // The value is written as a plain Int32 varint, so a negative value such as -1 takes ten
        // bytes on the wire instead of one.
        if (navPointFlags != 0)
        {
            ProtoWriter.WriteFieldHeader(6, WireType.Variant, d);
            ProtoWriter.WriteInt32(navPointFlags, d);
        }
        float pushDamageModifier = c.PushDamageModifier;
        if (pushDamageModifier != 0f)
        {
            ProtoWriter.WriteFieldHeader(7, WireType.Fixed32, d);
            ProtoWriter.WriteSingle(pushDamageModifier, d);
        }
        float pushFragileModifier = c.PushFragileModifier;
        if (pushFragileModifier != 0f)
        {
            ProtoWriter.WriteFieldHeader(8, WireType.Fixed32, d);
            ProtoWriter.WriteSingle(pushFragileModifier, d);
        }
        string skin = c.Skin;
        if (skin != null)
        {
            ProtoWriter.WriteFieldHeader(9, WireType.String, d);
            ProtoWriter.WriteString(skin, d);
        }
        float turnSpeed = c.TurnSpeed;
        if (turnSpeed != 0f)
        {
            ProtoWriter.WriteFieldHeader(10, WireType.Fixed32, d);
            ProtoWriter.WriteSingle(turnSpeed, d);
        }
        float visibleRange = c.VisibleRange;
        if (visibleRange != 0f)
        {
            ProtoWriter.WriteFieldHeader(11, WireType.Fixed32, d);
            ProtoWriter.WriteSingle(visibleRange, d);
        }
        string weaponId = c.WeaponId;
        if (weaponId != null)
        {
            ProtoWriter.WriteFieldHeader(12, WireType.String, d);
            ProtoWriter.WriteString(weaponId, d);
        }
        float weight = c.Weight;
        if (weight != 0f)
        {
            ProtoWriter.WriteFieldHeader(13, WireType.Fixed32, d);
            ProtoWriter.WriteSingle(weight, d);
        }
        float radius = c.Radius;
        if (radius != 0f)
        {
            ProtoWriter.WriteFieldHeader(14, WireType.Fixed32, d);
            ProtoWriter.WriteSingle(radius, d);
        }
        bool isFlyingUnit = c.IsFlyingUnit;
        // False is omitted, and true is written as the varint 1.
        if (isFlyingUnit)
        {
            ProtoWriter.WriteFieldHeader(15, WireType.Variant, d);
            ProtoWriter.WriteBoolean(isFlyingUnit, d);
        }
    }
}
