/*
 * Converts several network message types to and from the protocol buffer wire format, using
 * protobuf-net's ProtoWriter and ProtoReader. Each Write method tags values with fixed field
 * numbers and wire types, and leaves out most fields that hold their default value. Each Read
 * method loops over field headers, dispatches on the field number and skips any number it does not
 * know. Read methods create the target object lazily and register it with the reader, so an empty
 * message still yields an instance. Nested types are framed with StartSubItem/EndSubItem pairs and
 * passed to the matching helper of this class, and repeated fields are appended to any array the
 * object already holds.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
public sealed partial class PacketSerializer : global::ProtoBuf.Meta.TypeModel {
	/// <summary>
	/// Builds a ModificatorItem, or merges into the one passed in; its only known field is 1, a
	/// repeated ModificationReference, and every other field number is skipped.
	/// </summary>
	private static global::Apocalypse.Services.Network.ModificatorItem ReadModificatorItem(global::Apocalypse.Services.Network.ModificatorItem obj, global::ProtoBuf.ProtoReader reader) {
		int field;
		// ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
		// loop.
		while ((field = reader.ReadFieldHeader()) > 0) {
			if (field == 1)
			{
				// The object is created on the first header and registered with NoteObject at
				// once, before any nested content is read.
				if (obj == null)
				{
					obj = new global::Apocalypse.Services.Network.ModificatorItem();
					global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				// The existing array is kept so that newly read items are appended to it rather
				// than replacing it, which gives protobuf's merge behaviour for repeated fields.
				global::Apocalypse.Services.Network.ModificationReference[] modifications = obj.Modifications;
				global::Apocalypse.Services.Network.ModificationReference[] value;
				List<global::Apocalypse.Services.Network.ModificationReference> list = new List<global::Apocalypse.Services.Network.ModificationReference>();
				int fieldNumber = reader.FieldNumber;
				// Each element is its own length-delimited sub-message. The loop keeps consuming
				// while the next header has the same field number, so a run of consecutive field-1
				// entries is read in one pass. Entries of the same field that are split by other
				// fields are read in later passes and appended in turn.
				do
				{
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
					// Passing null makes ReadModificationReference create a new instance for each
					// element instead of merging them into one.
					global::Apocalypse.Services.Network.ModificationReference item = PacketSerializer.ReadModificationReference(null, reader);
					global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
					list.Add(item);
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				int existingCount;
				if (modifications != null)
				{
					existingCount = modifications.Length;
				}
				else
				{
					existingCount = 0;
				}
				// Example: an existing array of 2 plus 3 newly read items gives a 5-element array,
				// with the old items at indexes 0 and 1 and the new ones at 2 through 4.
				value = new global::Apocalypse.Services.Network.ModificationReference[existingCount + list.Count];
				if (existingCount != 0)
				{
					modifications.CopyTo(value, 0);
				}
				// The new items are copied after the old ones, so the final array keeps the order
				// in which they arrived on the wire.
				list.CopyTo(value, existingCount);
				if (value != null)
				{
					obj.Modifications = value;
				}
			}
			else
			{
				// Unknown field numbers are skipped, but the object is still created, so the
				// result is not null even when only unrecognised fields arrive.
				if (obj == null)
				{
					obj = new global::Apocalypse.Services.Network.ModificatorItem();
					global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				reader.SkipField();
			}
		}
		// Reached when the message had no fields at all; an empty payload still produces a
		// default-constructed instance.
		if (obj == null)
		{
			obj = new global::Apocalypse.Services.Network.ModificatorItem();
			global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Writes a Modification's four fields. obj must not be null, because GetType is called on it
	/// first.
	/// </summary>
	private static void WriteModification(global::Apocalypse.Services.Network.Modification obj, global::ProtoBuf.ProtoWriter writer) {
		// Only the exact Modification type is accepted. Any derived type raises through
		// ThrowUnexpectedSubtype, because this writer has no field numbers for subtype data.
		if (obj.GetType() != typeof(global::Apocalypse.Services.Network.Modification))
		{
			global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.Modification), obj.GetType());
		}
		// A null name is omitted. On reading, a missing field 1 leaves Name as the constructor set
		// it.
		string name = obj.Name;
		if (name != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.ProtoWriter.WriteString(name, writer);
		}
		// Zero is the protobuf default and is not written, so a Level of 0 and a missing field
		// read back the same way.
		int level = obj.Level;
		if (level != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
			global::ProtoBuf.ProtoWriter.WriteInt32(level, writer);
		}
		global::Apocalypse.Services.Network.ParameterType parameter = obj.Parameter;
		// The enum is written as its integer value, and only 1 to 13 reach the wire here. Any
		// value outside 0 to 13 raises through ThrowEnumException instead of writing a number.
		if (parameter != (global::Apocalypse.Services.Network.ParameterType)0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer);
			if (parameter == (global::Apocalypse.Services.Network.ParameterType)0)
			{
				global::ProtoBuf.ProtoWriter.WriteInt32(0, writer);
			}
			else if (parameter == (global::Apocalypse.Services.Network.ParameterType)1)
			{
				global::ProtoBuf.ProtoWriter.WriteInt32(1, writer);
			}
			else if (parameter == (global::Apocalypse.Services.Network.ParameterType)2)
			{
				global::ProtoBuf.ProtoWriter.WriteInt32(2, writer);
			}
			else if (parameter == (global::Apocalypse.Services.Network.ParameterType)3)
			{
				global::ProtoBuf.ProtoWriter.WriteInt32(3, writer);
			}
			else if (parameter == (global::Apocalypse.Services.Network.ParameterType)4)
			{
				global::ProtoBuf.ProtoWriter.WriteInt32(4, writer);
			}
			else if (parameter == (global::Apocalypse.Services.Network.ParameterType)5)
			{
				global::ProtoBuf.ProtoWriter.WriteInt32(5, writer);
			}
			else if (parameter == (global::Apocalypse.Services.Network.ParameterType)6)
			{
				global::ProtoBuf.ProtoWriter.WriteInt32(6, writer);
			}
			else if (parameter == (global::Apocalypse.Services.Network.ParameterType)7)
			{
				global::ProtoBuf.ProtoWriter.WriteInt32(7, writer);
			}
			else if (parameter == (global::Apocalypse.Services.Network.ParameterType)8)
			{
				global::ProtoBuf.ProtoWriter.WriteInt32(8, writer);
			}
			else if (parameter == (global::Apocalypse.Services.Network.ParameterType)9)
			{
				global::ProtoBuf.ProtoWriter.WriteInt32(9, writer);
			}
			else if (parameter == (global::Apocalypse.Services.Network.ParameterType)10)
			{
				global::ProtoBuf.ProtoWriter.WriteInt32(10, writer);
			}
			else if (parameter == (global::Apocalypse.Services.Network.ParameterType)11)
			{
				global::ProtoBuf.ProtoWriter.WriteInt32(11, writer);
			}
			else if (parameter == (global::Apocalypse.Services.Network.ParameterType)12)
			{
				global::ProtoBuf.ProtoWriter.WriteInt32(12, writer);
			}
			else if (parameter == (global::Apocalypse.Services.Network.ParameterType)13)
			{
				global::ProtoBuf.ProtoWriter.WriteInt32(13, writer);
			}
			else
			{
				global::ProtoBuf.ProtoWriter.ThrowEnumException(writer, parameter);
			}
		}
		// Written as a fixed 4-byte float. The != 0f test is also false for negative zero, so -0
		// is omitted, while NaN compares unequal and is written.
		float value = obj.Value;
		if (value != 0f)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Fixed32, writer);
			global::ProtoBuf.ProtoWriter.WriteSingle(value, writer);
		}
	}

	/// <summary>
	/// Fills a Modification or merges into one. A field that arrives more than once overwrites the
	/// earlier value, because each scalar branch assigns directly.
	/// </summary>
	private static global::Apocalypse.Services.Network.Modification ReadModification(global::Apocalypse.Services.Network.Modification obj, global::ProtoBuf.ProtoReader reader) {
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field == 1)
			{
				if (obj == null)
				{
					obj = new global::Apocalypse.Services.Network.Modification();
					global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				// Only a non-null string is assigned, so an existing Name is kept unless one is
				// read.
				string text = reader.ReadString();
				if (text != null)
				{
					obj.Name = text;
				}
			}
			else if (field == 2)
			{
				if (obj == null)
				{
					obj = new global::Apocalypse.Services.Network.Modification();
					global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				obj.Level = reader.ReadInt32();
			}
			else if (field == 3)
			{
				if (obj == null)
				{
					obj = new global::Apocalypse.Services.Network.Modification();
					global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				// The raw varint is mapped back to ParameterType only for 0 to 13, the same range
				// the writer accepts; for example, a raw 14 goes to ThrowEnumException.
				int rawValue = reader.ReadInt32();
				global::Apocalypse.Services.Network.ParameterType parameter;
				if (rawValue == 0)
				{
					parameter = (global::Apocalypse.Services.Network.ParameterType)0;
				}
				else if (rawValue == 1)
				{
					parameter = (global::Apocalypse.Services.Network.ParameterType)1;
				}
				else if (rawValue == 2)
				{
					parameter = (global::Apocalypse.Services.Network.ParameterType)2;
				}
				else if (rawValue == 3)
				{
					parameter = (global::Apocalypse.Services.Network.ParameterType)3;
				}
				else if (rawValue == 4)
				{
					parameter = (global::Apocalypse.Services.Network.ParameterType)4;
				}
				else if (rawValue == 5)
				{
					parameter = (global::Apocalypse.Services.Network.ParameterType)5;
				}
				else if (rawValue == 6)
				{
					parameter = (global::Apocalypse.Services.Network.ParameterType)6;
				}
				else if (rawValue == 7)
				{
					parameter = (global::Apocalypse.Services.Network.ParameterType)7;
				}
				else if (rawValue == 8)
				{
					parameter = (global::Apocalypse.Services.Network.ParameterType)8;
				}
				else if (rawValue == 9)
				{
					parameter = (global::Apocalypse.Services.Network.ParameterType)9;
				}
				else if (rawValue == 10)
				{
					parameter = (global::Apocalypse.Services.Network.ParameterType)10;
				}
				else if (rawValue == 11)
				{
					parameter = (global::Apocalypse.Services.Network.ParameterType)11;
				}
				else if (rawValue == 12)
				{
					parameter = (global::Apocalypse.Services.Network.ParameterType)12;
				}
				else if (rawValue == 13)
				{
					parameter = (global::Apocalypse.Services.Network.ParameterType)13;
				}
				else
				{
					reader.ThrowEnumException(typeof(global::Apocalypse.Services.Network.ParameterType), rawValue);
					// Gives parameter a value on the throwing path, so the variable is definitely
					// assigned under C# rules before the assignment below.
					parameter = default(global::Apocalypse.Services.Network.ParameterType);
				}
				obj.Parameter = parameter;
			}
			else if (field == 4)
			{
				if (obj == null)
				{
					obj = new global::Apocalypse.Services.Network.Modification();
					global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				// Read as a 4-byte float, which matches the Fixed32 wire type the writer uses for
				// field 4.
				obj.Value = reader.ReadSingle();
			}
			else
			{
				if (obj == null)
				{
					obj = new global::Apocalypse.Services.Network.Modification();
					global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				reader.SkipField();
			}
		}
		if (obj == null)
		{
			obj = new global::Apocalypse.Services.Network.Modification();
			global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Writes Armor's three float properties as fields 1 to 3, each as a fixed 4-byte value. Only
	/// the exact Armor type is accepted, and any value of zero is left out.
	/// </summary>
	private static void WriteArmor(global::Apocalypse.Services.Network.Armor obj, global::ProtoBuf.ProtoWriter writer) {
		if (obj.GetType() != typeof(global::Apocalypse.Services.Network.Armor))
		{
			global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.Armor), obj.GetType());
		}
		float damageReduction = obj.DamageReduction;
		if (damageReduction != 0f)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Fixed32, writer);
			global::ProtoBuf.ProtoWriter.WriteSingle(damageReduction, writer);
		}
		float dodgeChance = obj.DodgeChance;
		if (dodgeChance != 0f)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Fixed32, writer);
			global::ProtoBuf.ProtoWriter.WriteSingle(dodgeChance, writer);
		}
		float shieldValue = obj.ShieldValue;
		if (shieldValue != 0f)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Fixed32, writer);
			global::ProtoBuf.ProtoWriter.WriteSingle(shieldValue, writer);
		}
	}

	/// <summary>
	/// Reads fields 1 to 3 into Armor's float properties. A field that is absent keeps the value
	/// the object already had, or its constructor value.
	/// </summary>
	private static global::Apocalypse.Services.Network.Armor ReadArmor(global::Apocalypse.Services.Network.Armor obj, global::ProtoBuf.ProtoReader reader) {
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field == 1)
			{
				if (obj == null)
				{
					obj = new global::Apocalypse.Services.Network.Armor();
					global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				obj.DamageReduction = reader.ReadSingle();
			}
			else if (field == 2)
			{
				if (obj == null)
				{
					obj = new global::Apocalypse.Services.Network.Armor();
					global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				obj.DodgeChance = reader.ReadSingle();
			}
			else if (field == 3)
			{
				if (obj == null)
				{
					obj = new global::Apocalypse.Services.Network.Armor();
					global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				obj.ShieldValue = reader.ReadSingle();
			}
			else
			{
				if (obj == null)
				{
					obj = new global::Apocalypse.Services.Network.Armor();
					global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				reader.SkipField();
			}
		}
		if (obj == null)
		{
			obj = new global::Apocalypse.Services.Network.Armor();
			global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Writes an EntityUpgrade as fields 1 to 4: an id string, a level, repeated modification
	/// references and an optional cost sub-message.
	/// </summary>
	private static void WriteEntityUpgrade(global::Apocalypse.Services.Network.EntityUpgrade obj, global::ProtoBuf.ProtoWriter writer) {
		if (obj.GetType() != typeof(global::Apocalypse.Services.Network.EntityUpgrade))
		{
			global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.EntityUpgrade), obj.GetType());
		}
		string enitiyId = obj.EnitiyId;
		if (enitiyId != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.ProtoWriter.WriteString(enitiyId, writer);
		}
		int level = obj.Level;
		if (level != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
			global::ProtoBuf.ProtoWriter.WriteInt32(level, writer);
		}
		global::Apocalypse.Services.Network.ModificationReference[] modifications = obj.Modifications;
		// A null array writes nothing for field 3, and the reader then leaves Modifications at
		// whatever the object already held.
		if (modifications != null)
		{
			global::Apocalypse.Services.Network.ModificationReference[] array = modifications;
			// Each element goes out as its own field-3 entry, framed as a length-delimited
			// sub-item. Null elements are skipped, so an array of 3 with one null reads back as 2
			// elements.
			for (int i = 0; i < array.Length; i++)
			{
				global::Apocalypse.Services.Network.ModificationReference modificationReference = array[i];
				if (modificationReference != null)
				{
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, writer);
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(modificationReference, writer);
					PacketSerializer.WriteModificationReference(modificationReference, writer);
					global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
				}
			}
		}
		global::Apocalypse.Services.Network.PlayerResources cost = obj.Cost;
		if (cost != null)
		{
			// Cost is nested the same way, with WritePlayerResources writing its body between
			// StartSubItem and EndSubItem.
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token2 = global::ProtoBuf.ProtoWriter.StartSubItem(cost, writer);
			PacketSerializer.WritePlayerResources(cost, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token2, writer);
		}
	}

	/// <summary>
	/// Reads an EntityUpgrade. Field 3 uses the same append-to-existing-array logic as
	/// ReadModificatorItem, and field 4 merges into the current Cost.
	/// </summary>
	private static global::Apocalypse.Services.Network.EntityUpgrade ReadEntityUpgrade(global::Apocalypse.Services.Network.EntityUpgrade obj, global::ProtoBuf.ProtoReader reader) {
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (field == 1)
			{
				if (obj == null)
				{
					obj = new global::Apocalypse.Services.Network.EntityUpgrade();
					global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				string text = reader.ReadString();
				if (text != null)
				{
					obj.EnitiyId = text;
				}
			}
			else if (field == 2)
			{
				if (obj == null)
				{
					obj = new global::Apocalypse.Services.Network.EntityUpgrade();
					global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				obj.Level = reader.ReadInt32();
			}
			else if (field == 3)
			{
				if (obj == null)
				{
					obj = new global::Apocalypse.Services.Network.EntityUpgrade();
					global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				global::Apocalypse.Services.Network.ModificationReference[] modifications = obj.Modifications;
				global::Apocalypse.Services.Network.ModificationReference[] value;
				List<global::Apocalypse.Services.Network.ModificationReference> list = new List<global::Apocalypse.Services.Network.ModificationReference>();
				// Consecutive field-3 entries are collected in one pass and appended after any
				// existing elements; for example, 1 existing element plus 2 read gives 3.
				int fieldNumber = reader.FieldNumber;
				do
				{
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(reader);
					global::Apocalypse.Services.Network.ModificationReference item = PacketSerializer.ReadModificationReference(null, reader);
					global::ProtoBuf.ProtoReader.EndSubItem(token, reader);
					list.Add(item);
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				int existingCount;
				if (modifications != null)
				{
					existingCount = modifications.Length;
				}
				else
				{
					existingCount = 0;
				}
				value = new global::Apocalypse.Services.Network.ModificationReference[existingCount + list.Count];
				if (existingCount != 0)
				{
					modifications.CopyTo(value, 0);
				}
				list.CopyTo(value, existingCount);
				if (value != null)
				{
					obj.Modifications = value;
				}
			}
			else if (field == 4)
			{
				if (obj == null)
				{
					obj = new global::Apocalypse.Services.Network.EntityUpgrade();
					global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				// The existing Cost is passed to ReadPlayerResources, so a second field-4 entry
				// merges into the first instead of replacing it. Cost is reassigned only when the
				// helper returns an object.
				global::Apocalypse.Services.Network.PlayerResources cost = obj.Cost;
				global::ProtoBuf.SubItemToken token2 = global::ProtoBuf.ProtoReader.StartSubItem(reader);
				global::Apocalypse.Services.Network.PlayerResources playerResources = PacketSerializer.ReadPlayerResources(cost, reader);
				global::ProtoBuf.ProtoReader.EndSubItem(token2, reader);
				if (playerResources != null)
				{
					obj.Cost = playerResources;
				}
			}
			else
			{
				if (obj == null)
				{
					obj = new global::Apocalypse.Services.Network.EntityUpgrade();
					global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
				}
				reader.SkipField();
			}
		}
		if (obj == null)
		{
			obj = new global::Apocalypse.Services.Network.EntityUpgrade();
			global::ProtoBuf.ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Writes a GameEntityData or one of the six listed subtypes. A subtype's own data is nested
	/// under a field from 100 to 105, ahead of the shared base fields 1 to 9, which are written for
	/// every accepted type.
	/// </summary>
	private static void WriteGameEntityData(global::Apocalypse.Services.Network.GameEntityData obj, global::ProtoBuf.ProtoWriter writer) {
		global::Apocalypse.Services.Network.ActivatableMechanismData activatableMechanismData = obj as global::Apocalypse.Services.Network.ActivatableMechanismData;
		// The first matching is-check wins, so a class that derives from one of these types is
		// written under the earlier field number by that type's helper.
		if (obj is global::Apocalypse.Services.Network.ActivatableMechanismData)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(100, global::ProtoBuf.WireType.String, writer);
			// The subtype's fields are framed as a separate length-delimited sub-item inside this
			// message, under their own field number.
			global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
			PacketSerializer.WriteActivatableMechanismData(activatableMechanismData, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
		}
		else
		{
			global::Apocalypse.Services.Network.ActivatorContainerData activatorContainerData = obj as global::Apocalypse.Services.Network.ActivatorContainerData;
			if (obj is global::Apocalypse.Services.Network.ActivatorContainerData)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(101, global::ProtoBuf.WireType.String, writer);
				global::ProtoBuf.SubItemToken token2 = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
				PacketSerializer.WriteActivatorContainerData(activatorContainerData, writer);
				global::ProtoBuf.ProtoWriter.EndSubItem(token2, writer);
			}
			else
			{
				global::Apocalypse.Services.Network.CropContainerData cropContainerData = obj as global::Apocalypse.Services.Network.CropContainerData;
				if (obj is global::Apocalypse.Services.Network.CropContainerData)
				{
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(102, global::ProtoBuf.WireType.String, writer);
					global::ProtoBuf.SubItemToken token3 = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
					PacketSerializer.WriteCropContainerData(cropContainerData, writer);
					global::ProtoBuf.ProtoWriter.EndSubItem(token3, writer);
				}
				else
				{
					global::Apocalypse.Services.Network.PowerupPlaceData powerupPlaceData = obj as global::Apocalypse.Services.Network.PowerupPlaceData;
					if (obj is global::Apocalypse.Services.Network.PowerupPlaceData)
					{
						global::ProtoBuf.ProtoWriter.WriteFieldHeader(103, global::ProtoBuf.WireType.String, writer);
						global::ProtoBuf.SubItemToken token4 = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
						PacketSerializer.WritePowerupPlaceData(powerupPlaceData, writer);
						global::ProtoBuf.ProtoWriter.EndSubItem(token4, writer);
					}
					else
					{
						global::Apocalypse.Services.Network.PowerupSpawnData powerupSpawnData = obj as global::Apocalypse.Services.Network.PowerupSpawnData;
						if (obj is global::Apocalypse.Services.Network.PowerupSpawnData)
						{
							global::ProtoBuf.ProtoWriter.WriteFieldHeader(104, global::ProtoBuf.WireType.String, writer);
							global::ProtoBuf.SubItemToken token5 = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
							PacketSerializer.WritePowerupSpawnData(powerupSpawnData, writer);
							global::ProtoBuf.ProtoWriter.EndSubItem(token5, writer);
						}
						else
						{
							global::Apocalypse.Services.Network.UnitEntityData unitEntityData = obj as global::Apocalypse.Services.Network.UnitEntityData;
							if (obj is global::Apocalypse.Services.Network.UnitEntityData)
							{
								global::ProtoBuf.ProtoWriter.WriteFieldHeader(105, global::ProtoBuf.WireType.String, writer);
								global::ProtoBuf.SubItemToken token6 = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
								PacketSerializer.WriteUnitEntityData(unitEntityData, writer);
								global::ProtoBuf.ProtoWriter.EndSubItem(token6, writer);
							}
							else
							{
								// Reached only when none of the six subtypes matched; any type
								// other than exactly GameEntityData then raises through
								// ThrowUnexpectedSubtype.
								if (obj.GetType() != typeof(global::Apocalypse.Services.Network.GameEntityData))
								{
									global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.GameEntityData), obj.GetType());
								}
							}
						}
					}
				}
			}
		}
		string armorInstanceId = obj.ArmorInstanceId;
		if (armorInstanceId != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.ProtoWriter.WriteString(armorInstanceId, writer);
		}
		// Hitpoints are written on every call with no default check, so field 2 is always present.
		global::Apocalypse.NetClient.Models.Data.Fixed4X4 hitpoints = obj.Hitpoints;
		global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
		global::ProtoBuf.SubItemToken token7 = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
		PacketSerializer.WriteFixed4X4(hitpoints, writer);
		global::ProtoBuf.ProtoWriter.EndSubItem(token7, writer);
		global::Apocalypse.NetClient.Models.Data.Float3 position = obj.Position;
		if (position != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token8 = global::ProtoBuf.ProtoWriter.StartSubItem(position, writer);
			// Position is written through WriteATransportObject, and only when it is not null.
			PacketSerializer.WriteATransportObject(position, writer);
			global::ProtoBuf.ProtoWriter.EndSubItem(token8, writer);
		}
		// Booleans are written only when true; false is the default and is omitted.
		bool isAlive = obj.IsAlive;
		if (isAlive)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, writer);
			global::ProtoBuf.ProtoWriter.WriteBoolean(isAlive, writer);
		}
		bool isVisibleInAttackCommands = obj.IsVisibleInAttackCommands;
		if (isVisibleInAttackCommands)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, writer);
			global::ProtoBuf.ProtoWriter.WriteBoolean(isVisibleInAttackCommands, writer);
		}
		// Like Hitpoints, MaxHitpoints is written unconditionally, as a field-6 sub-message.
		global::Apocalypse.NetClient.Models.Data.Fixed4X4 maxHitpoints = obj.MaxHitpoints;
		global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.String, writer);
		global::ProtoBuf.SubItemToken token9 = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
		PacketSerializer.WriteFixed4X4(maxHitpoints, writer);
		global::ProtoBuf.ProtoWriter.EndSubItem(token9, writer);
		float weight = obj.Weight;
		if (weight != 0f)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.Fixed32, writer);
			global::ProtoBuf.ProtoWriter.WriteSingle(weight, writer);
		}
		bool hasManualVisibility = obj.HasManualVisibility;
		if (hasManualVisibility)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.Variant, writer);
			global::ProtoBuf.ProtoWriter.WriteBoolean(hasManualVisibility, writer);
		}
		// Radius follows the same rule as Weight, which leaves out zero; fields 7 and 9 are both
		// fixed 4-byte floats.
		float radius = obj.Radius;
		if (radius != 0f)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.Fixed32, writer);
			global::ProtoBuf.ProtoWriter.WriteSingle(radius, writer);
		}
	}
}
