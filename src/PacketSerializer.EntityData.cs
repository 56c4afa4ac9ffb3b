/*
 * Reads an entity record in protocol buffer wire format into GameEntityData or one of its
 * subtypes, and holds writers for five of those subtypes. ReadGameEntityData walks the base
 * record's fields. When it meets a field numbered 100 to 105, it switches the object to the
 * matching subtype and hands the nested sub-item to that subtype's reader. Every reader here
 * creates its instance lazily, registers it with NoteObject, skips unknown field numbers and never
 * returns null. Every writer here first rejects any object whose runtime type is not exactly its
 * own, then emits only members that differ from their default; a field absent on read leaves the
 * member as the instance already holds it.
 */
#pragma warning disable CS0109 // Member does not hide an inherited member; new keyword is not required

public sealed partial class PacketSerializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// c is the instance to read into, or null to let the method create one, and d is positioned at
    /// the first field of the message. The result can be a different object from c, because a
    /// subtype field replaces c, so callers must use the returned value.
    /// </summary>
    private static Apocalypse.Services.Network.GameEntityData ReadGameEntityData(Apocalypse.Services.Network.GameEntityData c, ProtoBuf.ProtoReader d) {
        int num;
        // ReadFieldHeader yields the next field number, and 0 or less once the current message or
        // sub-item ends, which stops the loop.
        while ((num = d.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    {
                        // Base fields are set on whatever c holds at that moment, so if a subtype
                        // field came earlier, c is already that subtype and the value lands on it.
                        // The instance is created and passed to NoteObject before any value is
                        // read into it, which registers it with the reader as the object under
                        // construction.
                        if (c == null) {
                            var __typed = new Apocalypse.Services.Network.GameEntityData();
                            ProtoBuf.ProtoReader.NoteObject(__typed, d);
                            c = __typed;
                        }
                        // A null from ReadString leaves the current ArmorInstanceId in place
                        // rather than clearing it.
                        var __tmp2 = d.ReadString();
                        if (__tmp2 is not null)
                            c.ArmorInstanceId = __tmp2;
                        continue;
                    }

                case 2:
                    {
                        if (c == null) {
                            var __typed = new Apocalypse.Services.Network.GameEntityData();
                            ProtoBuf.ProtoReader.NoteObject(__typed, d);
                            c = __typed;
                        }
                        // The current Hitpoints value is passed to ReadFixed4X4 so the nested
                        // message is read against it, and the result is stored back with no null
                        // check.
                        var __typedValue = c.Hitpoints;
                        // StartSubItem and EndSubItem bracket the length-prefixed nested message,
                        // so ReadFixed4X4 sees only its bytes and the outer loop resumes right
                        // after them.
                        var _tok = ProtoBuf.ProtoReader.StartSubItem(d);
                        var __newValue = ReadFixed4X4(__typedValue, d);
                        ProtoBuf.ProtoReader.EndSubItem(_tok, d);
                        var __tmp2 = __newValue;
                        c.Hitpoints = __tmp2;
                        continue;
                    }

                case 3:
                    {
                        if (c == null) {
                            var __typed = new Apocalypse.Services.Network.GameEntityData();
                            ProtoBuf.ProtoReader.NoteObject(__typed, d);
                            c = __typed;
                        }
                        var __typedValue = c.Position;
                        var _tok = ProtoBuf.ProtoReader.StartSubItem(d);
                        // The reader's result is cast through object to Float3, and a null result
                        // keeps the existing Position.
                        var __newValue = (Apocalypse.NetClient.Models.Data.Float3)(object)ReadATransportObject(__typedValue, d);
                        ProtoBuf.ProtoReader.EndSubItem(_tok, d);
                        var __tmp2 = __newValue;
                        if (__tmp2 is not null)
                            c.Position = __tmp2;
                        continue;
                    }

                case 4:
                    {
                        if (c == null) {
                            var __typed = new Apocalypse.Services.Network.GameEntityData();
                            ProtoBuf.ProtoReader.NoteObject(__typed, d);
                            c = __typed;
                        }
                        // Booleans, and the floats in cases 7 and 9, are read straight from the
                        // field with no sub-item around them.
                        var __tmp2 = d.ReadBoolean();
                        c.IsAlive = __tmp2;
                        continue;
                    }

                case 5:
                    {
                        if (c == null) {
                            var __typed = new Apocalypse.Services.Network.GameEntityData();
                            ProtoBuf.ProtoReader.NoteObject(__typed, d);
                            c = __typed;
                        }
                        var __tmp2 = d.ReadBoolean();
                        c.IsVisibleInAttackCommands = __tmp2;
                        continue;
                    }

                case 6:
                    {
                        if (c == null) {
                            var __typed = new Apocalypse.Services.Network.GameEntityData();
                            ProtoBuf.ProtoReader.NoteObject(__typed, d);
                            c = __typed;
                        }
                        // Read the same way as Hitpoints in case 2, passing in the current
                        // MaxHitpoints.
                        var __typedValue = c.MaxHitpoints;
                        var _tok = ProtoBuf.ProtoReader.StartSubItem(d);
                        var __newValue = ReadFixed4X4(__typedValue, d);
                        ProtoBuf.ProtoReader.EndSubItem(_tok, d);
                        var __tmp2 = __newValue;
                        c.MaxHitpoints = __tmp2;
                        continue;
                    }

                case 7:
                    {
                        if (c == null) {
                            var __typed = new Apocalypse.Services.Network.GameEntityData();
                            ProtoBuf.ProtoReader.NoteObject(__typed, d);
                            c = __typed;
                        }
                        // ReadSingle reads the float according to the wire type given in the field
                        // header.
                        var __tmp2 = d.ReadSingle();
                        c.Weight = __tmp2;
                        continue;
                    }

                case 8:
                    {
                        if (c == null) {
                            var __typed = new Apocalypse.Services.Network.GameEntityData();
                            ProtoBuf.ProtoReader.NoteObject(__typed, d);
                            c = __typed;
                        }
                        var __tmp2 = d.ReadBoolean();
                        c.HasManualVisibility = __tmp2;
                        continue;
                    }

                case 9:
                    {
                        if (c == null) {
                            var __typed = new Apocalypse.Services.Network.GameEntityData();
                            ProtoBuf.ProtoReader.NoteObject(__typed, d);
                            c = __typed;
                        }
                        var __tmp2 = d.ReadSingle();
                        c.Radius = __tmp2;
                        continue;
                    }

                // Field numbers 100 to 105 each carry one subtype's own fields as a nested
                // message. For example, with field 1 and then field 100 in the stream, field 1
                // creates a plain GameEntityData and sets ArmorInstanceId. Field 100 then finds c
                // is not an ActivatableMechanismData, builds one, passes both to Merge, reads the
                // nested fields into the result, and from then on c is the subtype.
                case 100:
                    {
                        // If c already has this type, for instance from an earlier field 100 or a
                        // caller-supplied subtype, no object is created and the nested fields are
                        // read into the existing one.
                        if (c != null && !(c is Apocalypse.Services.Network.ActivatableMechanismData)) {
                            var __created = new Apocalypse.Services.Network.ActivatableMechanismData();
                            ProtoBuf.ProtoReader.NoteObject(__created, d);
                            // Merge receives the reader, the current c and the new subtype
                            // instance, and whatever it returns becomes c.
                            c = (Apocalypse.Services.Network.GameEntityData)ProtoBuf.ProtoReader.Merge(d, c, __created);
                        }
                        // When c was still null, this cast yields null and
                        // ReadActivatableMechanismData creates the instance itself.
                        var __typedValue = (Apocalypse.Services.Network.ActivatableMechanismData)c;
                        var _tok = ProtoBuf.ProtoReader.StartSubItem(d);
                        var __newValue = ReadActivatableMechanismData(__typedValue, d);
                        ProtoBuf.ProtoReader.EndSubItem(_tok, d);
                        var __tmp2 = __newValue;
                        // c is replaced by the subtype instance, so any later base field in this
                        // loop is set on it and the method returns the subtype.
                        c = __tmp2;
                        continue;
                    }

                // Same subtype switch as field 100, for ActivatorContainerData.
                case 101:
                    {
                        if (c != null && !(c is Apocalypse.Services.Network.ActivatorContainerData)) {
                            var __created = new Apocalypse.Services.Network.ActivatorContainerData();
                            ProtoBuf.ProtoReader.NoteObject(__created, d);
                            c = (Apocalypse.Services.Network.GameEntityData)ProtoBuf.ProtoReader.Merge(d, c, __created);
                        }
                        var __typedValue = (Apocalypse.Services.Network.ActivatorContainerData)c;
                        var _tok = ProtoBuf.ProtoReader.StartSubItem(d);
                        var __newValue = ReadActivatorContainerData(__typedValue, d);
                        ProtoBuf.ProtoReader.EndSubItem(_tok, d);
                        var __tmp2 = __newValue;
                        c = __tmp2;
                        continue;
                    }

                // Same subtype switch as field 100, for CropContainerData.
                case 102:
                    {
                        if (c != null && !(c is Apocalypse.Services.Network.CropContainerData)) {
                            var __created = new Apocalypse.Services.Network.CropContainerData();
                            ProtoBuf.ProtoReader.NoteObject(__created, d);
                            c = (Apocalypse.Services.Network.GameEntityData)ProtoBuf.ProtoReader.Merge(d, c, __created);
                        }
                        var __typedValue = (Apocalypse.Services.Network.CropContainerData)c;
                        var _tok = ProtoBuf.ProtoReader.StartSubItem(d);
                        var __newValue = ReadCropContainerData(__typedValue, d);
                        ProtoBuf.ProtoReader.EndSubItem(_tok, d);
                        var __tmp2 = __newValue;
                        c = __tmp2;
                        continue;
                    }

                // Same subtype switch as field 100, for PowerupPlaceData, whose reader has no
                // fields of its own and mainly supplies the instance.
                case 103:
                    {
                        if (c != null && !(c is Apocalypse.Services.Network.PowerupPlaceData)) {
                            var __created = new Apocalypse.Services.Network.PowerupPlaceData();
                            ProtoBuf.ProtoReader.NoteObject(__created, d);
                            c = (Apocalypse.Services.Network.GameEntityData)ProtoBuf.ProtoReader.Merge(d, c, __created);
                        }
                        var __typedValue = (Apocalypse.Services.Network.PowerupPlaceData)c;
                        var _tok = ProtoBuf.ProtoReader.StartSubItem(d);
                        var __newValue = ReadPowerupPlaceData(__typedValue, d);
                        ProtoBuf.ProtoReader.EndSubItem(_tok, d);
                        var __tmp2 = __newValue;
                        c = __tmp2;
                        continue;
                    }

                // Same subtype switch as field 100, for PowerupSpawnData.
                case 104:
                    {
                        if (c != null && !(c is Apocalypse.Services.Network.PowerupSpawnData)) {
                            var __created = new Apocalypse.Services.Network.PowerupSpawnData();
                            ProtoBuf.ProtoReader.NoteObject(__created, d);
                            c = (Apocalypse.Services.Network.GameEntityData)ProtoBuf.ProtoReader.Merge(d, c, __created);
                        }
                        var __typedValue = (Apocalypse.Services.Network.PowerupSpawnData)c;
                        var _tok = ProtoBuf.ProtoReader.StartSubItem(d);
                        var __newValue = ReadPowerupSpawnData(__typedValue, d);
                        ProtoBuf.ProtoReader.EndSubItem(_tok, d);
                        var __tmp2 = __newValue;
                        c = __tmp2;
                        continue;
                    }

                // Same subtype switch as field 100, for UnitEntityData; ReadUnitEntityData
                // receives null here when no earlier field created c.
                case 105:
                    {
                        if (c != null && !(c is Apocalypse.Services.Network.UnitEntityData)) {
                            var __created = new Apocalypse.Services.Network.UnitEntityData();
                            ProtoBuf.ProtoReader.NoteObject(__created, d);
                            c = (Apocalypse.Services.Network.GameEntityData)ProtoBuf.ProtoReader.Merge(d, c, __created);
                        }
                        var __typedValue = (Apocalypse.Services.Network.UnitEntityData)c;
                        var _tok = ProtoBuf.ProtoReader.StartSubItem(d);
                        var __newValue = ReadUnitEntityData(__typedValue, d);
                        ProtoBuf.ProtoReader.EndSubItem(_tok, d);
                        var __tmp2 = __newValue;
                        c = __tmp2;
                        continue;
                    }

                // Unknown field numbers are skipped, but an instance is still created, so the
                // result is not null even when every field is unknown.
                default:
                    if (c == null) {
                        var __typed = new Apocalypse.Services.Network.GameEntityData();
                        ProtoBuf.ProtoReader.NoteObject(__typed, d);
                        c = __typed;
                    }
                    // SkipField uses the wire type from the header to consume exactly that field's
                    // bytes, keeping the reader aligned for the next header.
                    d.SkipField();
                    continue;
            }
        }
        // An empty message never enters the loop, and this still returns a fresh, registered
        // GameEntityData, so the method never returns null.
        if (c == null) {
            var __typed = new Apocalypse.Services.Network.GameEntityData();
            ProtoBuf.ProtoReader.NoteObject(__typed, d);
            c = __typed;
        }
        return c;
    }

    /// <summary>
    /// Writes the ActivatableMechanismData's own fields, numbered 1 to 6, into the sub-item that
    /// the caller has opened.
    /// </summary>
    private static void WriteActivatableMechanismData(Apocalypse.Services.Network.ActivatableMechanismData c, ProtoBuf.ProtoWriter d) {
        // The exact-type check throws for any derived type, because this writer knows only the
        // fields of this one type.
        if (c.GetType() != typeof(Apocalypse.Services.Network.ActivatableMechanismData)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.ActivatableMechanismData), c.GetType());
        var __state = c.ActivatedState;
        // The enum is skipped when it equals its default value, the same rule every member below
        // follows, and on read the member is then left untouched.
        if (__state != default)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, d);
            // The wire number comes from this switch, not from the enum's underlying value, and
            // must stay in step with the switch in ReadActivatableMechanismData: NonActivated 0,
            // IsBeingActivated 1, IsActivated 2. Any other value, such as an integer cast to the
            // enum, throws.
            switch (__state)
            {
                case Apocalypse.Services.Network.ActivatableMechanismState.NonActivated:
                    ProtoBuf.ProtoWriter.WriteInt32(0, d);
                    break;
                case Apocalypse.Services.Network.ActivatableMechanismState.IsBeingActivated:
                    ProtoBuf.ProtoWriter.WriteInt32(1, d);
                    break;
                case Apocalypse.Services.Network.ActivatableMechanismState.IsActivated:
                    ProtoBuf.ProtoWriter.WriteInt32(2, d);
                    break;
                default:
                    ProtoBuf.ProtoWriter.ThrowEnumException(d, __state);
                    break;
            }
        }
        var __ticksToActivate = c.TicksToActivate;
        // Tick counts are 64-bit and written as varints, so small non-negative values take few
        // bytes.
        if (__ticksToActivate != default)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, d);
            ProtoBuf.ProtoWriter.WriteInt64(__ticksToActivate, d);
        }
        var __ticksToAppear = c.TicksToAppear;
        if (__ticksToAppear != default)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, d);
            ProtoBuf.ProtoWriter.WriteInt64(__ticksToAppear, d);
        }
        var __activateTriggers = c.ActivateTriggers;
        // A null ActivateTriggers equals default and is left out; otherwise it goes out as a
        // nested message.
        if (__activateTriggers != default)
        {
            // The String wire type marks the field as length-delimited, and StartSubItem and
            // EndSubItem frame WriteActivateTriggers' output with its length.
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, d);
            var _tok = ProtoBuf.ProtoWriter.StartSubItem(__activateTriggers, d);
            WriteActivateTriggers(__activateTriggers, d);
            ProtoBuf.ProtoWriter.EndSubItem(_tok, d);
        }
        var __appearTick = c.AppearTick;
        if (__appearTick != default)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, d);
            ProtoBuf.ProtoWriter.WriteInt64(__appearTick, d);
        }
        var __startActivatingTick = c.StartActivatingTick;
        if (__startActivatingTick != default)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, d);
            ProtoBuf.ProtoWriter.WriteInt64(__startActivatingTick, d);
        }
    }

    /// <summary>
    /// Reads the fields that WriteActivatableMechanismData writes, into the instance chosen by
    /// ReadGameEntityData's field 100, or into a new one when c is null.
    /// </summary>
    private static Apocalypse.Services.Network.ActivatableMechanismData ReadActivatableMechanismData(Apocalypse.Services.Network.ActivatableMechanismData c, ProtoBuf.ProtoReader d) {
        int num;
        while ((num = d.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    {
                        // Each case creates the instance only if the caller passed null and no
                        // earlier field created it, and later fields reuse that same object.
                        if (c == null) {
                            var __typed = new Apocalypse.Services.Network.ActivatableMechanismData();
                            ProtoBuf.ProtoReader.NoteObject(__typed, d);
                            c = __typed;
                        }
                        Apocalypse.Services.Network.ActivatableMechanismState __tmp2;
                        var __raw = d.ReadInt32();
                        // Maps wire numbers back to members, mirroring the writer's switch; an
                        // unknown number throws through ThrowEnumException.
                        switch (__raw)
                        {
                            case 0:
                                __tmp2 = Apocalypse.Services.Network.ActivatableMechanismState.NonActivated;
                                break;
                            case 1:
                                __tmp2 = Apocalypse.Services.Network.ActivatableMechanismState.IsBeingActivated;
                                break;
                            case 2:
                                __tmp2 = Apocalypse.Services.Network.ActivatableMechanismState.IsActivated;
                                break;
                            default:
                                d.ThrowEnumException(typeof(Apocalypse.Services.Network.ActivatableMechanismState), __raw);
                                // Assigning default only satisfies definite assignment, and this
                                // line runs only if ThrowEnumException returns.
                                __tmp2 = default;
                                break;
                        }
                        c.ActivatedState = __tmp2;
                        continue;
                    }

                case 2:
                    {
                        if (c == null) {
                            var __typed = new Apocalypse.Services.Network.ActivatableMechanismData();
                            ProtoBuf.ProtoReader.NoteObject(__typed, d);
                            c = __typed;
                        }
                        var __tmp2 = d.ReadInt64();
                        c.TicksToActivate = __tmp2;
                        continue;
                    }

                case 3:
                    {
                        if (c == null) {
                            var __typed = new Apocalypse.Services.Network.ActivatableMechanismData();
                            ProtoBuf.ProtoReader.NoteObject(__typed, d);
                            c = __typed;
                        }
                        var __tmp2 = d.ReadInt64();
                        c.TicksToAppear = __tmp2;
                        continue;
                    }

                case 4:
                    {
                        if (c == null) {
                            var __typed = new Apocalypse.Services.Network.ActivatableMechanismData();
                            ProtoBuf.ProtoReader.NoteObject(__typed, d);
                            c = __typed;
                        }
                        // The current triggers object is passed in so the nested fields are read
                        // against it, and a null result keeps the existing value.
                        var __typedValue = c.ActivateTriggers;
                        var _tok = ProtoBuf.ProtoReader.StartSubItem(d);
                        var __newValue = ReadActivateTriggers(__typedValue, d);
                        ProtoBuf.ProtoReader.EndSubItem(_tok, d);
                        var __tmp2 = __newValue;
                        if (__tmp2 is not null)
                            c.ActivateTriggers = __tmp2;
                        continue;
                    }

                case 5:
                    {
                        if (c == null) {
                            var __typed = new Apocalypse.Services.Network.ActivatableMechanismData();
                            ProtoBuf.ProtoReader.NoteObject(__typed, d);
                            c = __typed;
                        }
                        var __tmp2 = d.ReadInt64();
                        c.AppearTick = __tmp2;
                        continue;
                    }

                case 6:
                    {
                        if (c == null) {
                            var __typed = new Apocalypse.Services.Network.ActivatableMechanismData();
                            ProtoBuf.ProtoReader.NoteObject(__typed, d);
                            c = __typed;
                        }
                        var __tmp2 = d.ReadInt64();
                        c.StartActivatingTick = __tmp2;
                        continue;
                    }

                // Unknown field numbers are skipped after making sure an instance exists.
                default:
                    if (c == null) {
                        var __typed = new Apocalypse.Services.Network.ActivatableMechanismData();
                        ProtoBuf.ProtoReader.NoteObject(__typed, d);
                        c = __typed;
                    }
                    d.SkipField();
                    continue;
            }
        }
        // An empty sub-item still yields a new instance, so a field 100 with no content produces
        // an ActivatableMechanismData with all members at their defaults.
        if (c == null) {
            var __typed = new Apocalypse.Services.Network.ActivatableMechanismData();
            ProtoBuf.ProtoReader.NoteObject(__typed, d);
            c = __typed;
        }
        return c;
    }

    /// <summary>
    /// Writes the three ActivatorContainerData fields after the same exact-type check, leaving out
    /// members equal to their defaults.
    /// </summary>
    private static void WriteActivatorContainerData(Apocalypse.Services.Network.ActivatorContainerData c, ProtoBuf.ProtoWriter d) {
        if (c.GetType() != typeof(Apocalypse.Services.Network.ActivatorContainerData)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.ActivatorContainerData), c.GetType());
        var __appearDelay = c.AppearDelay;
        if (__appearDelay != default)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, d);
            // AppearDelay goes out as an int32 varint, while TicksToAppear in field 2 uses int64.
            ProtoBuf.ProtoWriter.WriteInt32(__appearDelay, d);
        }
        var __ticksToAppear = c.TicksToAppear;
        if (__ticksToAppear != default)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, d);
            ProtoBuf.ProtoWriter.WriteInt64(__ticksToAppear, d);
        }
        var __visibleRange = c.VisibleRange;
        // A zero VisibleRange is left out, and so is -0.0f, because it compares equal to 0.
        if (__visibleRange != default)
        {
            // The float is written with the Fixed32 wire type as four bytes, and
            // ReadActivatorContainerData reads it back with ReadSingle.
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Fixed32, d);
            ProtoBuf.ProtoWriter.WriteSingle(__visibleRange, d);
        }
    }

    /// <summary>
    /// Reads the fields that WriteActivatorContainerData writes, by number: 1 AppearDelay, 2
    /// TicksToAppear, 3 VisibleRange.
    /// </summary>
    private static Apocalypse.Services.Network.ActivatorContainerData ReadActivatorContainerData(Apocalypse.Services.Network.ActivatorContainerData c, ProtoBuf.ProtoReader d) {
        int num;
        while ((num = d.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    {
                        if (c == null) {
                            var __typed = new Apocalypse.Services.Network.ActivatorContainerData();
                            ProtoBuf.ProtoReader.NoteObject(__typed, d);
                            c = __typed;
                        }
                        var __tmp2 = d.ReadInt32();
                        c.AppearDelay = __tmp2;
                        continue;
                    }

                case 2:
                    {
                        if (c == null) {
                            var __typed = new Apocalypse.Services.Network.ActivatorContainerData();
                            ProtoBuf.ProtoReader.NoteObject(__typed, d);
                            c = __typed;
                        }
                        var __tmp2 = d.ReadInt64();
                        c.TicksToAppear = __tmp2;
                        continue;
                    }

                case 3:
                    {
                        if (c == null) {
                            var __typed = new Apocalypse.Services.Network.ActivatorContainerData();
                            ProtoBuf.ProtoReader.NoteObject(__typed, d);
                            c = __typed;
                        }
                        var __tmp2 = d.ReadSingle();
                        c.VisibleRange = __tmp2;
                        continue;
                    }

                default:
                    if (c == null) {
                        var __typed = new Apocalypse.Services.Network.ActivatorContainerData();
                        ProtoBuf.ProtoReader.NoteObject(__typed, d);
                        c = __typed;
                    }
                    d.SkipField();
                    continue;
            }
        }
        if (c == null) {
            var __typed = new Apocalypse.Services.Network.ActivatorContainerData();
            ProtoBuf.ProtoReader.NoteObject(__typed, d);
            c = __typed;
        }
        return c;
    }

    /// <summary>
    /// Writes the three string members as length-delimited fields after the exact-type check.
    /// </summary>
    private static void WriteCropContainerData(Apocalypse.Services.Network.CropContainerData c, ProtoBuf.ProtoWriter d) {
        if (c.GetType() != typeof(Apocalypse.Services.Network.CropContainerData)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.CropContainerData), c.GetType());
        var __contentId = c.ContentId;
        // A null string equals default and is left out, while an empty string differs from null
        // and is written as a field of length zero.
        if (__contentId != default)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, d);
            ProtoBuf.ProtoWriter.WriteString(__contentId, d);
        }
        var __wasContentId = c.WasContentId;
        if (__wasContentId != default)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, d);
            ProtoBuf.ProtoWriter.WriteString(__wasContentId, d);
        }
        var __label = c.Label;
        if (__label != default)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, d);
            ProtoBuf.ProtoWriter.WriteString(__label, d);
        }
    }

    /// <summary>
    /// Reads back the three strings by number: 1 ContentId, 2 WasContentId, 3 Label.
    /// </summary>
    private static Apocalypse.Services.Network.CropContainerData ReadCropContainerData(Apocalypse.Services.Network.CropContainerData c, ProtoBuf.ProtoReader d) {
        int num;
        while ((num = d.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    {
                        if (c == null) {
                            var __typed = new Apocalypse.Services.Network.CropContainerData();
                            ProtoBuf.ProtoReader.NoteObject(__typed, d);
                            c = __typed;
                        }
                        var __tmp2 = d.ReadString();
                        // A null from ReadString keeps the member's previous value.
                        if (__tmp2 is not null)
                            c.ContentId = __tmp2;
                        continue;
                    }

                case 2:
                    {
                        if (c == null) {
                            var __typed = new Apocalypse.Services.Network.CropContainerData();
                            ProtoBuf.ProtoReader.NoteObject(__typed, d);
                            c = __typed;
                        }
                        var __tmp2 = d.ReadString();
                        if (__tmp2 is not null)
                            c.WasContentId = __tmp2;
                        continue;
                    }

                case 3:
                    {
                        if (c == null) {
                            var __typed = new Apocalypse.Services.Network.CropContainerData();
                            ProtoBuf.ProtoReader.NoteObject(__typed, d);
                            c = __typed;
                        }
                        var __tmp2 = d.ReadString();
                        if (__tmp2 is not null)
                            c.Label = __tmp2;
                        continue;
                    }

                default:
                    if (c == null) {
                        var __typed = new Apocalypse.Services.Network.CropContainerData();
                        ProtoBuf.ProtoReader.NoteObject(__typed, d);
                        c = __typed;
                    }
                    d.SkipField();
                    continue;
            }
        }
        if (c == null) {
            var __typed = new Apocalypse.Services.Network.CropContainerData();
            ProtoBuf.ProtoReader.NoteObject(__typed, d);
            c = __typed;
        }
        return c;
    }

    /// <summary>
    /// Writes no fields of its own, so after the exact-type check the sub-item stays empty; field
    /// 103 in ReadGameEntityData is what marks the object as this type.
    /// </summary>
    private static void WritePowerupPlaceData(Apocalypse.Services.Network.PowerupPlaceData c, ProtoBuf.ProtoWriter d) {
        if (c.GetType() != typeof(Apocalypse.Services.Network.PowerupPlaceData)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.PowerupPlaceData), c.GetType());
    }

    /// <summary>
    /// With no known fields, every field number goes to the default branch and is skipped, and the
    /// method returns c or a new PowerupPlaceData when c is null.
    /// </summary>
    private static Apocalypse.Services.Network.PowerupPlaceData ReadPowerupPlaceData(Apocalypse.Services.Network.PowerupPlaceData c, ProtoBuf.ProtoReader d) {
        int num;
        while ((num = d.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                default:
                    if (c == null) {
                        var __typed = new Apocalypse.Services.Network.PowerupPlaceData();
                        ProtoBuf.ProtoReader.NoteObject(__typed, d);
                        c = __typed;
                    }
                    d.SkipField();
                    continue;
            }
        }
        if (c == null) {
            var __typed = new Apocalypse.Services.Network.PowerupPlaceData();
            ProtoBuf.ProtoReader.NoteObject(__typed, d);
            c = __typed;
        }
        return c;
    }

    /// <summary>
    /// Same as WritePowerupPlaceData: only the exact-type check, with no fields written.
    /// </summary>
    private static void WritePowerupSpawnData(Apocalypse.Services.Network.PowerupSpawnData c, ProtoBuf.ProtoWriter d) {
        if (c.GetType() != typeof(Apocalypse.Services.Network.PowerupSpawnData)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.PowerupSpawnData), c.GetType());
    }

    /// <summary>
    /// Like ReadPowerupPlaceData, skips every field and returns c or a new, registered
    /// PowerupSpawnData.
    /// </summary>
    private static Apocalypse.Services.Network.PowerupSpawnData ReadPowerupSpawnData(Apocalypse.Services.Network.PowerupSpawnData c, ProtoBuf.ProtoReader d) {
        int num;
        while ((num = d.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                default:
                    if (c == null) {
                        var __typed = new Apocalypse.Services.Network.PowerupSpawnData();
                        ProtoBuf.ProtoReader.NoteObject(__typed, d);
                        c = __typed;
                    }
                    d.SkipField();
                    continue;
            }
        }
        if (c == null) {
            var __typed = new Apocalypse.Services.Network.PowerupSpawnData();
            ProtoBuf.ProtoReader.NoteObject(__typed, d);
            c = __typed;
        }
        return c;
    }

}
