public sealed partial class PacketSerializer : ProtoBuf.Meta.TypeModel 
{
	/// <summary>
	/// Encodes a ClientState as protobuf fields 1 to 7 in ascending order: PlayTime as a four-byte
	/// float, then four repeated sub-message lists, then two optional sub-messages. A field holding
	/// its default value is left out entirely. ReadClientState below merges into whatever object it
	/// is given, so those properties are left untouched rather than reset.
	/// </summary>
	private static void WriteClientState(global::Apocalypse.Services.Network.ClientState obj, global::ProtoBuf.ProtoWriter writer)
	{
		// Only the exact ClientState type is accepted, so an instance of a derived class makes
		// ThrowUnexpectedSubtype throw, and a subclass's own members are never encoded under this
		// layout. obj must not be null, because GetType on a null reference throws before any byte
		// is written.
		if (obj.GetType() != typeof(global::Apocalypse.Services.Network.ClientState)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.ClientState), obj.GetType());
		float playTime = obj.PlayTime;
		// The comparison is by value. 0f and -0f are both skipped because they compare equal,
		// while NaN is written because NaN never equals zero. A reader that sees no field 1 keeps
		// whatever PlayTime the target object already had.
		if(playTime != default(float))
		{
			// Field 1 with wire type Fixed32 gives the one-byte tag (1 << 3) | 5 = 13, followed by
			// the float's four bytes, so a set PlayTime costs five bytes in all.
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Fixed32, writer);
			global::ProtoBuf.ProtoWriter.WriteSingle(playTime, writer);
		}
		global::Apocalypse.Services.Network.GameEntityData[] worldEntities = obj.WorldEntities;
		// A null array writes nothing, and so does an empty one; either way the reader sees no
		// field 2 and leaves WorldEntities as it was. Each element becomes its own field-2 record
		// rather than one packed block, and the do/while loop in ReadClientState case 2 gathers
		// these records back up.
		if (worldEntities != null) {
			for (int i = 0; i < (worldEntities.Length); i++) {
				global::Apocalypse.Services.Network.GameEntityData entity = worldEntities[i];
				// Null elements are dropped, not written as placeholders. An array [a, null, b]
				// goes out as two records and reads back with length 2, so the indexes after a
				// null shift down by one.
				if(entity != null) {
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
					// StartSubItem and EndSubItem bracket the nested message with its length
					// prefix. The token from StartSubItem must be handed to the matching
					// EndSubItem on the same writer.
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(entity, writer);
					// WriteATransportObject writes the element's own fields inside the bracket, so
					// the length prefix covers exactly what that call writes.
					WriteATransportObject(entity, writer);
					global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);

				}
			}
		}
		// Armors follow the same rules as WorldEntities, under field 3: one record per non-null
		// element, and nothing for a null or empty array.
		global::Apocalypse.Services.Network.Armor[] armors = obj.Armors;
		if (armors != null) {
			for (int i = 0; i < (armors.Length); i++) {
				global::Apocalypse.Services.Network.Armor armor = armors[i];
				if(armor != null) {
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, writer);
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(armor, writer);
					WriteATransportObject(armor, writer);
					global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);

				}
			}
		}
		// Weapons use field 4 with the same per-element layout, and array order is kept on the
		// wire.
		global::Apocalypse.Services.Network.WeaponTransportData[] weapons = obj.Weapons;
		if (weapons != null) {
			for (int i = 0; i < (weapons.Length); i++) {
				global::Apocalypse.Services.Network.WeaponTransportData weapon = weapons[i];
				if(weapon != null) {
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, writer);
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(weapon, writer);
					WriteATransportObject(weapon, writer);
					global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);

				}
			}
		}
		// Skills use field 5 with the same per-element layout.
		global::Apocalypse.Services.Network.SkillTransportData[] skills = obj.Skills;
		if (skills != null) {
			for (int i = 0; i < (skills.Length); i++) {
				global::Apocalypse.Services.Network.SkillTransportData skill = skills[i];
				if(skill != null) {
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, writer);
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(skill, writer);
					WriteATransportObject(skill, writer);
					global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);

				}
			}
		}
		// FloatTestData is a single optional sub-message, written once under field 6 when non-null
		// and omitted otherwise. A reader therefore cannot tell a null value from one that was
		// never sent.
		global::Apocalypse.Services.Network.FloatTestData floatTestData = obj.FloatTestData;
		if (floatTestData != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(floatTestData, writer);
			WriteATransportObject(floatTestData, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
		}
		// NavigationGrid, field 7, is handled the same way as FloatTestData.
		global::Apocalypse.Services.Network.NavigationGridData navigationGrid = obj.NavigationGrid;
		if (navigationGrid != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(navigationGrid, writer);
			WriteATransportObject(navigationGrid, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
		}
	}
	/// <summary>
	/// Decodes ClientState fields until the current message ends, merging into obj when one is
	/// passed and creating a fresh ClientState otherwise. Scalar fields overwrite, list fields
	/// append to the existing arrays, and sub-message fields hand the existing nested object to the
	/// reader as the target.
	/// </summary>
	private static global::Apocalypse.Services.Network.ClientState ReadClientState(global::Apocalypse.Services.Network.ClientState obj, global::ProtoBuf.ProtoReader reader)
	{
		int fieldNumber;
		// ReadFieldHeader returns zero or less once the enclosing message or sub-item is
		// exhausted, which ends the loop. Each case must consume its field's whole payload before
		// continuing, or the next header would be read from the middle of a value.
		while ((fieldNumber = reader.ReadFieldHeader()) > 0) {
			switch (fieldNumber) {
				case 1: {
					// obj is created on demand at the first field of any number. A caller-supplied
					// instance is used as is, and a null one is replaced only once.
					if (obj==null) {
						global::Apocalypse.Services.Network.ClientState created = new global::Apocalypse.Services.Network.ClientState();
						// NoteObject registers the new instance with the reader before any of its
						// fields are filled in.
						global::ProtoBuf.ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					// A later field-1 record overwrites an earlier one, so the last PlayTime in
					// the stream wins.
					float playTime = reader.ReadSingle();
					obj.PlayTime = playTime;
					continue;
				}
				case 2: {
					if (obj==null) {
						global::Apocalypse.Services.Network.ClientState created = new global::Apocalypse.Services.Network.ClientState();
						global::ProtoBuf.ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					// Repeated field 2 merges by appending: elements already in WorldEntities stay
					// first and the newly read ones follow them.
					global::Apocalypse.Services.Network.GameEntityData[] existing = obj.WorldEntities;
					System.Collections.Generic.List<global::Apocalypse.Services.Network.GameEntityData> list = new System.Collections.Generic.List<global::Apocalypse.Services.Network.GameEntityData>();
					// field first holds the current field number for the TryReadFieldHeader test.
					// It is reused below to hold the existing array's length.
					int field = reader.FieldNumber;
					// Reads one entity per consecutive field-2 record. TryReadFieldHeader consumes
					// the next header only when it is field 2 again, so the first different field
					// is left for the outer loop. If field-2 records are split up by other fields,
					// this case runs once per run, and each run appends again.
					do {
						global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
						// Each element is decoded into a new object, with null as the target, and
						// then cast. If ReadATransportObject returns an object of another type,
						// the cast throws InvalidCastException.
						global::Apocalypse.Services.Network.GameEntityData item = (global::Apocalypse.Services.Network.GameEntityData)ReadATransportObject(null, reader);
						global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
						list.Add(item);
					} while (reader.TryReadFieldHeader(field));
					int count = (existing != null ? existing.Length : 0);
					field = count;
					// Worked example: with 3 existing entities and 2 just read, count is 3 and
					// combined gets length 5. The old entities land at indexes 0 to 2 and the new
					// ones at 3 to 4.
					global::Apocalypse.Services.Network.GameEntityData[] combined = new global::Apocalypse.Services.Network.GameEntityData[field + (list.Count)];
					// The length test also covers a null existing array, whose count is 0, so
					// CopyTo is never called on null.
					if (field != 0) existing.CopyTo(combined, 0);
					list.CopyTo(combined, field);
					if ((combined != null)) {
						obj.WorldEntities = combined;
					}
					continue;
				}
				// Armors, field 3, are appended to the existing array the same way as
				// WorldEntities.
				case 3: {
					if (obj==null) {
						global::Apocalypse.Services.Network.ClientState created = new global::Apocalypse.Services.Network.ClientState();
						global::ProtoBuf.ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					global::Apocalypse.Services.Network.Armor[] existing = obj.Armors;
					System.Collections.Generic.List<global::Apocalypse.Services.Network.Armor> list = new System.Collections.Generic.List<global::Apocalypse.Services.Network.Armor>();
					int field = reader.FieldNumber;
					do {
						global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
						global::Apocalypse.Services.Network.Armor item = (global::Apocalypse.Services.Network.Armor)ReadATransportObject(null, reader);
						global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
						list.Add(item);
					} while (reader.TryReadFieldHeader(field));
					int count = (existing != null ? existing.Length : 0);
					field = count;
					global::Apocalypse.Services.Network.Armor[] combined = new global::Apocalypse.Services.Network.Armor[field + (list.Count)];
					if (field != 0) existing.CopyTo(combined, 0);
					list.CopyTo(combined, field);
					if ((combined != null)) {
						obj.Armors = combined;
					}
					continue;
				}
				// Weapons, field 4, use the same append-merge.
				case 4: {
					if (obj==null) {
						global::Apocalypse.Services.Network.ClientState created = new global::Apocalypse.Services.Network.ClientState();
						global::ProtoBuf.ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					global::Apocalypse.Services.Network.WeaponTransportData[] existing = obj.Weapons;
					System.Collections.Generic.List<global::Apocalypse.Services.Network.WeaponTransportData> list = new System.Collections.Generic.List<global::Apocalypse.Services.Network.WeaponTransportData>();
					int field = reader.FieldNumber;
					do {
						global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
						global::Apocalypse.Services.Network.WeaponTransportData item = (global::Apocalypse.Services.Network.WeaponTransportData)ReadATransportObject(null, reader);
						global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
						list.Add(item);
					} while (reader.TryReadFieldHeader(field));
					int count = (existing != null ? existing.Length : 0);
					field = count;
					global::Apocalypse.Services.Network.WeaponTransportData[] combined = new global::Apocalypse.Services.Network.WeaponTransportData[field + (list.Count)];
					if (field != 0) existing.CopyTo(combined, 0);
					list.CopyTo(combined, field);
					if ((combined != null)) {
						obj.Weapons = combined;
					}
					continue;
				}
				// Skills, field 5, use the same append-merge.
				case 5: {
					if (obj==null) {
						global::Apocalypse.Services.Network.ClientState created = new global::Apocalypse.Services.Network.ClientState();
						global::ProtoBuf.ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					global::Apocalypse.Services.Network.SkillTransportData[] existing = obj.Skills;
					System.Collections.Generic.List<global::Apocalypse.Services.Network.SkillTransportData> list = new System.Collections.Generic.List<global::Apocalypse.Services.Network.SkillTransportData>();
					int field = reader.FieldNumber;
					do {
						global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
						global::Apocalypse.Services.Network.SkillTransportData item = (global::Apocalypse.Services.Network.SkillTransportData)ReadATransportObject(null, reader);
						global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
						list.Add(item);
					} while (reader.TryReadFieldHeader(field));
					int count = (existing != null ? existing.Length : 0);
					field = count;
					global::Apocalypse.Services.Network.SkillTransportData[] combined = new global::Apocalypse.Services.Network.SkillTransportData[field + (list.Count)];
					if (field != 0) existing.CopyTo(combined, 0);
					list.CopyTo(combined, field);
					if ((combined != null)) {
						obj.Skills = combined;
					}
					continue;
				}
				case 6: {
					if (obj==null) {
						global::Apocalypse.Services.Network.ClientState created = new global::Apocalypse.Services.Network.ClientState();
						global::ProtoBuf.ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					// Unlike the lists, the single sub-message is not rebuilt. The current
					// FloatTestData is handed to ReadATransportObject as the target, and only a
					// non-null result is assigned back.
					global::Apocalypse.Services.Network.FloatTestData existing = obj.FloatTestData;
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
					global::Apocalypse.Services.Network.FloatTestData read = (global::Apocalypse.Services.Network.FloatTestData)ReadATransportObject(existing, reader);
					global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
					global::Apocalypse.Services.Network.FloatTestData value = read;
					if ((value != null)) {
						obj.FloatTestData = value;
					}
					continue;
				}
				// NavigationGrid, field 7, passes the existing grid as the target in the same way.
				case 7: {
					if (obj==null) {
						global::Apocalypse.Services.Network.ClientState created = new global::Apocalypse.Services.Network.ClientState();
						global::ProtoBuf.ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					global::Apocalypse.Services.Network.NavigationGridData existing = obj.NavigationGrid;
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
					global::Apocalypse.Services.Network.NavigationGridData read = (global::Apocalypse.Services.Network.NavigationGridData)ReadATransportObject(existing, reader);
					global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
					global::Apocalypse.Services.Network.NavigationGridData value = read;
					if ((value != null)) {
						obj.NavigationGrid = value;
					}
					continue;
				}
				default: {
					if (obj==null) {
						global::Apocalypse.Services.Network.ClientState created = new global::Apocalypse.Services.Network.ClientState();
						global::ProtoBuf.ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					// Unknown field numbers are skipped with SkipField, which reads past the
					// payload according to its wire type, so data carrying extra fields still
					// decodes.
					reader.SkipField();
					continue;
				}
			}
		}
		// This runs when the stream held no fields and no target was passed, so an empty message
		// still yields a new, registered ClientState rather than null.
		if (obj==null) {
			global::Apocalypse.Services.Network.ClientState created = new global::Apocalypse.Services.Network.ClientState();
			global::ProtoBuf.ProtoReader.NoteObject(created, reader);
			obj = created;
		}
		return obj;
	}
	/// <summary>
	/// Encodes a DumpTickData as the Tick counter in field 1 and the nested ClientState in field 2.
	/// Each is omitted when it is zero or null.
	/// </summary>
	private static void WriteDumpTickData(global::Apocalypse.Services.Network.DumpTickData obj, global::ProtoBuf.ProtoWriter writer)
	{
		if (obj.GetType() != typeof(global::Apocalypse.Services.Network.DumpTickData)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.DumpTickData), obj.GetType());
		long tick = obj.Tick;
		// Tick is written as a varint, and zero is skipped. A small positive value takes few
		// bytes: 300 encodes as the two bytes 0xAC 0x02. A negative tick takes ten bytes because
		// the plain Variant encoding sign-extends it.
		if(tick != default(long))
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
			global::ProtoBuf.ProtoWriter.WriteInt64(tick, writer);
		}
		// The state is nested as a length-prefixed sub-message, using the same
		// StartSubItem/EndSubItem pairing as the ClientState lists.
		global::Apocalypse.Services.Network.ClientState state = obj.State;
		if (state != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(state, writer);
			WriteATransportObject(state, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
		}
	}
	/// <summary>
	/// Decodes a DumpTickData with the same rules as ReadClientState: lazy creation of the target,
	/// skipping of unknown fields, and a non-null result even for empty input.
	/// </summary>
	private static global::Apocalypse.Services.Network.DumpTickData ReadDumpTickData(global::Apocalypse.Services.Network.DumpTickData obj, global::ProtoBuf.ProtoReader reader)
	{
		int fieldNumber;
		while ((fieldNumber = reader.ReadFieldHeader()) > 0) {
			switch (fieldNumber) {
				case 1: {
					if (obj==null) {
						global::Apocalypse.Services.Network.DumpTickData created = new global::Apocalypse.Services.Network.DumpTickData();
						global::ProtoBuf.ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					// A later field-1 record overwrites the earlier Tick.
					long tick = reader.ReadInt64();
					obj.Tick = tick;
					continue;
				}
				case 2: {
					if (obj==null) {
						global::Apocalypse.Services.Network.DumpTickData created = new global::Apocalypse.Services.Network.DumpTickData();
						global::ProtoBuf.ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					// The existing State is passed to ReadATransportObject as its target, and only
					// a non-null result replaces the property.
					global::Apocalypse.Services.Network.ClientState existing = obj.State;
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
					global::Apocalypse.Services.Network.ClientState read = (global::Apocalypse.Services.Network.ClientState)ReadATransportObject(existing, reader);
					global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
					global::Apocalypse.Services.Network.ClientState value = read;
					if ((value != null)) {
						obj.State = value;
					}
					continue;
				}
				default: {
					if (obj==null) {
						global::Apocalypse.Services.Network.DumpTickData created = new global::Apocalypse.Services.Network.DumpTickData();
						global::ProtoBuf.ProtoReader.NoteObject(created, reader);
						obj = created;
					}
					reader.SkipField();
					continue;
				}
			}
		}
		// An empty input still returns a new, registered DumpTickData.
		if (obj==null) {
			global::Apocalypse.Services.Network.DumpTickData created = new global::Apocalypse.Services.Network.DumpTickData();
			global::ProtoBuf.ProtoReader.NoteObject(created, reader);
			obj = created;
		}
		return obj;
	}
	/// <summary>
	/// Encodes FloatTestData as fields 1 to 27 in ascending order, using three encodings: floats as
	/// Fixed32, int32 values as varints, and Float3 and Fixed4X4 values as length-prefixed
	/// sub-messages. Zero scalars and null Float3 references are omitted, but the two Fixed4X4
	/// fields are written every time. Float3 values go through WriteATransportObject, while
	/// Fixed4X4 is written directly by WriteFixed4X4.
	/// </summary>
	private static void WriteFloatTestData(global::Apocalypse.Services.Network.FloatTestData obj, global::ProtoBuf.ProtoWriter writer)
	{
		// The same exact-type rule applies here: a derived instance throws, and a null obj fails
		// on GetType.
		if (obj.GetType() != typeof(global::Apocalypse.Services.Network.FloatTestData)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.FloatTestData), obj.GetType());
		float tempTestFloatValue = obj.TempTestFloatValue;
		// As with PlayTime, 0f and -0f are dropped and NaN is kept, and this holds for each float
		// field below.
		if(tempTestFloatValue != default(float))
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Fixed32, writer);
			global::ProtoBuf.ProtoWriter.WriteSingle(tempTestFloatValue, writer);
		}
		float tempTestFloatValue2 = obj.TempTestFloatValue2;
		if(tempTestFloatValue2 != default(float))
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Fixed32, writer);
			global::ProtoBuf.ProtoWriter.WriteSingle(tempTestFloatValue2, writer);
		}
		float tempTestFloatValue3 = obj.TempTestFloatValue3;
		if(tempTestFloatValue3 != default(float))
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Fixed32, writer);
			global::ProtoBuf.ProtoWriter.WriteSingle(tempTestFloatValue3, writer);
		}
		float tempTestFloatValue4 = obj.TempTestFloatValue4;
		if(tempTestFloatValue4 != default(float))
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Fixed32, writer);
			global::ProtoBuf.ProtoWriter.WriteSingle(tempTestFloatValue4, writer);
		}
		float tempTestFloatSqrValue = obj.TempTestFloatSqrValue;
		if(tempTestFloatSqrValue != default(float))
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Fixed32, writer);
			global::ProtoBuf.ProtoWriter.WriteSingle(tempTestFloatSqrValue, writer);
		}
		float tempTestFloatAtan2Value = obj.TempTestFloatAtan2Value;
		if(tempTestFloatAtan2Value != default(float))
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Fixed32, writer);
			global::ProtoBuf.ProtoWriter.WriteSingle(tempTestFloatAtan2Value, writer);
		}
		float tempTestFloatRadToDegreeValue = obj.TempTestFloatRadToDegreeValue;
		if(tempTestFloatRadToDegreeValue != default(float))
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.Fixed32, writer);
			global::ProtoBuf.ProtoWriter.WriteSingle(tempTestFloatRadToDegreeValue, writer);
		}
		// Float3 is checked for null here, so a null value leaves field 8 out. Otherwise it is
		// nested like the ClientState sub-messages.
		global::Apocalypse.NetClient.Models.Data.Float3 tempTestRotateTowardsValue = obj.TempTestRotateTowardsValue;
		if (tempTestRotateTowardsValue != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(tempTestRotateTowardsValue, writer);
			WriteATransportObject(tempTestRotateTowardsValue, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
		}
		float tempTestEpsilonValue = obj.TempTestEpsilonValue;
		if(tempTestEpsilonValue != default(float))
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.Fixed32, writer);
			global::ProtoBuf.ProtoWriter.WriteSingle(tempTestEpsilonValue, writer);
		}
		global::Apocalypse.NetClient.Models.Data.Float3 testRandomVector = obj.TestRandomVector;
		if (testRandomVector != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(testRandomVector, writer);
			WriteATransportObject(testRandomVector, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
		}
		// Each non-null Float3 becomes its own field-11 record. Nulls are dropped, and an empty or
		// null array writes nothing.
		global::Apocalypse.NetClient.Models.Data.Float3[] quaternionOperations = obj.QuaternionOperations;
		if (quaternionOperations != null) {
			for (int i = 0; i < (quaternionOperations.Length); i++) {
				global::Apocalypse.NetClient.Models.Data.Float3 operation = quaternionOperations[i];
				if(operation != null) {
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(11, global::ProtoBuf.WireType.String, writer);
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(operation, writer);
					WriteATransportObject(operation, writer);
					global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);

				}
			}
		}
		global::Apocalypse.NetClient.Models.Data.Float3 testUnityTransformPosition = obj.TestUnityTransformPosition;
		if (testUnityTransformPosition != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(12, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(testUnityTransformPosition, writer);
			WriteATransportObject(testUnityTransformPosition, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
		}
		float tempTestVectorMagnitudeValue = obj.TempTestVectorMagnitudeValue;
		if(tempTestVectorMagnitudeValue != default(float))
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(13, global::ProtoBuf.WireType.Fixed32, writer);
			global::ProtoBuf.ProtoWriter.WriteSingle(tempTestVectorMagnitudeValue, writer);
		}
		global::Apocalypse.NetClient.Models.Data.Float3 tempTestVectorNormalizedValue = obj.TempTestVectorNormalizedValue;
		if (tempTestVectorNormalizedValue != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(14, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(tempTestVectorNormalizedValue, writer);
			WriteATransportObject(tempTestVectorNormalizedValue, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
		}
		float tempTestVectorSqrMagnitudeValue = obj.TempTestVectorSqrMagnitudeValue;
		if(tempTestVectorSqrMagnitudeValue != default(float))
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(15, global::ProtoBuf.WireType.Fixed32, writer);
			global::ProtoBuf.ProtoWriter.WriteSingle(tempTestVectorSqrMagnitudeValue, writer);
		}
		// From field 16 on, each tag needs two varint bytes. (16 << 3) | 0 = 128 does not fit in
		// seven bits and encodes as 0x80 0x01, whereas field 15 with Fixed32 gives (15 << 3) | 5 =
		// 125, which fits in one byte.
		int gameTimeSeconds = obj.GameTimeSeconds;
		if(gameTimeSeconds != default(int))
		{
			// WriteInt32 under the Variant wire type writes a negative value sign-extended to ten
			// bytes; zero has already been skipped by the test above.
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(16, global::ProtoBuf.WireType.Variant, writer);
			global::ProtoBuf.ProtoWriter.WriteInt32(gameTimeSeconds, writer);
		}
		int gameTimeMinutes = obj.GameTimeMinutes;
		if(gameTimeMinutes != default(int))
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(17, global::ProtoBuf.WireType.Variant, writer);
			global::ProtoBuf.ProtoWriter.WriteInt32(gameTimeMinutes, writer);
		}
		int gameTimeHours = obj.GameTimeHours;
		if(gameTimeHours != default(int))
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(18, global::ProtoBuf.WireType.Variant, writer);
			global::ProtoBuf.ProtoWriter.WriteInt32(gameTimeHours, writer);
		}
		int gameTimeDays = obj.GameTimeDays;
		if(gameTimeDays != default(int))
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(19, global::ProtoBuf.WireType.Variant, writer);
			global::ProtoBuf.ProtoWriter.WriteInt32(gameTimeDays, writer);
		}
		// The Fixed4X4 value is read into a local and written with no null or default test, so
		// field 20 appears in every FloatTestData record, even when the value holds only defaults.
		global::Apocalypse.NetClient.Models.Data.Fixed4X4 testFloatToFixedConversion1 = obj.TestFloatToFixedConversion1;
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(20, global::ProtoBuf.WireType.String, writer);
			// StartSubItem is given null instead of the value, unlike the reference-typed fields,
			// and WriteFixed4X4 writes the value's contents inside the bracket.
			global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
			WriteFixed4X4(testFloatToFixedConversion1, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
		}
		// Field 21 follows the same unconditional path as field 20.
		global::Apocalypse.NetClient.Models.Data.Fixed4X4 testFloatToFixedConversion2 = obj.TestFloatToFixedConversion2;
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(21, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
			WriteFixed4X4(testFloatToFixedConversion2, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
		}
		// A negative float takes the same five bytes as a positive one under Fixed32, because only
		// the sign bit differs.
		float testNegativeValue1 = obj.TestNegativeValue1;
		if(testNegativeValue1 != default(float))
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(22, global::ProtoBuf.WireType.Fixed32, writer);
			global::ProtoBuf.ProtoWriter.WriteSingle(testNegativeValue1, writer);
		}
		float testNegativeValue2 = obj.TestNegativeValue2;
		if(testNegativeValue2 != default(float))
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(23, global::ProtoBuf.WireType.Fixed32, writer);
			global::ProtoBuf.ProtoWriter.WriteSingle(testNegativeValue2, writer);
		}
		// Fields 24 to 27 are plain Fixed32 floats, each skipped when it equals zero.
		float testComplexFloatOperation1 = obj.TestComplexFloatOperation1;
		if(testComplexFloatOperation1 != default(float))
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(24, global::ProtoBuf.WireType.Fixed32, writer);
			global::ProtoBuf.ProtoWriter.WriteSingle(testComplexFloatOperation1, writer);
		}
		float testComplexFloatOperation2 = obj.TestComplexFloatOperation2;
		if(testComplexFloatOperation2 != default(float))
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(25, global::ProtoBuf.WireType.Fixed32, writer);
			global::ProtoBuf.ProtoWriter.WriteSingle(testComplexFloatOperation2, writer);
		}
		float testComplexFloatOperation3 = obj.TestComplexFloatOperation3;
		if(testComplexFloatOperation3 != default(float))
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(26, global::ProtoBuf.WireType.Fixed32, writer);
			global::ProtoBuf.ProtoWriter.WriteSingle(testComplexFloatOperation3, writer);
		}
		// Field 27 is the last one written. No terminator follows, so the end of the record is
		// marked only by the enclosing length prefix or the end of the stream.
		float testComplexFloatOperation4 = obj.TestComplexFloatOperation4;
		if(testComplexFloatOperation4 != default(float))
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(27, global::ProtoBuf.WireType.Fixed32, writer);
			global::ProtoBuf.ProtoWriter.WriteSingle(testComplexFloatOperation4, writer);
		}
	}
};
