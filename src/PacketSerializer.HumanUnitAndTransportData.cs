public sealed partial class PacketSerializer : global::ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Reads one HumanUnitData message from the reader and returns the populated object. When a
    /// non-null instance is passed in, fields found on the wire overwrite its properties and the
    /// rest keep their current values, so the call merges into existing state. When null is passed,
    /// a fresh object is created lazily, the first time any field header is seen, or at the end if
    /// the message holds no fields at all. The caller therefore always gets a non-null result.
    /// </summary>
    private static global::Apocalypse.Services.Network.HumanUnitData ReadHumanUnitData(global::Apocalypse.Services.Network.HumanUnitData instance, global::ProtoBuf.ProtoReader source)
    {
        int fieldNumber;
        // ReadFieldHeader returns 0 once the current message or sub-message is exhausted, which
        // ends the loop. Each positive value is the protobuf field number that picks the case
        // below. Fields may arrive in any order, and a repeated scalar field number simply
        // overwrites the previous value, so the last occurrence wins.
        while((fieldNumber = source.ReadFieldHeader()) > 0)
            switch (fieldNumber) {
                // Field 1 holds the repeated SkillInstanceIds strings. Each string is its own
                // length-delimited field on the wire, so several consecutive field-1 entries form
                // one list.
                case 1:
                    {
                        // Every case repeats this lazy creation so that the object exists before a
                        // property is assigned. NoteObject registers the new instance with the
                        // reader right after construction, and must run before any nested reading
                        // could refer back to it.
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.HumanUnitData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        // The existing array is kept so that incoming strings are appended to it
                        // rather than replacing it, matching protobuf merge rules for repeated
                        // fields.
                        string[] oldValue = (string[])instance.SkillInstanceIds;
                        global::System.Collections.Generic.List<string> newValue = new global::System.Collections.Generic.List<string>();
                        // Arrays implement ICollection<string>, so Count is the array length; a
                        // null array yields 0 through the null-conditional and the ?? fallback.
                        int oldLen = ((global::System.Collections.Generic.ICollection<string>)oldValue)?.Count ?? 0;
                        // The current field number is remembered so that the do/while can keep
                        // consuming entries for as long as the next header carries the same
                        // number.
                        int lastFieldNumber = source.FieldNumber;
                        // A do/while is needed because the header for the first element has
                        // already been consumed by the outer loop, so one value must be read
                        // before checking for more.
                        do
                        {
                            newValue.Add(source.ReadString());
                        }
                        while (source.TryReadFieldHeader(lastFieldNumber));
                        // The merged array is sized to hold both parts. For example, 2 existing
                        // ids plus 3 read now gives length 5, with the old ids at indexes 0 to 1
                        // and the new ones at indexes 2 to 4.
                        string[] arr = new string[oldLen + newValue.Count];
                        // The copy is skipped when oldLen is 0, which also covers a null oldValue,
                        // so CopyTo is never called on null.
                        if (oldLen != 0) oldValue.CopyTo(arr, 0);
                        newValue.CopyTo(arr, oldLen);
                        // A new array is always assigned, even when the old one existed, so any
                        // other holder of the old array reference does not see the appended items.
                        instance.SkillInstanceIds = (string[])arr;
                    }
                    break;
                case 2:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.HumanUnitData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        // Floats travel as Fixed32, four little-endian bytes, so ReadSingle
                        // consumes exactly four bytes for Energy.
                        float prevalue31 = (float)source.ReadSingle();
                        instance.Energy = (float)prevalue31;
                    }
                    break;
                case 3:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.HumanUnitData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        // MaxEnergyCap is read the same way as Energy. If the writer left it at
                        // zero and omitted it, the property keeps whatever value the passed-in
                        // instance already had.
                        float prevalue9 = (float)source.ReadSingle();
                        instance.MaxEnergyCap = (float)prevalue9;
                    }
                    break;
                case 4:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.HumanUnitData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        // State is an int read from a varint. Negative values are valid but occupy
                        // ten bytes on the wire under standard protobuf int32 encoding.
                        int prevalue32 = (int)source.ReadInt32();
                        instance.State = (int)prevalue32;
                    }
                    break;
                case 5:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.HumanUnitData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        // Stress, field 5, is another Fixed32 float assigned directly with no
                        // range check, so any value the sender produced, including NaN, is stored
                        // as is.
                        float prevalue8 = (float)source.ReadSingle();
                        instance.Stress = (float)prevalue8;
                    }
                    break;
                case 6:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.HumanUnitData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        // Gender is read as a plain int with no validation against any set of
                        // allowed values.
                        int prevalue = (int)source.ReadInt32();
                        instance.Gender = (int)prevalue;
                    }
                    break;
                // Unknown field numbers are skipped rather than rejected, so messages from a
                // sender with extra fields still read. The object is still created here, so a
                // message containing only unknown fields yields a default instance and not null.
                default:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.HumanUnitData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        source.SkipField();
                    }
                    break;
            }
        // This covers an empty message, where the loop body never ran. It keeps the rule that a
        // non-null object is always returned.
        if(instance == null)
        {
            instance = new global::Apocalypse.Services.Network.HumanUnitData();
            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
        }
        return instance;
    }

    /// <summary>
    /// Writes the PowerupTransportData fields in ascending field-number order. Only non-default
    /// values are emitted, so a zero Power or Duration produces no bytes at all, and the reader
    /// then leaves the target property unchanged.
    /// </summary>
    private static void WritePowerupTransportData(global::Apocalypse.Services.Network.PowerupTransportData instance, global::ProtoBuf.ProtoWriter dest)
    {
        // Serialization accepts only the exact declared type. A derived instance causes
        // ThrowUnexpectedSubtype instead of silently dropping the subclass's extra data. A null
        // instance fails earlier, at GetType.
        if(((object)instance).GetType() != typeof(global::Apocalypse.Services.Network.PowerupTransportData))
        {
            global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.PowerupTransportData), ((object)instance).GetType());
        }
        float num = (float)(instance.Power);
        // The != 0F test treats -0F as zero and skips it, while NaN compares unequal to zero and
        // is written.
        if(num != 0F)
        {
            // The header carries the field number together with WireType.Fixed32, so the reader
            // knows to take four bytes for the float that follows.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Fixed32, dest);
            global::ProtoBuf.ProtoWriter.WriteSingle(num, dest);
        }
        float num2 = (float)(instance.Duration);
        if(num2 != 0F)
        {
            // Duration uses field 2 with the same zero-omission rule, so a Duration of 0 cannot be
            // told apart from an absent one when the message is read back.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Fixed32, dest);
            global::ProtoBuf.ProtoWriter.WriteSingle(num2, dest);
        }
    }

    /// <summary>
    /// Mirror of WritePowerupTransportData: it reads fields 1 and 2 into Power and Duration and
    /// merges into the supplied instance when one is given. It follows the same lazy-creation and
    /// skip-unknown pattern as ReadHumanUnitData.
    /// </summary>
    private static global::Apocalypse.Services.Network.PowerupTransportData ReadPowerupTransportData(global::Apocalypse.Services.Network.PowerupTransportData instance, global::ProtoBuf.ProtoReader source)
    {
        int fieldNumber;
        while((fieldNumber = source.ReadFieldHeader()) > 0)
            switch (fieldNumber)
            {
                case 1:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.PowerupTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        // ReadSingle expects the Fixed32 wire type written for field 1. If a
                        // different wire type arrives under this number, the reader is relied on
                        // to reject it.
                        float prevalue1 = (float)source.ReadSingle();
                        instance.Power = (float)prevalue1;
                    }
                    break;
                case 2:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.PowerupTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        float prevalue = (float)source.ReadSingle();
                        instance.Duration = (float)prevalue;
                    }
                    break;
                // Any field other than 1 or 2 is skipped, so a longer message from a newer sender
                // reads cleanly here.
                default:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.PowerupTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        source.SkipField();
                    }
                    break;
            }
        // A zero-length message reaches this point with instance still null when the caller passed
        // null, and is turned into a default PowerupTransportData.
        if(instance == null)
        {
            instance = new global::Apocalypse.Services.Network.PowerupTransportData();
            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
        }
        return instance;
    }

    /// <summary>
    /// Writes every weapon property in ascending field-number order, from 1 through 31. Field 3 is
    /// never written, and ReadWeaponTransportData has no case for it, so numbering jumps from 2 to
    /// 4. Each scalar is written only when it differs from zero, false or null, which keeps the
    /// message short for sparse weapon data.
    /// </summary>
    private static void WriteWeaponTransportData(global::Apocalypse.Services.Network.WeaponTransportData instance, global::ProtoBuf.ProtoWriter dest)
    {
        // Only the exact WeaponTransportData type is accepted, so subclasses must be given their
        // own writer and cannot pass through this one.
        if(((object)instance).GetType() != typeof(global::Apocalypse.Services.Network.WeaponTransportData))
        {
            global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.WeaponTransportData), ((object)instance).GetType());
        }
        string str = instance.OnReloadEventId;
        // A null event id is omitted entirely. An empty string is not null, so it is still
        // written, as a zero-length field 1.
        if(str != null)
        {
            // WireType.String means length-delimited, so the UTF-8 bytes of the id are prefixed by
            // their length.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.ProtoWriter.WriteString(str, dest);
        }
        string str2 = instance.OnShootEventId;
        if(str2 != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.ProtoWriter.WriteString(str2, dest);
        }
        // AreaOfEffect starts at field 4 because number 3 is unused in this message. Any new field
        // needs a number that both this writer and the reader agree on.
        int num = (int)(instance.AreaOfEffect);
        if(num != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(num, dest);
        }
        // The AreaOfEffectParameter1 and 2 floats use fields 5 and 6, while AreaOfEffectParameter3
        // is further down at field 28. The written order follows field numbers, not the grouping
        // of names.
        float num2 = (float)(instance.AreaOfEffectParameter1);
        if(num2 != 0F)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Fixed32, dest);
            global::ProtoBuf.ProtoWriter.WriteSingle(num2, dest);
        }
        float num3 = (float)(instance.AreaOfEffectParameter2);
        if(num3 != 0F)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Fixed32, dest);
            global::ProtoBuf.ProtoWriter.WriteSingle(num3, dest);
        }
        // AttackChance is an int here, while CritChance and PushChance further down are floats, so
        // each uses a different wire type and reader call.
        int num4 = (int)(instance.AttackChance);
        if(num4 != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(num4, dest);
        }
        // Integer ticks are written as varints, so small positive values such as 30 take one byte
        // after the header.
        int num5 = (int)(instance.AttackCooldownTicks);
        if(num5 != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(num5, dest);
        }
        float num6 = (float)(instance.AttackDistance);
        if(num6 != 0F)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.Fixed32, dest);
            global::ProtoBuf.ProtoWriter.WriteSingle(num6, dest);
        }
        float num7 = (float)(instance.AttackMinDistance);
        if(num7 != 0F)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.Fixed32, dest);
            global::ProtoBuf.ProtoWriter.WriteSingle(num7, dest);
        }
        int num8 = (int)(instance.AttackModifier);
        if(num8 != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(11, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(num8, dest);
        }
        int num9 = (int)(instance.BulletCountInFireQueue);
        if(num9 != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(12, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(num9, dest);
        }
        int num10 = (int)(instance.BulletDamageEntities);
        if(num10 != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(13, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(num10, dest);
        }
        int num11 = (int)(instance.BulletFlyThroughEntities);
        if(num11 != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(14, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(num11, dest);
        }
        int num12 = (int)(instance.BulletsShootedDuringFireQueue);
        if(num12 != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(15, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(num12, dest);
        }
        // ClipSize and LoadedClipSize, field 20, are written independently. A zero LoadedClipSize
        // is omitted, so on read it keeps the target's prior value instead of becoming 0.
        int num13 = (int)(instance.ClipSize);
        if(num13 != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(16, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(num13, dest);
        }
        float num14 = (float)(instance.CritChance);
        if(num14 != 0F)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(17, global::ProtoBuf.WireType.Fixed32, dest);
            global::ProtoBuf.ProtoWriter.WriteSingle(num14, dest);
        }
        float num15 = (float)(instance.CritMultiplier);
        if(num15 != 0F)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(18, global::ProtoBuf.WireType.Fixed32, dest);
            global::ProtoBuf.ProtoWriter.WriteSingle(num15, dest);
        }
        // Damage uses Fixed32, so any non-zero value costs exactly four bytes after its header,
        // whatever its magnitude.
        float num16 = (float)(instance.Damage);
        if(num16 != 0F)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(19, global::ProtoBuf.WireType.Fixed32, dest);
            global::ProtoBuf.ProtoWriter.WriteSingle(num16, dest);
        }
        int num17 = (int)(instance.LoadedClipSize);
        if(num17 != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(20, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(num17, dest);
        }
        float num18 = (float)(instance.PushChance);
        if(num18 != 0F)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(21, global::ProtoBuf.WireType.Fixed32, dest);
            global::ProtoBuf.ProtoWriter.WriteSingle(num18, dest);
        }
        float num19 = (float)(instance.PushImpulse);
        if(num19 != 0F)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(22, global::ProtoBuf.WireType.Fixed32, dest);
            global::ProtoBuf.ProtoWriter.WriteSingle(num19, dest);
        }
        int num20 = (int)(instance.ReloadTicks);
        if(num20 != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(23, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(num20, dest);
        }
        // StartReloadWeaponTick is sent only when non-zero, so a tick value of 0 is
        // indistinguishable from absent on the reading side.
        int num21 = (int)(instance.StartReloadWeaponTick);
        if(num21 != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(24, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(num21, dest);
        }
        int num22 = (int)(instance.StartWaitingAfterFireQueue);
        if(num22 != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(25, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(num22, dest);
        }
        int num23 = (int)(instance.TicksBetweenFireQueues);
        if(num23 != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(26, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(num23, dest);
        }
        int num24 = (int)(instance.Weight);
        if(num24 != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(27, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(num24, dest);
        }
        // AreaOfEffectParameter3 takes field 28, written after Weight, field 27, so the output
        // stays in field-number order.
        float num25 = (float)(instance.AreaOfEffectParameter3);
        if(num25 != 0F)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(28, global::ProtoBuf.WireType.Fixed32, dest);
            global::ProtoBuf.ProtoWriter.WriteSingle(num25, dest);
        }
        float num26 = (float)(instance.WarmupTime);
        if(num26 != 0F)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(29, global::ProtoBuf.WireType.Fixed32, dest);
            global::ProtoBuf.ProtoWriter.WriteSingle(num26, dest);
        }
        float num27 = (float)(instance.CooldownTimeAfterWarmup);
        if(num27 != 0F)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(30, global::ProtoBuf.WireType.Fixed32, dest);
            global::ProtoBuf.ProtoWriter.WriteSingle(num27, dest);
        }
        // A bool is written only when true, as a varint 1 under field 31. False produces no bytes,
        // so a reader merging into an existing instance that already has IsWarmedUp true keeps it
        // true.
        bool flag = (bool)(instance.IsWarmedUp);
        if(flag)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(31, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteBoolean(flag, dest);
        }
    }

    /// <summary>
    /// Reads a WeaponTransportData message field by field into the supplied or lazily created
    /// instance. It accepts the fields in any order, assigns each recognised number to its property
    /// and skips everything else. That includes field 3, which has no case. Properties absent from
    /// the wire keep their existing values.
    /// </summary>
    private static global::Apocalypse.Services.Network.WeaponTransportData ReadWeaponTransportData(global::Apocalypse.Services.Network.WeaponTransportData instance, global::ProtoBuf.ProtoReader source)
    {
        int fieldNumber;
        while((fieldNumber = source.ReadFieldHeader()) > 0)
            switch (fieldNumber)
            {
                case 1:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        // Only a non-null string is assigned to OnReloadEventId. Otherwise the
                        // property keeps its earlier value.
                        string prevalue = (string)source.ReadString();
                        if(prevalue != null)
                        {
                            instance.OnReloadEventId = (string)prevalue;
                        }
                    }
                    break;
                case 2:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        // OnShootEventId follows the same rule as field 1. The local is named
                        // prevalue2, and case 30 declares its own prevalue2; the two do not
                        // conflict because each case body is a separate block.
                        string prevalue2 = (string)source.ReadString();
                        if(prevalue2 != null)
                        {
                            instance.OnShootEventId = (string)prevalue2;
                        }
                    }
                    break;
                // Case 4 is reached directly after case 2; a field-3 header from any sender falls
                // through to the default branch and is skipped.
                case 4:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        // AreaOfEffect is a raw int stored as received, with no mapping or range
                        // check.
                        int prevalue3 = (int)source.ReadInt32();
                        instance.AreaOfEffect = (int)prevalue3;
                    }
                    break;
                case 5:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        float prevalue4 = (float)source.ReadSingle();
                        instance.AreaOfEffectParameter1 = (float)prevalue4;
                    }
                    break;
                case 6:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        float prevalue5 = (float)source.ReadSingle();
                        instance.AreaOfEffectParameter2 = (float)prevalue5;
                    }
                    break;
                case 7:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        int prevalue6 = (int)source.ReadInt32();
                        instance.AttackChance = (int)prevalue6;
                    }
                    break;
                case 8:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        int prevalue7 = (int)source.ReadInt32();
                        instance.AttackCooldownTicks = (int)prevalue7;
                    }
                    break;
                case 9:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        // AttackDistance and AttackMinDistance, field 10, are read independently,
                        // and nothing here checks that the minimum is not above the maximum.
                        float prevalue10 = (float)source.ReadSingle();
                        instance.AttackDistance = (float)prevalue10;
                    }
                    break;
                case 10:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        float prevalue11 = (float)source.ReadSingle();
                        instance.AttackMinDistance = (float)prevalue11;
                    }
                    break;
                case 11:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        int prevalue12 = (int)source.ReadInt32();
                        instance.AttackModifier = (int)prevalue12;
                    }
                    break;
                case 12:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        // BulletCountInFireQueue is read from field 12. The prevalue suffix
                        // numbers do not follow field order and carry no meaning.
                        int prevalue20 = (int)source.ReadInt32();
                        instance.BulletCountInFireQueue = (int)prevalue20;
                    }
                    break;
                case 13:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        int prevalue21 = (int)source.ReadInt32();
                        instance.BulletDamageEntities = (int)prevalue21;
                    }
                    break;
                case 14:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        int prevalue22 = (int)source.ReadInt32();
                        instance.BulletFlyThroughEntities = (int)prevalue22;
                    }
                    break;
                case 15:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        int prevalue23 = (int)source.ReadInt32();
                        instance.BulletsShootedDuringFireQueue = (int)prevalue23;
                    }
                    break;
                case 16:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        int prevalue24 = (int)source.ReadInt32();
                        instance.ClipSize = (int)prevalue24;
                    }
                    break;
                case 17:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        float prevalue13 = (float)source.ReadSingle();
                        instance.CritChance = (float)prevalue13;
                    }
                    break;
                case 18:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        float prevalue14 = (float)source.ReadSingle();
                        instance.CritMultiplier = (float)prevalue14;
                    }
                    break;
                case 19:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        // Damage, field 19, is copied as a float with no clamping, so negative or
                        // NaN damage passes through unchanged.
                        float prevalue15 = (float)source.ReadSingle();
                        instance.Damage = (float)prevalue15;
                    }
                    break;
                case 20:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        int prevalue25 = (int)source.ReadInt32();
                        instance.LoadedClipSize = (int)prevalue25;
                    }
                    break;
                case 21:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        float prevalue16 = (float)source.ReadSingle();
                        instance.PushChance = (float)prevalue16;
                    }
                    break;
                case 22:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        float prevalue17 = (float)source.ReadSingle();
                        instance.PushImpulse = (float)prevalue17;
                    }
                    break;
                case 23:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        // ReloadTicks is read as a signed varint-encoded int32, matching
                        // WriteInt32 on the writer side.
                        int prevalue26 = (int)source.ReadInt32();
                        instance.ReloadTicks = (int)prevalue26;
                    }
                    break;
                case 24:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        int prevalue27 = (int)source.ReadInt32();
                        instance.StartReloadWeaponTick = (int)prevalue27;
                    }
                    break;
                case 25:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        int prevalue28 = (int)source.ReadInt32();
                        instance.StartWaitingAfterFireQueue = (int)prevalue28;
                    }
                    break;
                case 26:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        int prevalue29 = (int)source.ReadInt32();
                        instance.TicksBetweenFireQueues = (int)prevalue29;
                    }
                    break;
                case 27:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        // Weight, field 27, is the last int in the message. The remaining fields,
                        // 28 to 31, are three floats and one bool.
                        int prevalue30 = (int)source.ReadInt32();
                        instance.Weight = (int)prevalue30;
                    }
                    break;
                case 28:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        float prevalue18 = (float)source.ReadSingle();
                        instance.AreaOfEffectParameter3 = (float)prevalue18;
                    }
                    break;
                case 29:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        float prevalue19 = (float)source.ReadSingle();
                        instance.WarmupTime = (float)prevalue19;
                    }
                    break;
                case 30:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        // CooldownTimeAfterWarmup is field 30. Its prevalue2 lives in its own
                        // block, separate from the string read in case 2.
                        float prevalue2 = (float)source.ReadSingle();
                        instance.CooldownTimeAfterWarmup = (float)prevalue2;
                    }
                    break;
                case 31:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        // ReadBoolean treats any non-zero varint as true. Since the writer never
                        // emits false, a present field 31 normally sets IsWarmedUp to true.
                        bool prevalue31 = (bool)source.ReadBoolean();
                        instance.IsWarmedUp = (bool)prevalue31;
                    }
                    break;
                // Unrecognised fields, including the unused number 3, are consumed by SkipField so
                // the loop stays aligned on the next header.
                default:
                    {
                        if (instance == null)
                        {
                            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
                            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                        }
                        source.SkipField();
                    }
                    break;
            }
        // An empty weapon message with a null input still produces a default WeaponTransportData
        // here, so the caller never gets null.
        if(instance == null)
        {
            instance = new global::Apocalypse.Services.Network.WeaponTransportData();
            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
        }
        return instance;
    }

    /// <summary>
    /// Writes a SkillTransportData message, scalars and strings first, then a repeated string list
    /// and two nested messages, all in ascending field order from 1 to 16. Zero, false and null
    /// values are left out, so the output only contains what is set. The nested messages are
    /// written through their own writer methods inside length-prefixed sub-items.
    /// </summary>
    private static void WriteSkillTransportData(global::Apocalypse.Services.Network.SkillTransportData instance, global::ProtoBuf.ProtoWriter dest)
    {
        // Only the exact SkillTransportData type passes; any derived type is rejected before any
        // bytes are written.
        if(((object)instance).GetType() != typeof(global::Apocalypse.Services.Network.SkillTransportData))
        {
            global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.SkillTransportData), ((object)instance).GetType());
        }
        // SourceEventId and TargetEventId use fields 1 and 2 and are omitted when null.
        string str = instance.SourceEventId;
        if(str != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.ProtoWriter.WriteString(str, dest);
        }
        string str2 = instance.TargetEventId;
        if(str2 != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.ProtoWriter.WriteString(str2, dest);
        }
        // AreaOfEffect is field 3 in this message, whereas WeaponTransportData puts a property of
        // the same name at field 4. Each message has its own numbering.
        int num = (int)(instance.AreaOfEffect);
        if(num != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(num, dest);
        }
        float num2 = (float)(instance.CastRadius);
        if(num2 != 0F)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Fixed32, dest);
            global::ProtoBuf.ProtoWriter.WriteSingle(num2, dest);
        }
        float num3 = (float)(instance.EffectRadius);
        if(num3 != 0F)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Fixed32, dest);
            global::ProtoBuf.ProtoWriter.WriteSingle(num3, dest);
        }
        // Both time values, CastTimeMinutes and CooldownMinutes at field 7, are floats, so
        // fractional minutes survive the trip, for example 0.5 for half a minute.
        float num4 = (float)(instance.CastTimeMinutes);
        if(num4 != 0F)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Fixed32, dest);
            global::ProtoBuf.ProtoWriter.WriteSingle(num4, dest);
        }
        float num5 = (float)(instance.CooldownMinutes);
        if(num5 != 0F)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.Fixed32, dest);
            global::ProtoBuf.ProtoWriter.WriteSingle(num5, dest);
        }
        // Mask is written as a varint int32. A mask with the top bit set is negative as an int and
        // so takes the ten-byte varint form.
        int num6 = (int)(instance.Mask);
        if(num6 != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(num6, dest);
        }
        // Effects is a repeated string field. Each element gets its own field-9 header rather than
        // a single packed block, because strings cannot be packed.
        string[] items = instance.Effects;
        if(items != null)
        {
            string[] arr = items;
            int len = arr.Length;
            for(int i = 0; i < len; i++)
            {
                string item = arr[i];
                // Null elements are skipped, so the reader sees fewer items and later items shift
                // down. For example, ["a", null, "b"] is written as two field-9 entries and read
                // back as ["a", "b"].
                if(item != null)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.String, dest);
                    global::ProtoBuf.ProtoWriter.WriteString(item, dest);
                }
            }
        }
        // SkillToTransform is a nested SkillTransportData, so a skill can carry another skill
        // inside it. The nested write goes through WriteATransportObject rather than calling this
        // method directly.
        global::Apocalypse.Services.Network.SkillTransportData subItem = instance.SkillToTransform;
        if(subItem != null)
        {
            // Nested messages use the length-delimited wire type (WireType.String). The header
            // must be written before StartSubItem so the length prefix follows it.
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.String, dest);
            // StartSubItem returns a token that marks where the nested payload begins. It must be
            // passed to the matching EndSubItem so the length can be completed, and the Start/End
            // pairs must nest in this order.
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(subItem, dest);
            WriteATransportObject(subItem, dest);
            global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
        // ActivateTriggers comes from a different namespace but is embedded the same way, as a
        // length-prefixed sub-item under field 11, written by WriteActivateTriggers.
        global::Apocalypse.NetClient.Models.Config.ActivateTriggers subItem2 = instance.ActivateTriggers;
        if(subItem2 != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(11, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.SubItemToken token2 = global::ProtoBuf.ProtoWriter.StartSubItem(subItem2, dest);
            WriteActivateTriggers(subItem2, dest);
            global::ProtoBuf.ProtoWriter.EndSubItem(token2, dest);
        }
        // NextTimeToUse is an int varint under field 12, omitted when zero like the other ints.
        int num7 = (int)(instance.NextTimeToUse);
        if(num7 != 0)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(12, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(num7, dest);
        }
        // UnitCanApplyWhenRunning is emitted only when true, so false is signalled by the absence
        // of field 13.
        bool flag = (bool)(instance.UnitCanApplyWhenRunning);
        if(flag)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(13, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteBoolean(flag, dest);
        }
        // StartCooldown and EffectDelay, field 15, are Fixed32 floats, each dropped when exactly
        // zero.
        float num8 = (float)(instance.StartCooldown);
        if(num8 != 0F)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(14, global::ProtoBuf.WireType.Fixed32, dest);
            global::ProtoBuf.ProtoWriter.WriteSingle(num8, dest);
        }
        float num9 = (float)(instance.EffectDelay);
        if(num9 != 0F)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(15, global::ProtoBuf.WireType.Fixed32, dest);
            global::ProtoBuf.ProtoWriter.WriteSingle(num9, dest);
        }
        // IsToFindFreeNodeForTargetPosition is the last field, 16, and like the other bools it is
        // written only when true.
        bool flag2 = (bool)(instance.IsToFindFreeNodeForTargetPosition);
        if(flag2)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(16, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteBoolean(flag2, dest);
        }
    }
}
