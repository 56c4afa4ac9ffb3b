/*
 * Reads and writes nine config registries with protobuf-net's ProtoWriter and ProtoReader; each
 * registry is a message whose only known field, number 1, repeats once per config. Writers accept
 * only the exact registry type, walk its Data list and wrap each entry in a length-prefixed
 * sub-message whose body WriteATransportObject fills. Readers loop over field headers, create the
 * registry and its list on demand, append every entry that ReadATransportObject returns, skip
 * other fields, and always return a registry. A writer's output fed to the matching reader
 * rebuilds Data in the same order.
 */
using System;
using System.Collections.Generic;
using global::ProtoBuf;
using global::ProtoBuf.Meta;
    public sealed partial class PacketSerializer : TypeModel {
        /// <summary>
        /// registry must not be null, because GetType is called on it before anything is written.
        /// </summary>
        private static void WriteFocusPointConfigRegistry(global::Apocalypse.NetClient.Models.Registry.FocusPointConfigRegistry registry, global::ProtoBuf.ProtoWriter writer) {
            if((object)registry.GetType() != (object)typeof(global::Apocalypse.NetClient.Models.Registry.FocusPointConfigRegistry))
                TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Registry.FocusPointConfigRegistry), registry.GetType());
            // Only the exact registry type is accepted; a subclass throws in the check above
            // instead of being written without its extra fields.
            List<global::Apocalypse.NetClient.Models.Config.FocusPointConfig> data = registry.Data;
            // A null Data list writes nothing, so the reader cannot tell it apart from an empty
            // list and brings either back as a registry whose Data is untouched.
            if(data != null) {
                // The List enumerator walks Data in index order, so the wire order equals the list
                // order; changing the list during the walk makes MoveNext throw.
                List<global::Apocalypse.NetClient.Models.Config.FocusPointConfig>.Enumerator enumerator = data.GetEnumerator();
                while(enumerator.MoveNext()) {
                    // Current is read once per turn and used for the header, the token and the
                    // body alike.
                    global::Apocalypse.NetClient.Models.Config.FocusPointConfig item = enumerator.Current;
                    {
                        // Each entry goes out as its own length-delimited field 1, one header per
                        // item, never as a packed run; the reader's repeat loop relies on this
                        // layout.
                        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                        // StartSubItem and EndSubItem must wrap the item's bytes so the length
                        // prefix covers exactly the nested message; writing the item outside the
                        // pair would corrupt the stream.
                        SubItemToken token = ProtoWriter.StartSubItem(item, writer);
                        // The item's own fields are written by WriteATransportObject and become
                        // the body of this sub-message.
                        WriteATransportObject(item, writer);
                        ProtoWriter.EndSubItem(token, writer);
                    }
                }
            }
        }
        /// <summary>
        /// registry may be null or an existing instance. The return value is the one to keep,
        /// because a null argument is replaced by a new registry.
        /// </summary>
        private static global::Apocalypse.NetClient.Models.Registry.FocusPointConfigRegistry ReadFocusPointConfigRegistry(global::Apocalypse.NetClient.Models.Registry.FocusPointConfigRegistry registry, global::ProtoBuf.ProtoReader reader) {
            int field;
            // Reads field headers until ReadFieldHeader returns 0, which marks the end of this
            // message or sub-message; field numbers other than 1 go to the default branch and are
            // skipped.
            while((field = reader.ReadFieldHeader()) > 0) {
                switch(field) {
                    case 1: {
                        // The registry is built lazily on the first field, so a caller-supplied
                        // instance is filled in place and only a null one is replaced.
                        if((object)registry == null) {
                            global::Apocalypse.NetClient.Models.Registry.FocusPointConfigRegistry created = new global::Apocalypse.NetClient.Models.Registry.FocusPointConfigRegistry();
                            // NoteObject registers the new instance with the reader before its
                            // contents are read, so reference tracking can resolve it if a nested
                            // item points back to it.
                            ProtoReader.NoteObject(created, reader);
                            registry = created;
                        }
                        // Data is read only after the registry exists, so for a new registry it is
                        // whatever the constructor set.
                        List<global::Apocalypse.NetClient.Models.Config.FocusPointConfig> list = registry.Data;
                        // The original reference is kept so Data is only assigned when a new list
                        // had to be made; an existing list is appended to, keeping entries already
                        // present.
                        List<global::Apocalypse.NetClient.Models.Config.FocusPointConfig> original = list;
                        // For example, a registry whose Data already holds 2 configs holds 5 after
                        // 3 entries are read.
                        if(list == null) {
                            list = new List<global::Apocalypse.NetClient.Models.Config.FocusPointConfig>();
                        }
                        // FieldNumber is saved because TryReadFieldHeader needs the number of the
                        // field being repeated.
                        int fieldNumber = reader.FieldNumber;
                        // Consecutive field 1 entries are read in one pass; for example three
                        // back-to-back entries are read in three loop turns without going back
                        // through the outer switch.
                        do {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            // Passing null makes ReadATransportObject create a fresh item for
                            // every entry instead of merging into an earlier one.
                            global::Apocalypse.NetClient.Models.Config.FocusPointConfig item = (global::Apocalypse.NetClient.Models.Config.FocusPointConfig)ReadATransportObject(null, reader);
                            // EndSubItem checks that the item consumed exactly the bytes of its
                            // length prefix before the next header is read.
                            ProtoReader.EndSubItem(token, reader);
                            // Items are appended in wire order, and a null or duplicate entry is
                            // added as it stands, since no check is made.
                            list.Add(item);
                        } while(reader.TryReadFieldHeader(fieldNumber));
                        // Compared by reference on purpose: Data is set only when a new list
                        // replaced a null one.
                        if((object)original != (object)list) {
                            registry.Data = list;
                        }
                        // When a run ends, the header that TryReadFieldHeader declined is read
                        // again by the outer ReadFieldHeader.
                        break;
                    }
                    default: {
                        // An unknown field still makes the registry exist, so a message holding
                        // only unknown fields yields an empty registry, not null.
                        if((object)registry == null) {
                            global::Apocalypse.NetClient.Models.Registry.FocusPointConfigRegistry created = new global::Apocalypse.NetClient.Models.Registry.FocusPointConfigRegistry();
                            ProtoReader.NoteObject(created, reader);
                            registry = created;
                        }
                        // SkipField discards the unknown field by its wire type, so newer data
                        // with extra fields can still be read.
                        reader.SkipField();
                        break;
                    }
                }
            }
            // An empty message (no fields at all) also returns a new registry, so callers never
            // get null back from this method.
            if((object)registry == null) {
                global::Apocalypse.NetClient.Models.Registry.FocusPointConfigRegistry created = new global::Apocalypse.NetClient.Models.Registry.FocusPointConfigRegistry();
                ProtoReader.NoteObject(created, reader);
                registry = created;
            }
            return registry;
        }
        /// <summary>
        /// Same layout as the focus-point registry: every HumanUnitConfig is written as its own
        /// field 1 sub-message.
        /// </summary>
        private static void WriteHumanUnitConfigRegistry(global::Apocalypse.NetClient.Models.Registry.HumanUnitConfigRegistry registry, global::ProtoBuf.ProtoWriter writer) {
            // The exact runtime type is checked first, so a derived registry throws here before a
            // single byte is written for it.
            if((object)registry.GetType() != (object)typeof(global::Apocalypse.NetClient.Models.Registry.HumanUnitConfigRegistry))
                TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Registry.HumanUnitConfigRegistry), registry.GetType());
            // Data is taken into a local once, and the loop walks that list object.
            List<global::Apocalypse.NetClient.Models.Config.HumanUnitConfig> data = registry.Data;
            if(data != null) {
                // Entries go out in Data's index order, which the reader restores by appending in
                // wire order.
                List<global::Apocalypse.NetClient.Models.Config.HumanUnitConfig>.Enumerator enumerator = data.GetEnumerator();
                while(enumerator.MoveNext()) {
                    global::Apocalypse.NetClient.Models.Config.HumanUnitConfig item = enumerator.Current;
                    {
                        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                        // The token ties this sub-message's length prefix to the bytes written
                        // until EndSubItem, so the two calls must stay paired for each
                        // HumanUnitConfig.
                        SubItemToken token = ProtoWriter.StartSubItem(item, writer);
                        WriteATransportObject(item, writer);
                        ProtoWriter.EndSubItem(token, writer);
                    }
                }
            }
        }
        /// <summary>
        /// Same merge rules as the focus-point reader: an existing Data list is appended to, and a
        /// null registry is always replaced by a new one.
        /// </summary>
        private static global::Apocalypse.NetClient.Models.Registry.HumanUnitConfigRegistry ReadHumanUnitConfigRegistry(global::Apocalypse.NetClient.Models.Registry.HumanUnitConfigRegistry registry, global::ProtoBuf.ProtoReader reader) {
            int field;
            // A zero header ends the loop, either at the end of the input or at the end of the
            // enclosing sub-message.
            while((field = reader.ReadFieldHeader()) > 0) {
                switch(field) {
                    case 1: {
                        // The registry is created at the first field of either kind, whichever
                        // arrives first.
                        if((object)registry == null) {
                            global::Apocalypse.NetClient.Models.Registry.HumanUnitConfigRegistry created = new global::Apocalypse.NetClient.Models.Registry.HumanUnitConfigRegistry();
                            ProtoReader.NoteObject(created, reader);
                            registry = created;
                        }
                        // Data is read from the registry each time field 1 is met, so a later run
                        // of entries in the same message finds the list that the first run stored.
                        List<global::Apocalypse.NetClient.Models.Config.HumanUnitConfig> list = registry.Data;
                        List<global::Apocalypse.NetClient.Models.Config.HumanUnitConfig> original = list;
                        if(list == null) {
                            list = new List<global::Apocalypse.NetClient.Models.Config.HumanUnitConfig>();
                        }
                        int fieldNumber = reader.FieldNumber;
                        // TryReadFieldHeader consumes the next header only when it is field 1
                        // again; any other header is left for the outer loop.
                        do {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            // The result is cast to HumanUnitConfig, so an entry that reads back
                            // as an unrelated type throws InvalidCastException.
                            global::Apocalypse.NetClient.Models.Config.HumanUnitConfig item = (global::Apocalypse.NetClient.Models.Config.HumanUnitConfig)ReadATransportObject(null, reader);
                            ProtoReader.EndSubItem(token, reader);
                            list.Add(item);
                        } while(reader.TryReadFieldHeader(fieldNumber));
                        if((object)original != (object)list) {
                            // Because the new list is assigned only after the loop, Data stays
                            // null while the entries are being read.
                            registry.Data = list;
                        }
                        break;
                    }
                    default: {
                        if((object)registry == null) {
                            global::Apocalypse.NetClient.Models.Registry.HumanUnitConfigRegistry created = new global::Apocalypse.NetClient.Models.Registry.HumanUnitConfigRegistry();
                            ProtoReader.NoteObject(created, reader);
                            registry = created;
                        }
                        // Skipping keeps the reader aligned, since the field's bytes are consumed
                        // by wire type whatever its number.
                        reader.SkipField();
                        break;
                    }
                }
            }
            // Here the new registry's Data is whatever its constructor set, because no field 1
            // ran.
            if((object)registry == null) {
                global::Apocalypse.NetClient.Models.Registry.HumanUnitConfigRegistry created = new global::Apocalypse.NetClient.Models.Registry.HumanUnitConfigRegistry();
                ProtoReader.NoteObject(created, reader);
                registry = created;
            }
            return registry;
        }
        /// <summary>
        /// Same layout as the other registries: each InventoryConfig becomes one field 1
        /// sub-message.
        /// </summary>
        private static void WriteInventoryConfigRegistry(global::Apocalypse.NetClient.Models.Registry.InventoryConfigRegistry registry, global::ProtoBuf.ProtoWriter writer) {
            // ThrowUnexpectedSubtype reports both the expected type and the actual runtime type.
            if((object)registry.GetType() != (object)typeof(global::Apocalypse.NetClient.Models.Registry.InventoryConfigRegistry))
                TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Registry.InventoryConfigRegistry), registry.GetType());
            // A null list writes no bytes for the registry's body.
            List<global::Apocalypse.NetClient.Models.Config.InventoryConfig> data = registry.Data;
            if(data != null) {
                List<global::Apocalypse.NetClient.Models.Config.InventoryConfig>.Enumerator enumerator = data.GetEnumerator();
                // MoveNext returns false after the last entry, so an empty list ends the loop at
                // once.
                while(enumerator.MoveNext()) {
                    global::Apocalypse.NetClient.Models.Config.InventoryConfig item = enumerator.Current;
                    {
                        // WireType.String is the length-delimited wire type, which nested messages
                        // use.
                        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                        SubItemToken token = ProtoWriter.StartSubItem(item, writer);
                        WriteATransportObject(item, writer);
                        // EndSubItem closes the InventoryConfig's sub-message and lets the writer
                        // settle its length prefix.
                        ProtoWriter.EndSubItem(token, writer);
                    }
                }
            }
        }
        /// <summary>
        /// Repeated field 1 entries are appended to any existing InventoryConfig list; other fields
        /// are skipped.
        /// </summary>
        private static global::Apocalypse.NetClient.Models.Registry.InventoryConfigRegistry ReadInventoryConfigRegistry(global::Apocalypse.NetClient.Models.Registry.InventoryConfigRegistry registry, global::ProtoBuf.ProtoReader reader) {
            int field;
            while((field = reader.ReadFieldHeader()) > 0) {
                switch(field) {
                    case 1: {
                        // When no registry was passed in, the first field 1 header creates one,
                        // and NoteObject records it with the reader.
                        if((object)registry == null) {
                            global::Apocalypse.NetClient.Models.Registry.InventoryConfigRegistry created = new global::Apocalypse.NetClient.Models.Registry.InventoryConfigRegistry();
                            ProtoReader.NoteObject(created, reader);
                            registry = created;
                        }
                        List<global::Apocalypse.NetClient.Models.Config.InventoryConfig> list = registry.Data;
                        List<global::Apocalypse.NetClient.Models.Config.InventoryConfig> original = list;
                        // A new list is made only when Data is null, and it reaches the registry
                        // through the reference check after the loop.
                        if(list == null) {
                            list = new List<global::Apocalypse.NetClient.Models.Config.InventoryConfig>();
                        }
                        // FieldNumber still holds 1 here, the number of the header just read.
                        int fieldNumber = reader.FieldNumber;
                        do {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            global::Apocalypse.NetClient.Models.Config.InventoryConfig item = (global::Apocalypse.NetClient.Models.Config.InventoryConfig)ReadATransportObject(null, reader);
                            ProtoReader.EndSubItem(token, reader);
                            list.Add(item);
                        } while(reader.TryReadFieldHeader(fieldNumber));
                        // When Data was already non-null, original and list are the same object,
                        // and Data is not reassigned.
                        if((object)original != (object)list) {
                            registry.Data = list;
                        }
                        break;
                    }
                    default: {
                        // The default branch creates the registry too, so a message of unknown
                        // fields alone still yields one.
                        if((object)registry == null) {
                            global::Apocalypse.NetClient.Models.Registry.InventoryConfigRegistry created = new global::Apocalypse.NetClient.Models.Registry.InventoryConfigRegistry();
                            ProtoReader.NoteObject(created, reader);
                            registry = created;
                        }
                        reader.SkipField();
                        break;
                    }
                }
            }
            if((object)registry == null) {
                global::Apocalypse.NetClient.Models.Registry.InventoryConfigRegistry created = new global::Apocalypse.NetClient.Models.Registry.InventoryConfigRegistry();
                ProtoReader.NoteObject(created, reader);
                registry = created;
            }
            return registry;
        }
        /// <summary>
        /// Each ModificationConfig is written as a separate field 1 sub-message; a null Data list
        /// writes nothing.
        /// </summary>
        private static void WriteModificationConfigRegistry(global::Apocalypse.NetClient.Models.Registry.ModificationConfigRegistry registry, global::ProtoBuf.ProtoWriter writer) {
            // A registry subclass that reaches this writer throws, whatever its Data holds.
            if((object)registry.GetType() != (object)typeof(global::Apocalypse.NetClient.Models.Registry.ModificationConfigRegistry))
                TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Registry.ModificationConfigRegistry), registry.GetType());
            List<global::Apocalypse.NetClient.Models.Config.ModificationConfig> data = registry.Data;
            if(data != null) {
                // With two configs in Data, the loop writes two field 1 headers, each followed by
                // its own length-prefixed ModificationConfig.
                List<global::Apocalypse.NetClient.Models.Config.ModificationConfig>.Enumerator enumerator = data.GetEnumerator();
                while(enumerator.MoveNext()) {
                    global::Apocalypse.NetClient.Models.Config.ModificationConfig item = enumerator.Current;
                    {
                        // The header must come before StartSubItem, so that the length prefix
                        // follows the tag.
                        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                        SubItemToken token = ProtoWriter.StartSubItem(item, writer);
                        WriteATransportObject(item, writer);
                        ProtoWriter.EndSubItem(token, writer);
                    }
                }
            }
        }
        /// <summary>
        /// An incoming message merges into the given registry, appending ModificationConfig entries
        /// in wire order.
        /// </summary>
        private static global::Apocalypse.NetClient.Models.Registry.ModificationConfigRegistry ReadModificationConfigRegistry(global::Apocalypse.NetClient.Models.Registry.ModificationConfigRegistry registry, global::ProtoBuf.ProtoReader reader) {
            int field;
            // Fields may arrive in any order, and each header is sent by its number through the
            // switch below.
            while((field = reader.ReadFieldHeader()) > 0) {
                switch(field) {
                    case 1: {
                        if((object)registry == null) {
                            global::Apocalypse.NetClient.Models.Registry.ModificationConfigRegistry created = new global::Apocalypse.NetClient.Models.Registry.ModificationConfigRegistry();
                            ProtoReader.NoteObject(created, reader);
                            registry = created;
                        }
                        // original records whether Data was null before this run, and that decides
                        // the assignment after the loop.
                        List<global::Apocalypse.NetClient.Models.Config.ModificationConfig> list = registry.Data;
                        List<global::Apocalypse.NetClient.Models.Config.ModificationConfig> original = list;
                        if(list == null) {
                            list = new List<global::Apocalypse.NetClient.Models.Config.ModificationConfig>();
                        }
                        int fieldNumber = reader.FieldNumber;
                        // The do-while reads at least one entry, because the header that led here
                        // was field 1.
                        do {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            global::Apocalypse.NetClient.Models.Config.ModificationConfig item = (global::Apocalypse.NetClient.Models.Config.ModificationConfig)ReadATransportObject(null, reader);
                            ProtoReader.EndSubItem(token, reader);
                            list.Add(item);
                        } while(reader.TryReadFieldHeader(fieldNumber));
                        if((object)original != (object)list) {
                            // Data is assigned here only when this run made a new list.
                            registry.Data = list;
                        }
                        break;
                    }
                    default: {
                        // A message of unknown fields alone must still yield a registry, so one is
                        // created here just as in the field 1 branch.
                        if((object)registry == null) {
                            global::Apocalypse.NetClient.Models.Registry.ModificationConfigRegistry created = new global::Apocalypse.NetClient.Models.Registry.ModificationConfigRegistry();
                            ProtoReader.NoteObject(created, reader);
                            registry = created;
                        }
                        reader.SkipField();
                        break;
                    }
                }
            }
            if((object)registry == null) {
                global::Apocalypse.NetClient.Models.Registry.ModificationConfigRegistry created = new global::Apocalypse.NetClient.Models.Registry.ModificationConfigRegistry();
                ProtoReader.NoteObject(created, reader);
                registry = created;
            }
            return registry;
        }
        /// <summary>
        /// Each PowerupConfig is written as a separate field 1 sub-message, in list order.
        /// </summary>
        private static void WritePowerupConfigRegistry(global::Apocalypse.NetClient.Models.Registry.PowerupConfigRegistry registry, global::ProtoBuf.ProtoWriter writer) {
            if((object)registry.GetType() != (object)typeof(global::Apocalypse.NetClient.Models.Registry.PowerupConfigRegistry))
                TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Registry.PowerupConfigRegistry), registry.GetType());
            // An empty Data list never enters the loop body, so an empty list and a null list
            // write the same bytes.
            List<global::Apocalypse.NetClient.Models.Config.PowerupConfig> data = registry.Data;
            if(data != null) {
                List<global::Apocalypse.NetClient.Models.Config.PowerupConfig>.Enumerator enumerator = data.GetEnumerator();
                while(enumerator.MoveNext()) {
                    global::Apocalypse.NetClient.Models.Config.PowerupConfig item = enumerator.Current;
                    {
                        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                        SubItemToken token = ProtoWriter.StartSubItem(item, writer);
                        WriteATransportObject(item, writer);
                        ProtoWriter.EndSubItem(token, writer);
                    }
                }
            }
        }
        /// <summary>
        /// PowerupConfig entries are appended to any list already present; an empty message still
        /// returns a new registry.
        /// </summary>
        private static global::Apocalypse.NetClient.Models.Registry.PowerupConfigRegistry ReadPowerupConfigRegistry(global::Apocalypse.NetClient.Models.Registry.PowerupConfigRegistry registry, global::ProtoBuf.ProtoReader reader) {
            int field;
            // The loop keeps going after a field 1 run ends, so entries separated by other fields
            // are all gathered into one list.
            while((field = reader.ReadFieldHeader()) > 0) {
                switch(field) {
                    case 1: {
                        if((object)registry == null) {
                            // This is the first of three places where the registry may be created;
                            // whichever runs first sets registry for the rest of the read.
                            global::Apocalypse.NetClient.Models.Registry.PowerupConfigRegistry created = new global::Apocalypse.NetClient.Models.Registry.PowerupConfigRegistry();
                            ProtoReader.NoteObject(created, reader);
                            registry = created;
                        }
                        List<global::Apocalypse.NetClient.Models.Config.PowerupConfig> list = registry.Data;
                        List<global::Apocalypse.NetClient.Models.Config.PowerupConfig> original = list;
                        if(list == null) {
                            list = new List<global::Apocalypse.NetClient.Models.Config.PowerupConfig>();
                        }
                        int fieldNumber = reader.FieldNumber;
                        do {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            global::Apocalypse.NetClient.Models.Config.PowerupConfig item = (global::Apocalypse.NetClient.Models.Config.PowerupConfig)ReadATransportObject(null, reader);
                            ProtoReader.EndSubItem(token, reader);
                            list.Add(item);
                        } while(reader.TryReadFieldHeader(fieldNumber));
                        if((object)original != (object)list) {
                            registry.Data = list;
                        }
                        break;
                    }
                    default: {
                        // NoteObject runs right after creation here as well, matching the other
                        // two places where the registry is created.
                        if((object)registry == null) {
                            global::Apocalypse.NetClient.Models.Registry.PowerupConfigRegistry created = new global::Apocalypse.NetClient.Models.Registry.PowerupConfigRegistry();
                            ProtoReader.NoteObject(created, reader);
                            registry = created;
                        }
                        reader.SkipField();
                        break;
                    }
                }
            }
            if((object)registry == null) {
                global::Apocalypse.NetClient.Models.Registry.PowerupConfigRegistry created = new global::Apocalypse.NetClient.Models.Registry.PowerupConfigRegistry();
                ProtoReader.NoteObject(created, reader);
                registry = created;
            }
            // Whenever a registry was passed in, this is that same instance.
            return registry;
        }
        /// <summary>
        /// Each RobotUnitConfig is written as a separate field 1 sub-message; a subclass of the
        /// registry throws.
        /// </summary>
        private static void WriteRobotUnitConfigRegistry(global::Apocalypse.NetClient.Models.Registry.RobotUnitConfigRegistry registry, global::ProtoBuf.ProtoWriter writer) {
            if((object)registry.GetType() != (object)typeof(global::Apocalypse.NetClient.Models.Registry.RobotUnitConfigRegistry))
                TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Registry.RobotUnitConfigRegistry), registry.GetType());
            // The writer emits nothing else for this registry, so the repeated field 1 is its
            // whole body.
            List<global::Apocalypse.NetClient.Models.Config.RobotUnitConfig> data = registry.Data;
            if(data != null) {
                List<global::Apocalypse.NetClient.Models.Config.RobotUnitConfig>.Enumerator enumerator = data.GetEnumerator();
                while(enumerator.MoveNext()) {
                    global::Apocalypse.NetClient.Models.Config.RobotUnitConfig item = enumerator.Current;
                    {
                        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                        // Each RobotUnitConfig gets a fresh token, and EndSubItem must receive
                        // that same token.
                        SubItemToken token = ProtoWriter.StartSubItem(item, writer);
                        WriteATransportObject(item, writer);
                        ProtoWriter.EndSubItem(token, writer);
                    }
                }
            }
        }
        /// <summary>
        /// RobotUnitConfig entries are appended in wire order, and unknown fields are skipped.
        /// </summary>
        private static global::Apocalypse.NetClient.Models.Registry.RobotUnitConfigRegistry ReadRobotUnitConfigRegistry(global::Apocalypse.NetClient.Models.Registry.RobotUnitConfigRegistry registry, global::ProtoBuf.ProtoReader reader) {
            int field;
            // ReadFieldHeader returns the number of the next field, or 0 when this message ends.
            while((field = reader.ReadFieldHeader()) > 0) {
                switch(field) {
                    case 1: {
                        if((object)registry == null) {
                            global::Apocalypse.NetClient.Models.Registry.RobotUnitConfigRegistry created = new global::Apocalypse.NetClient.Models.Registry.RobotUnitConfigRegistry();
                            ProtoReader.NoteObject(created, reader);
                            registry = created;
                        }
                        // If the caller's registry already has entries, they stay at the front and
                        // the new ones follow.
                        List<global::Apocalypse.NetClient.Models.Config.RobotUnitConfig> list = registry.Data;
                        List<global::Apocalypse.NetClient.Models.Config.RobotUnitConfig> original = list;
                        if(list == null) {
                            list = new List<global::Apocalypse.NetClient.Models.Config.RobotUnitConfig>();
                        }
                        // Saving the number lets the loop ask for field 1 again without naming it.
                        int fieldNumber = reader.FieldNumber;
                        do {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            global::Apocalypse.NetClient.Models.Config.RobotUnitConfig item = (global::Apocalypse.NetClient.Models.Config.RobotUnitConfig)ReadATransportObject(null, reader);
                            ProtoReader.EndSubItem(token, reader);
                            list.Add(item);
                        } while(reader.TryReadFieldHeader(fieldNumber));
                        // For example, a registry passed in with Data null gets the new list
                        // assigned here once, after all its entries are added.
                        if((object)original != (object)list) {
                            registry.Data = list;
                        }
                        break;
                    }
                    default: {
                        if((object)registry == null) {
                            global::Apocalypse.NetClient.Models.Registry.RobotUnitConfigRegistry created = new global::Apocalypse.NetClient.Models.Registry.RobotUnitConfigRegistry();
                            ProtoReader.NoteObject(created, reader);
                            registry = created;
                        }
                        // A field 2 holding a varint, for example, is consumed here and leaves the
                        // registry unchanged.
                        reader.SkipField();
                        break;
                    }
                }
            }
            if((object)registry == null) {
                global::Apocalypse.NetClient.Models.Registry.RobotUnitConfigRegistry created = new global::Apocalypse.NetClient.Models.Registry.RobotUnitConfigRegistry();
                ProtoReader.NoteObject(created, reader);
                registry = created;
            }
            return registry;
        }
        /// <summary>
        /// Each SkillConfig is written as a separate field 1 sub-message.
        /// </summary>
        private static void WriteSkillConfigRegistry(global::Apocalypse.NetClient.Models.Registry.SkillConfigRegistry registry, global::ProtoBuf.ProtoWriter writer) {
            if((object)registry.GetType() != (object)typeof(global::Apocalypse.NetClient.Models.Registry.SkillConfigRegistry))
                TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Registry.SkillConfigRegistry), registry.GetType());
            // No entry is filtered out: each one in the list goes through the same header and
            // sub-item steps.
            List<global::Apocalypse.NetClient.Models.Config.SkillConfig> data = registry.Data;
            if(data != null) {
                List<global::Apocalypse.NetClient.Models.Config.SkillConfig>.Enumerator enumerator = data.GetEnumerator();
                while(enumerator.MoveNext()) {
                    global::Apocalypse.NetClient.Models.Config.SkillConfig item = enumerator.Current;
                    {
                        // Field 1 with the length-delimited wire type matches the reader's case 1
                        // and its StartSubItem.
                        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                        SubItemToken token = ProtoWriter.StartSubItem(item, writer);
                        WriteATransportObject(item, writer);
                        ProtoWriter.EndSubItem(token, writer);
                    }
                }
            }
        }
        /// <summary>
        /// SkillConfig entries merge into any existing Data list rather than replacing it.
        /// </summary>
        private static global::Apocalypse.NetClient.Models.Registry.SkillConfigRegistry ReadSkillConfigRegistry(global::Apocalypse.NetClient.Models.Registry.SkillConfigRegistry registry, global::ProtoBuf.ProtoReader reader) {
            int field;
            // For example, the fields 1, 3, 1 append the first entry, skip field 3 in the default
            // branch, then append the third entry to the same list, leaving two entries.
            while((field = reader.ReadFieldHeader()) > 0) {
                switch(field) {
                    case 1: {
                        if((object)registry == null) {
                            global::Apocalypse.NetClient.Models.Registry.SkillConfigRegistry created = new global::Apocalypse.NetClient.Models.Registry.SkillConfigRegistry();
                            ProtoReader.NoteObject(created, reader);
                            registry = created;
                        }
                        List<global::Apocalypse.NetClient.Models.Config.SkillConfig> list = registry.Data;
                        List<global::Apocalypse.NetClient.Models.Config.SkillConfig> original = list;
                        if(list == null) {
                            list = new List<global::Apocalypse.NetClient.Models.Config.SkillConfig>();
                        }
                        int fieldNumber = reader.FieldNumber;
                        do {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            global::Apocalypse.NetClient.Models.Config.SkillConfig item = (global::Apocalypse.NetClient.Models.Config.SkillConfig)ReadATransportObject(null, reader);
                            ProtoReader.EndSubItem(token, reader);
                            list.Add(item);
                        } while(reader.TryReadFieldHeader(fieldNumber));
                        // On the second run of that example, Data already holds the list from the
                        // first run, so nothing is reassigned.
                        if((object)original != (object)list) {
                            registry.Data = list;
                        }
                        break;
                    }
                    default: {
                        if((object)registry == null) {
                            global::Apocalypse.NetClient.Models.Registry.SkillConfigRegistry created = new global::Apocalypse.NetClient.Models.Registry.SkillConfigRegistry();
                            ProtoReader.NoteObject(created, reader);
                            registry = created;
                        }
                        reader.SkipField();
                        break;
                    }
                }
            }
            if((object)registry == null) {
                global::Apocalypse.NetClient.Models.Registry.SkillConfigRegistry created = new global::Apocalypse.NetClient.Models.Registry.SkillConfigRegistry();
                ProtoReader.NoteObject(created, reader);
                registry = created;
            }
            return registry;
        }
        /// <summary>
        /// Each SkillEffectConfig is written as a separate field 1 sub-message.
        /// </summary>
        private static void WriteSkillEffectConfigRegistry(global::Apocalypse.NetClient.Models.Registry.SkillEffectConfigRegistry registry, global::ProtoBuf.ProtoWriter writer) {
            if((object)registry.GetType() != (object)typeof(global::Apocalypse.NetClient.Models.Registry.SkillEffectConfigRegistry))
                TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Registry.SkillEffectConfigRegistry), registry.GetType());
            // No entry count is written; the reader learns the count only from how many field 1
            // headers follow.
            List<global::Apocalypse.NetClient.Models.Config.SkillEffectConfig> data = registry.Data;
            if(data != null) {
                List<global::Apocalypse.NetClient.Models.Config.SkillEffectConfig>.Enumerator enumerator = data.GetEnumerator();
                while(enumerator.MoveNext()) {
                    global::Apocalypse.NetClient.Models.Config.SkillEffectConfig item = enumerator.Current;
                    {
                        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                        SubItemToken token = ProtoWriter.StartSubItem(item, writer);
                        WriteATransportObject(item, writer);
                        ProtoWriter.EndSubItem(token, writer);
                    }
                }
            }
        }
        /// <summary>
        /// SkillEffectConfig entries are appended in wire order; this method never returns null.
        /// </summary>
        private static global::Apocalypse.NetClient.Models.Registry.SkillEffectConfigRegistry ReadSkillEffectConfigRegistry(global::Apocalypse.NetClient.Models.Registry.SkillEffectConfigRegistry registry, global::ProtoBuf.ProtoReader reader) {
            int field;
            // Each pass of this loop handles one field header or one run of repeated field 1
            // entries.
            while((field = reader.ReadFieldHeader()) > 0) {
                switch(field) {
                    case 1: {
                        if((object)registry == null) {
                            global::Apocalypse.NetClient.Models.Registry.SkillEffectConfigRegistry created = new global::Apocalypse.NetClient.Models.Registry.SkillEffectConfigRegistry();
                            ProtoReader.NoteObject(created, reader);
                            registry = created;
                        }
                        // Appending changes the registry's existing list in place, so any holder
                        // of that list object sees the new SkillEffectConfig entries.
                        List<global::Apocalypse.NetClient.Models.Config.SkillEffectConfig> list = registry.Data;
                        List<global::Apocalypse.NetClient.Models.Config.SkillEffectConfig> original = list;
                        if(list == null) {
                            list = new List<global::Apocalypse.NetClient.Models.Config.SkillEffectConfig>();
                        }
                        int fieldNumber = reader.FieldNumber;
                        do {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            global::Apocalypse.NetClient.Models.Config.SkillEffectConfig item = (global::Apocalypse.NetClient.Models.Config.SkillEffectConfig)ReadATransportObject(null, reader);
                            ProtoReader.EndSubItem(token, reader);
                            list.Add(item);
                        } while(reader.TryReadFieldHeader(fieldNumber));
                        if((object)original != (object)list) {
                            registry.Data = list;
                        }
                        break;
                    }
                    default: {
                        if((object)registry == null) {
                            global::Apocalypse.NetClient.Models.Registry.SkillEffectConfigRegistry created = new global::Apocalypse.NetClient.Models.Registry.SkillEffectConfigRegistry();
                            ProtoReader.NoteObject(created, reader);
                            registry = created;
                        }
                        reader.SkipField();
                        break;
                    }
                }
            }
            // Reached with a null argument only when the loop above met no header at all, as with
            // a zero-length sub-message.
            if((object)registry == null) {
                global::Apocalypse.NetClient.Models.Registry.SkillEffectConfigRegistry created = new global::Apocalypse.NetClient.Models.Registry.SkillEffectConfigRegistry();
                ProtoReader.NoteObject(created, reader);
                registry = created;
            }
            return registry;
        }
        /// <summary>
        /// Each StructureConfig is written as a separate field 1 sub-message.
        /// </summary>
        private static void WriteStructureConfigRegistry(global::Apocalypse.NetClient.Models.Registry.StructureConfigRegistry registry, global::ProtoBuf.ProtoWriter writer) {
            // The exact-type check runs even when Data is null, so a derived registry throws
            // whether or not it has entries.
            if((object)registry.GetType() != (object)typeof(global::Apocalypse.NetClient.Models.Registry.StructureConfigRegistry))
                TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Registry.StructureConfigRegistry), registry.GetType());
            List<global::Apocalypse.NetClient.Models.Config.StructureConfig> data = registry.Data;
            if(data != null) {
                List<global::Apocalypse.NetClient.Models.Config.StructureConfig>.Enumerator enumerator = data.GetEnumerator();
                while(enumerator.MoveNext()) {
                    global::Apocalypse.NetClient.Models.Config.StructureConfig item = enumerator.Current;
                    {
                        // Every StructureConfig repeats field 1, which matches the do-while on the
                        // reading side.
                        ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
                        SubItemToken token = ProtoWriter.StartSubItem(item, writer);
                        WriteATransportObject(item, writer);
                        ProtoWriter.EndSubItem(token, writer);
                    }
                }
            }
        }
        /// <summary>
        /// StructureConfig entries merge into any existing list, and unknown fields are skipped.
        /// </summary>
        private static global::Apocalypse.NetClient.Models.Registry.StructureConfigRegistry ReadStructureConfigRegistry(global::Apocalypse.NetClient.Models.Registry.StructureConfigRegistry registry, global::ProtoBuf.ProtoReader reader) {
            int field;
            while((field = reader.ReadFieldHeader()) > 0) {
                switch(field) {
                    case 1: {
                        if((object)registry == null) {
                            // From here on, registry is non-null, so all later fields of this
                            // message fill this same instance.
                            global::Apocalypse.NetClient.Models.Registry.StructureConfigRegistry created = new global::Apocalypse.NetClient.Models.Registry.StructureConfigRegistry();
                            ProtoReader.NoteObject(created, reader);
                            registry = created;
                        }
                        List<global::Apocalypse.NetClient.Models.Config.StructureConfig> list = registry.Data;
                        List<global::Apocalypse.NetClient.Models.Config.StructureConfig> original = list;
                        if(list == null) {
                            list = new List<global::Apocalypse.NetClient.Models.Config.StructureConfig>();
                        }
                        // TryReadFieldHeader below compares the next header with this number to
                        // decide whether another entry follows.
                        int fieldNumber = reader.FieldNumber;
                        do {
                            SubItemToken token = ProtoReader.StartSubItem(reader);
                            global::Apocalypse.NetClient.Models.Config.StructureConfig item = (global::Apocalypse.NetClient.Models.Config.StructureConfig)ReadATransportObject(null, reader);
                            ProtoReader.EndSubItem(token, reader);
                            // Entries are added only after EndSubItem returns, so the list holds
                            // only StructureConfigs that were read in full.
                            list.Add(item);
                        } while(reader.TryReadFieldHeader(fieldNumber));
                        if((object)original != (object)list) {
                            registry.Data = list;
                        }
                        break;
                    }
                    default: {
                        if((object)registry == null) {
                            global::Apocalypse.NetClient.Models.Registry.StructureConfigRegistry created = new global::Apocalypse.NetClient.Models.Registry.StructureConfigRegistry();
                            ProtoReader.NoteObject(created, reader);
                            registry = created;
                        }
                        reader.SkipField();
                        break;
                    }
                }
            }
            if((object)registry == null) {
                global::Apocalypse.NetClient.Models.Registry.StructureConfigRegistry created = new global::Apocalypse.NetClient.Models.Registry.StructureConfigRegistry();
                ProtoReader.NoteObject(created, reader);
                registry = created;
            }
            // Callers must use this return value, because a null argument cannot be filled in
            // place.
            return registry;
        }
    }
