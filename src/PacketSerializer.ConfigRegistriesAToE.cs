/*
 * Reads and writes config registry messages with protobuf-net as part of the PacketSerializer type
 * model. ReadAConfigRegistry is the entry point for the base registry. It maps field numbers 100
 * to 113 to concrete registry types and passes the nested bytes to that type's reader. Each
 * concrete Write method emits every entry of the registry's Data list as a repeated
 * length-delimited field 1. The matching Read method rebuilds that list and appends to any list
 * already present. Entries themselves go through WriteATransportObject and ReadATransportObject,
 * so both sides must agree on field 1 for entries.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
    public sealed partial class PacketSerializer : global::ProtoBuf.Meta.TypeModel
    {
        /// <summary>
        /// Builds a config registry whose concrete type is chosen by which field number from 100 to
        /// 113 appears in the stream. The incoming value may be null or an instance from earlier
        /// reads, and the method returns the possibly replaced instance.
        /// </summary>
        private static global::Apocalypse.NetClient.Models.Registry.AConfigRegistry ReadAConfigRegistry(global::Apocalypse.NetClient.Models.Registry.AConfigRegistry? value, global::ProtoBuf.ProtoReader reader)
        {
            int field;
            // ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends
            // the loop; each pass handles exactly one field.
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    // Field 100 carries an armor registry as a nested message. When value is null
                    // nothing is created here: the null passes through the cast below, and
                    // ReadArmorConfigRegistry creates the instance.
                    case 100:
                    {
                        // A non-null value of another type, either the base or a different
                        // subtype, cannot be cast to ArmorConfigRegistry, so a fresh instance
                        // takes its place. A value already of this type is reused, so repeated
                        // field-100 entries merge into one object.
                        if (value != null && !(value is global::Apocalypse.NetClient.Models.Registry.ArmorConfigRegistry))
                        {
                            var created = new global::Apocalypse.NetClient.Models.Registry.ArmorConfigRegistry();
                            // The replacement is registered with the reader as soon as it exists,
                            // like every other instance this file creates during a read.
                            global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                            // Merge carries the state already read into the old value over to the
                            // new subtype instance, and its result becomes the working value.
                            value = (global::Apocalypse.NetClient.Models.Registry.AConfigRegistry)global::ProtoBuf.ProtoReader.Merge(reader, value, created);
                        }
                        // Here value is either null or an ArmorConfigRegistry, so this cast cannot
                        // throw.
                        var typed = (global::Apocalypse.NetClient.Models.Registry.ArmorConfigRegistry)value;
                        // StartSubItem limits the reader to the length-prefixed nested message, so
                        // the concrete reader's loop stops at the nested message's end instead of
                        // consuming the outer fields.
                        var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        var result = ReadArmorConfigRegistry(typed, reader);
                        // EndSubItem takes the token from StartSubItem and returns the reader to
                        // the outer message; the two calls must stay paired.
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        // The concrete reader may have created the instance itself, so value is
                        // replaced with what it returned rather than kept.
                        value = result;
                        break;
                    }
                    // Field 101 follows the same convert, read and replace pattern as field 100,
                    // for the enemy wave registry.
                    case 101:
                    {
                        if (value != null && !(value is global::Apocalypse.NetClient.Models.Registry.EnemyWaveConfigRegistry))
                        {
                            var created = new global::Apocalypse.NetClient.Models.Registry.EnemyWaveConfigRegistry();
                            global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = (global::Apocalypse.NetClient.Models.Registry.AConfigRegistry)global::ProtoBuf.ProtoReader.Merge(reader, value, created);
                        }
                        var typed = (global::Apocalypse.NetClient.Models.Registry.EnemyWaveConfigRegistry)value;
                        var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        var result = ReadEnemyWaveConfigRegistry(typed, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        value = result;
                        break;
                    }
                    // Field 102 selects the entity upgrade registry, handled the same way as field
                    // 100.
                    case 102:
                    {
                        if (value != null && !(value is global::Apocalypse.NetClient.Models.Registry.EntityUpgradeConfigRegistry))
                        {
                            var created = new global::Apocalypse.NetClient.Models.Registry.EntityUpgradeConfigRegistry();
                            global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = (global::Apocalypse.NetClient.Models.Registry.AConfigRegistry)global::ProtoBuf.ProtoReader.Merge(reader, value, created);
                        }
                        var typed = (global::Apocalypse.NetClient.Models.Registry.EntityUpgradeConfigRegistry)value;
                        var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        var result = ReadEntityUpgradeConfigRegistry(typed, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        value = result;
                        break;
                    }
                    // Field 103 selects the event registry, handled the same way as field 100.
                    case 103:
                    {
                        if (value != null && !(value is global::Apocalypse.NetClient.Models.Registry.EventConfigRegistry))
                        {
                            var created = new global::Apocalypse.NetClient.Models.Registry.EventConfigRegistry();
                            global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = (global::Apocalypse.NetClient.Models.Registry.AConfigRegistry)global::ProtoBuf.ProtoReader.Merge(reader, value, created);
                        }
                        var typed = (global::Apocalypse.NetClient.Models.Registry.EventConfigRegistry)value;
                        var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        var result = ReadEventConfigRegistry(typed, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        value = result;
                        break;
                    }
                    // Field 104 selects the focus point registry, handled the same way as field
                    // 100.
                    case 104:
                    {
                        if (value != null && !(value is global::Apocalypse.NetClient.Models.Registry.FocusPointConfigRegistry))
                        {
                            var created = new global::Apocalypse.NetClient.Models.Registry.FocusPointConfigRegistry();
                            global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = (global::Apocalypse.NetClient.Models.Registry.AConfigRegistry)global::ProtoBuf.ProtoReader.Merge(reader, value, created);
                        }
                        var typed = (global::Apocalypse.NetClient.Models.Registry.FocusPointConfigRegistry)value;
                        var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        var result = ReadFocusPointConfigRegistry(typed, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        value = result;
                        break;
                    }
                    // For example, a stream holding field 105 yields a HumanUnitConfigRegistry. If
                    // field 113 followed it, that instance would be merged into a new
                    // WeaponConfigRegistry, and the weapon registry would be returned.
                    case 105:
                    {
                        if (value != null && !(value is global::Apocalypse.NetClient.Models.Registry.HumanUnitConfigRegistry))
                        {
                            var created = new global::Apocalypse.NetClient.Models.Registry.HumanUnitConfigRegistry();
                            global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = (global::Apocalypse.NetClient.Models.Registry.AConfigRegistry)global::ProtoBuf.ProtoReader.Merge(reader, value, created);
                        }
                        var typed = (global::Apocalypse.NetClient.Models.Registry.HumanUnitConfigRegistry)value;
                        var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        var result = ReadHumanUnitConfigRegistry(typed, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        value = result;
                        break;
                    }
                    // Field 106 selects the inventory registry, handled the same way as field 100.
                    case 106:
                    {
                        if (value != null && !(value is global::Apocalypse.NetClient.Models.Registry.InventoryConfigRegistry))
                        {
                            var created = new global::Apocalypse.NetClient.Models.Registry.InventoryConfigRegistry();
                            global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = (global::Apocalypse.NetClient.Models.Registry.AConfigRegistry)global::ProtoBuf.ProtoReader.Merge(reader, value, created);
                        }
                        var typed = (global::Apocalypse.NetClient.Models.Registry.InventoryConfigRegistry)value;
                        var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        var result = ReadInventoryConfigRegistry(typed, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        value = result;
                        break;
                    }
                    // Field 107 selects the modification registry, handled the same way as field
                    // 100.
                    case 107:
                    {
                        if (value != null && !(value is global::Apocalypse.NetClient.Models.Registry.ModificationConfigRegistry))
                        {
                            var created = new global::Apocalypse.NetClient.Models.Registry.ModificationConfigRegistry();
                            global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = (global::Apocalypse.NetClient.Models.Registry.AConfigRegistry)global::ProtoBuf.ProtoReader.Merge(reader, value, created);
                        }
                        var typed = (global::Apocalypse.NetClient.Models.Registry.ModificationConfigRegistry)value;
                        var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        var result = ReadModificationConfigRegistry(typed, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        value = result;
                        break;
                    }
                    // Field 108 selects the powerup registry, handled the same way as field 100.
                    case 108:
                    {
                        if (value != null && !(value is global::Apocalypse.NetClient.Models.Registry.PowerupConfigRegistry))
                        {
                            var created = new global::Apocalypse.NetClient.Models.Registry.PowerupConfigRegistry();
                            global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = (global::Apocalypse.NetClient.Models.Registry.AConfigRegistry)global::ProtoBuf.ProtoReader.Merge(reader, value, created);
                        }
                        var typed = (global::Apocalypse.NetClient.Models.Registry.PowerupConfigRegistry)value;
                        var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        var result = ReadPowerupConfigRegistry(typed, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        value = result;
                        break;
                    }
                    // Field 109 selects the robot unit registry, handled the same way as field
                    // 100.
                    case 109:
                    {
                        if (value != null && !(value is global::Apocalypse.NetClient.Models.Registry.RobotUnitConfigRegistry))
                        {
                            var created = new global::Apocalypse.NetClient.Models.Registry.RobotUnitConfigRegistry();
                            global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = (global::Apocalypse.NetClient.Models.Registry.AConfigRegistry)global::ProtoBuf.ProtoReader.Merge(reader, value, created);
                        }
                        var typed = (global::Apocalypse.NetClient.Models.Registry.RobotUnitConfigRegistry)value;
                        var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        var result = ReadRobotUnitConfigRegistry(typed, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        value = result;
                        break;
                    }
                    // Field 110 selects the skill registry. It is a separate case from field 111,
                    // so the two registries are distinct types on the wire.
                    case 110:
                    {
                        if (value != null && !(value is global::Apocalypse.NetClient.Models.Registry.SkillConfigRegistry))
                        {
                            var created = new global::Apocalypse.NetClient.Models.Registry.SkillConfigRegistry();
                            global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = (global::Apocalypse.NetClient.Models.Registry.AConfigRegistry)global::ProtoBuf.ProtoReader.Merge(reader, value, created);
                        }
                        var typed = (global::Apocalypse.NetClient.Models.Registry.SkillConfigRegistry)value;
                        var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        var result = ReadSkillConfigRegistry(typed, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        value = result;
                        break;
                    }
                    // Field 111 selects the skill effect registry, handled the same way as field
                    // 100.
                    case 111:
                    {
                        if (value != null && !(value is global::Apocalypse.NetClient.Models.Registry.SkillEffectConfigRegistry))
                        {
                            var created = new global::Apocalypse.NetClient.Models.Registry.SkillEffectConfigRegistry();
                            global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = (global::Apocalypse.NetClient.Models.Registry.AConfigRegistry)global::ProtoBuf.ProtoReader.Merge(reader, value, created);
                        }
                        var typed = (global::Apocalypse.NetClient.Models.Registry.SkillEffectConfigRegistry)value;
                        var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        var result = ReadSkillEffectConfigRegistry(typed, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        value = result;
                        break;
                    }
                    // Field 112 selects the structure registry, handled the same way as field 100.
                    case 112:
                    {
                        if (value != null && !(value is global::Apocalypse.NetClient.Models.Registry.StructureConfigRegistry))
                        {
                            var created = new global::Apocalypse.NetClient.Models.Registry.StructureConfigRegistry();
                            global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = (global::Apocalypse.NetClient.Models.Registry.AConfigRegistry)global::ProtoBuf.ProtoReader.Merge(reader, value, created);
                        }
                        var typed = (global::Apocalypse.NetClient.Models.Registry.StructureConfigRegistry)value;
                        var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        var result = ReadStructureConfigRegistry(typed, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        value = result;
                        break;
                    }
                    // Field 113 is the highest subtype number handled here; any larger or smaller
                    // number falls to the default branch.
                    case 113:
                    {
                        if (value != null && !(value is global::Apocalypse.NetClient.Models.Registry.WeaponConfigRegistry))
                        {
                            var created = new global::Apocalypse.NetClient.Models.Registry.WeaponConfigRegistry();
                            global::ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = (global::Apocalypse.NetClient.Models.Registry.AConfigRegistry)global::ProtoBuf.ProtoReader.Merge(reader, value, created);
                        }
                        var typed = (global::Apocalypse.NetClient.Models.Registry.WeaponConfigRegistry)value;
                        var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                        var result = ReadWeaponConfigRegistry(typed, reader);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        value = result;
                        break;
                    }
                    // Unknown field numbers are skipped only once an instance exists. While value
                    // is still null there is no concrete type to fill, so
                    // ThrowCannotCreateInstance is raised for the base type.
                    default:
                        if (value == null)
                            global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::Apocalypse.NetClient.Models.Registry.AConfigRegistry));

                        // SkipField consumes the whole unknown field, including any nested bytes,
                        // so the next ReadFieldHeader starts at a real header.
                        reader.SkipField();
                        break;
                }
            }
            // A message with no subtype field and no incoming instance leaves nothing to return,
            // so this throws rather than returning null. By contrast, an empty nested message
            // under field 100 returns an empty ArmorConfigRegistry.
            if (value == null)
                global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::Apocalypse.NetClient.Models.Registry.AConfigRegistry));

            // The returned object may differ from the one passed in whenever a subtype conversion
            // happened, so callers must use the result.
            return value;
        }

        /// <summary>
        /// Writes only the contents of an armor registry. The field-100 header that
        /// ReadAConfigRegistry expects is not written by this method.
        /// </summary>
        private static void WriteArmorConfigRegistry(global::Apocalypse.NetClient.Models.Registry.ArmorConfigRegistry value, global::ProtoBuf.ProtoWriter writer)
        {
            // The exact-type comparison rejects any class derived from ArmorConfigRegistry through
            // ThrowUnexpectedSubtype, so only exact instances are written here.
            if (value.GetType() != typeof(global::Apocalypse.NetClient.Models.Registry.ArmorConfigRegistry))
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Registry.ArmorConfigRegistry), value.GetType());

            global::System.Collections.Generic.List<global::Apocalypse.NetClient.Models.Config.ArmorConfig>? data = value.Data;
            // A null Data writes nothing, and so does an empty list. When such a message is read
            // back, field 1 never appears, so Data stays as the freshly created instance has it.
            if (data != null)
            {
                foreach (global::Apocalypse.NetClient.Models.Config.ArmorConfig item in data)
                {
                    // Each entry gets its own field-1 header with the length-delimited wire type,
                    // so Data is a repeated field: three entries produce three headers.
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                    // StartSubItem opens a length-prefixed nested message for the entry, and
                    // EndSubItem closes it, so the two must stay paired around the entry's write.
                    var token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                    // Entries are written through the shared transport-object writer rather than
                    // an armor-specific one, and ReadArmorConfigRegistry reads them back through
                    // the matching ReadATransportObject.
                    WriteATransportObject(item, writer);
                    global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                }
            }
        }

        /// <summary>
        /// Fills or creates an armor registry from the fields of one nested message.
        /// ReadAConfigRegistry calls it for field 100, passing either null or an existing instance.
        /// </summary>
        private static global::Apocalypse.NetClient.Models.Registry.ArmorConfigRegistry ReadArmorConfigRegistry(global::Apocalypse.NetClient.Models.Registry.ArmorConfigRegistry? value, global::ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                        // The instance is created lazily on the first field, so an incoming value
                        // is updated in place and only a null one is replaced.
                        if (value == null)
                        {
                            value = new global::Apocalypse.NetClient.Models.Registry.ArmorConfigRegistry();
                            global::ProtoBuf.ProtoReader.NoteObject(value, reader);
                        }

                        // An existing list is appended to, not cleared. If Data already holds 2
                        // entries and the stream carries 3 field-1 entries, Data ends with 5.
                        global::System.Collections.Generic.List<global::Apocalypse.NetClient.Models.Config.ArmorConfig>? original = value.Data;
                        // When Data starts null, a new list is built here and attached only after
                        // all consecutive entries are read.
                        global::System.Collections.Generic.List<global::Apocalypse.NetClient.Models.Config.ArmorConfig> collection = original ?? new global::System.Collections.Generic.List<global::Apocalypse.NetClient.Models.Config.ArmorConfig>();

                        // The current field number is kept so the loop below can read consecutive
                        // entries of the same field without returning to the outer switch.
                        int fieldNumber = reader.FieldNumber;
                        // The do-while first reads the entry whose header was just consumed.
                        // TryReadFieldHeader then takes the next header only if it is also field 1
                        // and otherwise leaves it for the outer loop. Entries separated by other
                        // fields enter this case again and still append to the same list.
                        do
                        {
                            var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                            // Each entry is read with no existing instance. The cast throws
                            // InvalidCastException if ReadATransportObject returns an object that
                            // is not an ArmorConfig, which aborts the whole read.
                            global::Apocalypse.NetClient.Models.Config.ArmorConfig item = (global::Apocalypse.NetClient.Models.Config.ArmorConfig)ReadATransportObject(null, reader);
                            global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                            collection.Add(item);
                        }
                        while (reader.TryReadFieldHeader(fieldNumber));
                        // The setter runs only when a new list was made, that is when Data started
                        // null; an existing list was already filled in place.
                        if (!ReferenceEquals(original, collection))
                            value.Data = collection;

                        break;
                    // Unknown fields are skipped, but the instance is still created first, so a
                    // message holding only unknown fields returns an object rather than null.
                    default:
                        if (value == null)
                        {
                            value = new global::Apocalypse.NetClient.Models.Registry.ArmorConfigRegistry();
                            global::ProtoBuf.ProtoReader.NoteObject(value, reader);
                        }

                        reader.SkipField();
                        break;
                }
            }
            // An empty nested message reaches here without reading any field. A new empty registry
            // is created, so this reader never returns null, unlike ReadAConfigRegistry.
            if (value == null)
            {
                value = new global::Apocalypse.NetClient.Models.Registry.ArmorConfigRegistry();
                global::ProtoBuf.ProtoReader.NoteObject(value, reader);
            }

            return value;
        }

        /// <summary>
        /// Writes the enemy wave registry in the armor writer's layout, one field-1 entry per Data
        /// item in list order. The reader appends in stream order, so the order of entries survives
        /// a round trip.
        /// </summary>
        private static void WriteEnemyWaveConfigRegistry(global::Apocalypse.NetClient.Models.Registry.EnemyWaveConfigRegistry value, global::ProtoBuf.ProtoWriter writer)
        {
            // Subclasses of EnemyWaveConfigRegistry are rejected here rather than written with a
            // partial layout.
            if (value.GetType() != typeof(global::Apocalypse.NetClient.Models.Registry.EnemyWaveConfigRegistry))
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Registry.EnemyWaveConfigRegistry), value.GetType());

            global::System.Collections.Generic.List<global::Apocalypse.NetClient.Models.Config.EnemyWaveConfig>? data = value.Data;
            if (data != null)
            {
                foreach (global::Apocalypse.NetClient.Models.Config.EnemyWaveConfig item in data)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                    var token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                    WriteATransportObject(item, writer);
                    global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                }
            }
        }

        /// <summary>
        /// Reads the enemy wave registry under the same lazy-create and append rules as the armor
        /// reader, with EnemyWaveConfig as the entry type.
        /// </summary>
        private static global::Apocalypse.NetClient.Models.Registry.EnemyWaveConfigRegistry ReadEnemyWaveConfigRegistry(global::Apocalypse.NetClient.Models.Registry.EnemyWaveConfigRegistry? value, global::ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                        if (value == null)
                        {
                            value = new global::Apocalypse.NetClient.Models.Registry.EnemyWaveConfigRegistry();
                            global::ProtoBuf.ProtoReader.NoteObject(value, reader);
                        }

                        global::System.Collections.Generic.List<global::Apocalypse.NetClient.Models.Config.EnemyWaveConfig>? original = value.Data;
                        global::System.Collections.Generic.List<global::Apocalypse.NetClient.Models.Config.EnemyWaveConfig> collection = original ?? new global::System.Collections.Generic.List<global::Apocalypse.NetClient.Models.Config.EnemyWaveConfig>();

                        // Recording the field number lets a run of consecutive enemy wave entries
                        // be read in one pass of the outer switch.
                        int fieldNumber = reader.FieldNumber;
                        do
                        {
                            var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                            // A decoded entry that is not an EnemyWaveConfig makes this cast
                            // throw.
                            global::Apocalypse.NetClient.Models.Config.EnemyWaveConfig item = (global::Apocalypse.NetClient.Models.Config.EnemyWaveConfig)ReadATransportObject(null, reader);
                            global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                            collection.Add(item);
                        }
                        while (reader.TryReadFieldHeader(fieldNumber));
                        // The list is assigned back only when it was newly created for a null
                        // Data.
                        if (!ReferenceEquals(original, collection))
                            value.Data = collection;

                        break;
                    default:
                        if (value == null)
                        {
                            value = new global::Apocalypse.NetClient.Models.Registry.EnemyWaveConfigRegistry();
                            global::ProtoBuf.ProtoReader.NoteObject(value, reader);
                        }

                        reader.SkipField();
                        break;
                }
            }
            // Even a registry with no entries on the wire comes back as a non-null instance.
            if (value == null)
            {
                value = new global::Apocalypse.NetClient.Models.Registry.EnemyWaveConfigRegistry();
                global::ProtoBuf.ProtoReader.NoteObject(value, reader);
            }

            return value;
        }

        /// <summary>
        /// Writes the entity upgrade registry with one length-delimited field 1 per Data entry. A
        /// null or empty list produces an empty nested message.
        /// </summary>
        private static void WriteEntityUpgradeConfigRegistry(global::Apocalypse.NetClient.Models.Registry.EntityUpgradeConfigRegistry value, global::ProtoBuf.ProtoWriter writer)
        {
            if (value.GetType() != typeof(global::Apocalypse.NetClient.Models.Registry.EntityUpgradeConfigRegistry))
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Registry.EntityUpgradeConfigRegistry), value.GetType());

            global::System.Collections.Generic.List<global::Apocalypse.NetClient.Models.Config.EntityUpgradeConfig>? data = value.Data;
            if (data != null)
            {
                foreach (global::Apocalypse.NetClient.Models.Config.EntityUpgradeConfig item in data)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                    var token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                    WriteATransportObject(item, writer);
                    global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                }
            }
        }

        /// <summary>
        /// Reads the entity upgrade registry, appending decoded EntityUpgradeConfig entries to any
        /// list the incoming instance already has.
        /// </summary>
        private static global::Apocalypse.NetClient.Models.Registry.EntityUpgradeConfigRegistry ReadEntityUpgradeConfigRegistry(global::Apocalypse.NetClient.Models.Registry.EntityUpgradeConfigRegistry? value, global::ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                        if (value == null)
                        {
                            value = new global::Apocalypse.NetClient.Models.Registry.EntityUpgradeConfigRegistry();
                            global::ProtoBuf.ProtoReader.NoteObject(value, reader);
                        }

                        global::System.Collections.Generic.List<global::Apocalypse.NetClient.Models.Config.EntityUpgradeConfig>? original = value.Data;
                        // A new list is created only when the instance has none, so prior entries
                        // from an earlier merge are kept.
                        global::System.Collections.Generic.List<global::Apocalypse.NetClient.Models.Config.EntityUpgradeConfig> collection = original ?? new global::System.Collections.Generic.List<global::Apocalypse.NetClient.Models.Config.EntityUpgradeConfig>();

                        int fieldNumber = reader.FieldNumber;
                        do
                        {
                            var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                            // The entry reader gets null, so every entry is a new object rather
                            // than an update of one already in the list.
                            global::Apocalypse.NetClient.Models.Config.EntityUpgradeConfig item = (global::Apocalypse.NetClient.Models.Config.EntityUpgradeConfig)ReadATransportObject(null, reader);
                            global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                            collection.Add(item);
                        }
                        while (reader.TryReadFieldHeader(fieldNumber));
                        if (!ReferenceEquals(original, collection))
                            value.Data = collection;

                        break;
                    default:
                        // An instance is created before skipping, so unknown fields alone still
                        // produce a result.
                        if (value == null)
                        {
                            value = new global::Apocalypse.NetClient.Models.Registry.EntityUpgradeConfigRegistry();
                            global::ProtoBuf.ProtoReader.NoteObject(value, reader);
                        }

                        reader.SkipField();
                        break;
                }
            }
            if (value == null)
            {
                value = new global::Apocalypse.NetClient.Models.Registry.EntityUpgradeConfigRegistry();
                global::ProtoBuf.ProtoReader.NoteObject(value, reader);
            }

            return value;
        }

        /// <summary>
        /// Writes the event registry with one length-delimited field 1 per Data entry, rejecting
        /// derived types first.
        /// </summary>
        private static void WriteEventConfigRegistry(global::Apocalypse.NetClient.Models.Registry.EventConfigRegistry value, global::ProtoBuf.ProtoWriter writer)
        {
            if (value.GetType() != typeof(global::Apocalypse.NetClient.Models.Registry.EventConfigRegistry))
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Registry.EventConfigRegistry), value.GetType());

            global::System.Collections.Generic.List<global::Apocalypse.NetClient.Models.Config.EventConfig>? data = value.Data;
            if (data != null)
            {
                foreach (global::Apocalypse.NetClient.Models.Config.EventConfig item in data)
                {
                    // Field 1 with wire type String is what ReadEventConfigRegistry expects for
                    // each entry. Any other number would be skipped on reading and the entry lost.
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                    var token = global::ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                    WriteATransportObject(item, writer);
                    global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                }
            }
        }

        /// <summary>
        /// Reads the event registry under the same rules as the other readers in this file, with
        /// EventConfig as the entry type.
        /// </summary>
        private static global::Apocalypse.NetClient.Models.Registry.EventConfigRegistry ReadEventConfigRegistry(global::Apocalypse.NetClient.Models.Registry.EventConfigRegistry? value, global::ProtoBuf.ProtoReader reader)
        {
            int field;
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                switch (field)
                {
                    case 1:
                        if (value == null)
                        {
                            value = new global::Apocalypse.NetClient.Models.Registry.EventConfigRegistry();
                            global::ProtoBuf.ProtoReader.NoteObject(value, reader);
                        }

                        global::System.Collections.Generic.List<global::Apocalypse.NetClient.Models.Config.EventConfig>? original = value.Data;
                        global::System.Collections.Generic.List<global::Apocalypse.NetClient.Models.Config.EventConfig> collection = original ?? new global::System.Collections.Generic.List<global::Apocalypse.NetClient.Models.Config.EventConfig>();

                        // Consecutive field-1 headers are consumed inside the do-while below, so
                        // the outer switch sees field 1 again only after some other field has come
                        // between.
                        int fieldNumber = reader.FieldNumber;
                        do
                        {
                            var token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
                            // The cast to EventConfig throws if the transport reader yields
                            // another type.
                            global::Apocalypse.NetClient.Models.Config.EventConfig item = (global::Apocalypse.NetClient.Models.Config.EventConfig)ReadATransportObject(null, reader);
                            global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
                            collection.Add(item);
                        }
                        while (reader.TryReadFieldHeader(fieldNumber));
                        // Assigning only for a new list avoids calling the Data setter when
                        // entries were appended to the existing list.
                        if (!ReferenceEquals(original, collection))
                            value.Data = collection;

                        break;
                    default:
                        if (value == null)
                        {
                            value = new global::Apocalypse.NetClient.Models.Registry.EventConfigRegistry();
                            global::ProtoBuf.ProtoReader.NoteObject(value, reader);
                        }

                        reader.SkipField();
                        break;
                }
            }
            // Reaching the end with value still null means the nested message was empty, so a new
            // empty registry is created and returned.
            if (value == null)
            {
                value = new global::Apocalypse.NetClient.Models.Registry.EventConfigRegistry();
                global::ProtoBuf.ProtoReader.NoteObject(value, reader);
            }

            return value;
        }

    }

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
