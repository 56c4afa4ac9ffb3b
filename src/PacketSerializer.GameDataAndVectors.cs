/*
 * Converts a few small vector types, a pair of Fixed4X4 matrices and the AGameData family to and
 * from protobuf wire data by hand, with one Write and one Read method per type. Writers put each
 * field behind its field number and wire type, leave out numeric zeros, and nest child objects as
 * length-delimited sub-items. Each sub-item is opened with StartSubItem and closed with EndSubItem
 * before the next field begins. Readers loop over field headers until the current message ends,
 * create the target object only when it is needed, register it with NoteObject, and merge into any
 * instance passed in. AGameData is handled as a base type whose concrete subtype is given by the
 * field number of its nested sub-item (100 to 109 and 111).
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;

/// <summary>Auto-generated serializer for network packets.</summary>
public sealed partial class PacketSerializer : TypeModel
{
	/// <summary>
	/// Writes X as field 1 and Y as field 2, each as a 4-byte Fixed32 float, and a zero component
	/// writes nothing. For example, Float2(0, 0) produces an empty message and Float2(1.5, 0)
	/// produces only field 1.
	/// </summary>
	private static void WriteFloat2(Apocalypse.NetClient.Models.Data.Float2 value, ProtoWriter writer)
	{
		// Only exact Float2 instances are written; a derived runtime type is passed to
		// ThrowUnexpectedSubtype because this writer knows only the two Float2 fields.
		if (value.GetType() != typeof(Apocalypse.NetClient.Models.Data.Float2))
		{
			ThrowUnexpectedSubtype(typeof(Apocalypse.NetClient.Models.Data.Float2), value.GetType());
		}
		float num = value.X;
		// The != test treats -0f as equal to 0f, so negative zero is not written and reads back as
		// the reader's default. NaN compares unequal to zero, so it is written.
		if (num != 0f)
		{
			ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Fixed32, writer);
			ProtoWriter.WriteSingle(num, writer);
		}
		float num2 = value.Y;
		if (num2 != 0f)
		{
			ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Fixed32, writer);
			ProtoWriter.WriteSingle(num2, writer);
		}
	}

	/// <summary>
	/// Fills the given Float2, or a new one when null, and returns a non-null instance on every
	/// path through the method. Fields the wire omits keep their current value, and the writer
	/// omits zeros. So merging data whose X was 0 into an instance holding X = 3 leaves X at 3.
	/// </summary>
	private static Apocalypse.NetClient.Models.Data.Float2 ReadFloat2(Apocalypse.NetClient.Models.Data.Float2 value, ProtoReader reader)
	{
		int num;
		// ReadFieldHeader yields a positive field number for each field and zero when the current
		// message or sub-item ends, which stops the loop. Fields may arrive in any order, and a
		// repeated number overwrites the earlier value.
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			case 1:
				// The instance is created at the first field and registered with NoteObject before
				// any value is stored on it, so the reader knows the object while its fields are
				// still being filled.
				if (value == null)
				{
					global::Apocalypse.NetClient.Models.Data.Float2 obj = new global::Apocalypse.NetClient.Models.Data.Float2();
					ProtoReader.NoteObject(obj, reader);
					value = obj;
				}
				value.X = reader.ReadSingle();
				continue;
			case 2:
				if (value == null)
				{
					global::Apocalypse.NetClient.Models.Data.Float2 obj2 = new global::Apocalypse.NetClient.Models.Data.Float2();
					ProtoReader.NoteObject(obj2, reader);
					value = obj2;
				}
				value.Y = reader.ReadSingle();
				continue;
			// Unknown field numbers still cause the instance to be created. SkipField then
			// discards that field's payload according to its wire type, so data carrying extra
			// field numbers still reads.
			default:
				if (value == null)
				{
					global::Apocalypse.NetClient.Models.Data.Float2 obj3 = new global::Apocalypse.NetClient.Models.Data.Float2();
					ProtoReader.NoteObject(obj3, reader);
					value = obj3;
				}
				reader.SkipField();
				continue;
			}
		}
		// An empty message with no instance passed in yields a fresh, registered Float2 with
		// default components.
		if (value == null)
		{
			global::Apocalypse.NetClient.Models.Data.Float2 obj4 = new global::Apocalypse.NetClient.Models.Data.Float2();
			ProtoReader.NoteObject(obj4, reader);
			return obj4;
		}
		return value;
	}

	/// <summary>
	/// Writes X as field 1 and Y as field 2, each as a nested message produced by WriteFixed4X4.
	/// Unlike the vector writers, both fields are emitted every time, with no default check.
	/// </summary>
	private static void WritePairFixed4X4(Apocalypse.NetClient.Models.Data.PairFixed4X4 value, ProtoWriter writer)
	{
		if (value.GetType() != typeof(Apocalypse.NetClient.Models.Data.PairFixed4X4))
		{
			ThrowUnexpectedSubtype(typeof(Apocalypse.NetClient.Models.Data.PairFixed4X4), value.GetType());
		}
		global::Apocalypse.NetClient.Models.Data.Fixed4X4 x = value.X;
		// WireType.String is protobuf's length-delimited wire type, used here for a nested message
		// rather than text.
		ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
		// StartSubItem opens a length-prefixed sub-message whose length is settled by EndSubItem
		// after WriteFixed4X4 has written the body. Each token must be closed before the next
		// field header is written.
		global::ProtoBuf.SubItemToken token = ProtoWriter.StartSubItem(null, writer);
		WriteFixed4X4(x, writer);
		ProtoWriter.EndSubItem(token, writer);
		global::Apocalypse.NetClient.Models.Data.Fixed4X4 y = value.Y;
		ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
		token = ProtoWriter.StartSubItem(null, writer);
		WriteFixed4X4(y, writer);
		ProtoWriter.EndSubItem(token, writer);
	}

	/// <summary>
	/// Reads fields 1 and 2 as nested Fixed4X4 messages into the given pair, or a new registered
	/// one, and returns a non-null instance when the loop completes.
	/// </summary>
	private static Apocalypse.NetClient.Models.Data.PairFixed4X4 ReadPairFixed4X4(Apocalypse.NetClient.Models.Data.PairFixed4X4 value, ProtoReader reader)
	{
		int num;
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			case 1:
			{
				if (value == null)
				{
					global::Apocalypse.NetClient.Models.Data.PairFixed4X4 obj = new global::Apocalypse.NetClient.Models.Data.PairFixed4X4();
					ProtoReader.NoteObject(obj, reader);
					value = obj;
				}
				// The current X is passed to ReadFixed4X4 so that a repeated field 1 merges into
				// the existing matrix. The result is assigned back, as with the other readers
				// here, whose return value is the instance to keep.
				global::Apocalypse.NetClient.Models.Data.Fixed4X4 x = value.X;
				// The token bounds the nested read, so ReadFixed4X4's own header loop stops at the
				// end of the matrix bytes. EndSubItem then returns the reader to the pair's
				// fields.
				global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(reader);
				global::Apocalypse.NetClient.Models.Data.Fixed4X4 obj2 = ReadFixed4X4(x, reader);
				ProtoReader.EndSubItem(token, reader);
				value.X = obj2;
				continue;
			}
			case 2:
			{
				if (value == null)
				{
					global::Apocalypse.NetClient.Models.Data.PairFixed4X4 obj3 = new global::Apocalypse.NetClient.Models.Data.PairFixed4X4();
					ProtoReader.NoteObject(obj3, reader);
					value = obj3;
				}
				global::Apocalypse.NetClient.Models.Data.Fixed4X4 y = value.Y;
				global::ProtoBuf.SubItemToken token2 = ProtoReader.StartSubItem(reader);
				global::Apocalypse.NetClient.Models.Data.Fixed4X4 obj4 = ReadFixed4X4(y, reader);
				ProtoReader.EndSubItem(token2, reader);
				value.Y = obj4;
				continue;
			}
			default:
				if (value == null)
				{
					global::Apocalypse.NetClient.Models.Data.PairFixed4X4 obj5 = new global::Apocalypse.NetClient.Models.Data.PairFixed4X4();
					ProtoReader.NoteObject(obj5, reader);
					value = obj5;
				}
				reader.SkipField();
				continue;
			}
		}
		if (value == null)
		{
			global::Apocalypse.NetClient.Models.Data.PairFixed4X4 obj6 = new global::Apocalypse.NetClient.Models.Data.PairFixed4X4();
			ProtoReader.NoteObject(obj6, reader);
			return obj6;
		}
		return value;
	}

	/// <summary>
	/// Writes X, Y and Z as fields 1 to 3 in varint form, skipping zeros. For example, Int3(5, 0,
	/// -1) writes field 1 holding 5 in one byte and field 3 holding -1. WriteInt32 sign-extends
	/// negative values to 64 bits, so -1 takes ten bytes.
	/// </summary>
	private static void WriteInt3(Apocalypse.NetClient.Models.Data.Int3 value, ProtoWriter writer)
	{
		if (value.GetType() != typeof(Apocalypse.NetClient.Models.Data.Int3))
		{
			ThrowUnexpectedSubtype(typeof(Apocalypse.NetClient.Models.Data.Int3), value.GetType());
		}
		int num = value.X;
		if (num != 0)
		{
			// Variant is the varint wire type, where small non-negative values are short and any
			// negative Int32 component is always ten bytes.
			ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
			ProtoWriter.WriteInt32(num, writer);
		}
		int num2 = value.Y;
		if (num2 != 0)
		{
			ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
			ProtoWriter.WriteInt32(num2, writer);
		}
		int num3 = value.Z;
		if (num3 != 0)
		{
			ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer);
			ProtoWriter.WriteInt32(num3, writer);
		}
	}

	/// <summary>
	/// Follows the same lazy-create, note and merge pattern as ReadFloat2, reading each of fields 1
	/// to 3 with ReadInt32. A missing field leaves that component as it was, which is its default
	/// only on a freshly created Int3.
	/// </summary>
	private static Apocalypse.NetClient.Models.Data.Int3 ReadInt3(Apocalypse.NetClient.Models.Data.Int3 value, ProtoReader reader)
	{
		int num;
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			case 1:
				if (value == null)
				{
					global::Apocalypse.NetClient.Models.Data.Int3 obj = new global::Apocalypse.NetClient.Models.Data.Int3();
					ProtoReader.NoteObject(obj, reader);
					value = obj;
				}
				value.X = reader.ReadInt32();
				continue;
			case 2:
				if (value == null)
				{
					global::Apocalypse.NetClient.Models.Data.Int3 obj2 = new global::Apocalypse.NetClient.Models.Data.Int3();
					ProtoReader.NoteObject(obj2, reader);
					value = obj2;
				}
				value.Y = reader.ReadInt32();
				continue;
			case 3:
				if (value == null)
				{
					global::Apocalypse.NetClient.Models.Data.Int3 obj3 = new global::Apocalypse.NetClient.Models.Data.Int3();
					ProtoReader.NoteObject(obj3, reader);
					value = obj3;
				}
				value.Z = reader.ReadInt32();
				continue;
			default:
				if (value == null)
				{
					global::Apocalypse.NetClient.Models.Data.Int3 obj4 = new global::Apocalypse.NetClient.Models.Data.Int3();
					ProtoReader.NoteObject(obj4, reader);
					value = obj4;
				}
				reader.SkipField();
				continue;
			}
		}
		if (value == null)
		{
			global::Apocalypse.NetClient.Models.Data.Int3 obj5 = new global::Apocalypse.NetClient.Models.Data.Int3();
			ProtoReader.NoteObject(obj5, reader);
			return obj5;
		}
		return value;
	}

	/// <summary>
	/// Float3 counterpart of WriteFloat2: X, Y and Z go to fields 1 to 3 as Fixed32, and each zero,
	/// including -0f, is left out. So Float3(0, 2, 0) writes a single header plus four bytes for
	/// field 2.
	/// </summary>
	private static void WriteFloat3(Apocalypse.NetClient.Models.Data.Float3 value, ProtoWriter writer)
	{
		if (value.GetType() != typeof(Apocalypse.NetClient.Models.Data.Float3))
		{
			ThrowUnexpectedSubtype(typeof(Apocalypse.NetClient.Models.Data.Float3), value.GetType());
		}
		float num = value.X;
		if (num != 0f)
		{
			ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Fixed32, writer);
			ProtoWriter.WriteSingle(num, writer);
		}
		float num2 = value.Y;
		if (num2 != 0f)
		{
			ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Fixed32, writer);
			ProtoWriter.WriteSingle(num2, writer);
		}
		float num3 = value.Z;
		if (num3 != 0f)
		{
			ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Fixed32, writer);
			ProtoWriter.WriteSingle(num3, writer);
		}
	}

	/// <summary>
	/// Reads fields 1 to 3 as single-precision floats and skips unknown numbers. Returns the
	/// passed-in Float3 with those fields updated, or a new registered one if none was given.
	/// </summary>
	private static Apocalypse.NetClient.Models.Data.Float3 ReadFloat3(Apocalypse.NetClient.Models.Data.Float3 value, ProtoReader reader)
	{
		int num;
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			case 1:
				if (value == null)
				{
					global::Apocalypse.NetClient.Models.Data.Float3 obj = new global::Apocalypse.NetClient.Models.Data.Float3();
					ProtoReader.NoteObject(obj, reader);
					value = obj;
				}
				value.X = reader.ReadSingle();
				continue;
			case 2:
				if (value == null)
				{
					global::Apocalypse.NetClient.Models.Data.Float3 obj2 = new global::Apocalypse.NetClient.Models.Data.Float3();
					ProtoReader.NoteObject(obj2, reader);
					value = obj2;
				}
				value.Y = reader.ReadSingle();
				continue;
			case 3:
				if (value == null)
				{
					global::Apocalypse.NetClient.Models.Data.Float3 obj3 = new global::Apocalypse.NetClient.Models.Data.Float3();
					ProtoReader.NoteObject(obj3, reader);
					value = obj3;
				}
				value.Z = reader.ReadSingle();
				continue;
			default:
				if (value == null)
				{
					global::Apocalypse.NetClient.Models.Data.Float3 obj4 = new global::Apocalypse.NetClient.Models.Data.Float3();
					ProtoReader.NoteObject(obj4, reader);
					value = obj4;
				}
				reader.SkipField();
				continue;
			}
		}
		if (value == null)
		{
			global::Apocalypse.NetClient.Models.Data.Float3 obj5 = new global::Apocalypse.NetClient.Models.Data.Float3();
			ProtoReader.NoteObject(obj5, reader);
			return obj5;
		}
		return value;
	}

	/// <summary>
	/// Writes the subtype part of an AGameData by wrapping the whole object in one length-delimited
	/// sub-item whose field number names the subtype. For example, a GameSession becomes field 109
	/// containing what WriteGameSession writes. An exact AGameData writes nothing here, and no
	/// branch uses number 110.
	/// </summary>
	private static void WriteAGameData(Apocalypse.NetClient.Models.Game.AGameData value, ProtoWriter writer)
	{
		// The checks use is and run in order, so the first type that matches decides the field
		// number. A subtype derived from one listed here would have to be tested before its base,
		// or it would be written under the base's number and writer.
		if (value is global::Apocalypse.Services.Network.ClientState)
		{
			ProtoWriter.WriteFieldHeader(100, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token = ProtoWriter.StartSubItem(null, writer);
			WriteClientState((global::Apocalypse.Services.Network.ClientState)value, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		else if (value is global::Apocalypse.Services.Network.DumpTickData)
		{
			ProtoWriter.WriteFieldHeader(101, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token2 = ProtoWriter.StartSubItem(null, writer);
			WriteDumpTickData((global::Apocalypse.Services.Network.DumpTickData)value, writer);
			ProtoWriter.EndSubItem(token2, writer);
		}
		else if (value is global::Apocalypse.Services.Network.FloatTestData)
		{
			ProtoWriter.WriteFieldHeader(102, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token3 = ProtoWriter.StartSubItem(null, writer);
			WriteFloatTestData((global::Apocalypse.Services.Network.FloatTestData)value, writer);
			ProtoWriter.EndSubItem(token3, writer);
		}
		else if (value is global::Apocalypse.Services.Network.NavigationGridData)
		{
			ProtoWriter.WriteFieldHeader(103, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token4 = ProtoWriter.StartSubItem(null, writer);
			WriteNavigationGridData((global::Apocalypse.Services.Network.NavigationGridData)value, writer);
			ProtoWriter.EndSubItem(token4, writer);
		}
		else if (value is global::Apocalypse.Services.Network.NavigationNodeData)
		{
			ProtoWriter.WriteFieldHeader(104, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token5 = ProtoWriter.StartSubItem(null, writer);
			WriteNavigationNodeData((global::Apocalypse.Services.Network.NavigationNodeData)value, writer);
			ProtoWriter.EndSubItem(token5, writer);
		}
		else if (value is global::Apocalypse.Services.Network.ObstacleTransportData)
		{
			ProtoWriter.WriteFieldHeader(105, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token6 = ProtoWriter.StartSubItem(null, writer);
			WriteObstacleTransportData((global::Apocalypse.Services.Network.ObstacleTransportData)value, writer);
			ProtoWriter.EndSubItem(token6, writer);
		}
		else if (value is global::Apocalypse.Services.Network.DestroyableGeometryTransportData)
		{
			ProtoWriter.WriteFieldHeader(106, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token7 = ProtoWriter.StartSubItem(null, writer);
			WriteDestroyableGeometryTransportData((global::Apocalypse.Services.Network.DestroyableGeometryTransportData)value, writer);
			ProtoWriter.EndSubItem(token7, writer);
		}
		else if (value is global::Apocalypse.NetClient.Models.Game.PlayerProfile)
		{
			ProtoWriter.WriteFieldHeader(107, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token8 = ProtoWriter.StartSubItem(null, writer);
			WritePlayerProfile((global::Apocalypse.NetClient.Models.Game.PlayerProfile)value, writer);
			ProtoWriter.EndSubItem(token8, writer);
		}
		else if (value is global::Apocalypse.NetClient.Models.Game.GameMode)
		{
			ProtoWriter.WriteFieldHeader(108, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token9 = ProtoWriter.StartSubItem(null, writer);
			WriteGameMode((global::Apocalypse.NetClient.Models.Game.GameMode)value, writer);
			ProtoWriter.EndSubItem(token9, writer);
		}
		else if (value is global::Apocalypse.NetClient.Models.Game.GameSession)
		{
			ProtoWriter.WriteFieldHeader(109, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token10 = ProtoWriter.StartSubItem(null, writer);
			WriteGameSession((global::Apocalypse.NetClient.Models.Game.GameSession)value, writer);
			ProtoWriter.EndSubItem(token10, writer);
		}
		else if (value is global::Apocalypse.NetClient.Models.Game.PlayerInfo)
		{
			ProtoWriter.WriteFieldHeader(111, global::ProtoBuf.WireType.String, writer);
			global::ProtoBuf.SubItemToken token11 = ProtoWriter.StartSubItem(null, writer);
			WritePlayerInfo((global::Apocalypse.NetClient.Models.Game.PlayerInfo)value, writer);
			ProtoWriter.EndSubItem(token11, writer);
		}
		else if (value.GetType() != typeof(Apocalypse.NetClient.Models.Game.AGameData))
		{
			// Reached for a runtime type that is neither AGameData itself nor one of the listed
			// subtypes.
			ThrowUnexpectedSubtype(typeof(Apocalypse.NetClient.Models.Game.AGameData), value.GetType());
		}
	}

	/// <summary>
	/// Rebuilds an AGameData from its subtype sub-items. Each known field number selects a subtype,
	/// makes sure value is an instance of it, and lets that subtype's reader fill it within the
	/// sub-item's bounds. AGameData itself is never constructed here, so a null value combined with
	/// no known subtype field cannot yield an object.
	/// </summary>
	private static Apocalypse.NetClient.Models.Game.AGameData ReadAGameData(Apocalypse.NetClient.Models.Game.AGameData value, ProtoReader reader)
	{
		int num;
		while ((num = reader.ReadFieldHeader()) > 0)
		{
			switch (num)
			{
			case 100:
			{
				// If value already holds a different AGameData subtype, a new ClientState is
				// created and noted, and ProtoReader.Merge carries the existing instance's data
				// into it so the object becomes the type named by field 100. When value is null,
				// no object is made here and ReadClientState receives null.
				if (value != null && !(value is global::Apocalypse.Services.Network.ClientState))
				{
					ProtoReader source = reader;
					global::Apocalypse.NetClient.Models.Game.AGameData instance = value;
					global::Apocalypse.Services.Network.ClientState obj = new global::Apocalypse.Services.Network.ClientState();
					ProtoReader.NoteObject(obj, reader);
					value = (global::Apocalypse.NetClient.Models.Game.AGameData)ProtoReader.Merge(source, instance, obj);
				}
				// After the step above, value is either null or a ClientState, so this cast cannot
				// fail.
				global::Apocalypse.Services.Network.ClientState clientState = (global::Apocalypse.Services.Network.ClientState)value;
				global::ProtoBuf.SubItemToken token = ProtoReader.StartSubItem(reader);
				global::Apocalypse.Services.Network.ClientState obj2 = ReadClientState(clientState, reader);
				ProtoReader.EndSubItem(token, reader);
				// The subtype reader's result replaces value, so any later field in this message
				// acts on that object, including another subtype number.
				value = obj2;
				continue;
			}
			case 101:
			{
				// Same steps as field 100, with DumpTickData as the target. Each case up to 111
				// differs only in the subtype it creates and the reader it calls.
				if (value != null && !(value is global::Apocalypse.Services.Network.DumpTickData))
				{
					ProtoReader source2 = reader;
					global::Apocalypse.NetClient.Models.Game.AGameData instance2 = value;
					global::Apocalypse.Services.Network.DumpTickData obj3 = new global::Apocalypse.Services.Network.DumpTickData();
					ProtoReader.NoteObject(obj3, reader);
					value = (global::Apocalypse.NetClient.Models.Game.AGameData)ProtoReader.Merge(source2, instance2, obj3);
				}
				global::Apocalypse.Services.Network.DumpTickData dumpTickData = (global::Apocalypse.Services.Network.DumpTickData)value;
				global::ProtoBuf.SubItemToken token2 = ProtoReader.StartSubItem(reader);
				global::Apocalypse.Services.Network.DumpTickData obj4 = ReadDumpTickData(dumpTickData, reader);
				ProtoReader.EndSubItem(token2, reader);
				value = obj4;
				continue;
			}
			case 102:
			{
				if (value != null && !(value is global::Apocalypse.Services.Network.FloatTestData))
				{
					ProtoReader source3 = reader;
					global::Apocalypse.NetClient.Models.Game.AGameData instance3 = value;
					global::Apocalypse.Services.Network.FloatTestData obj5 = new global::Apocalypse.Services.Network.FloatTestData();
					ProtoReader.NoteObject(obj5, reader);
					value = (global::Apocalypse.NetClient.Models.Game.AGameData)ProtoReader.Merge(source3, instance3, obj5);
				}
				global::Apocalypse.Services.Network.FloatTestData floatTestData = (global::Apocalypse.Services.Network.FloatTestData)value;
				global::ProtoBuf.SubItemToken token3 = ProtoReader.StartSubItem(reader);
				global::Apocalypse.Services.Network.FloatTestData obj6 = ReadFloatTestData(floatTestData, reader);
				ProtoReader.EndSubItem(token3, reader);
				value = obj6;
				continue;
			}
			case 103:
			{
				if (value != null && !(value is global::Apocalypse.Services.Network.NavigationGridData))
				{
					ProtoReader source4 = reader;
					global::Apocalypse.NetClient.Models.Game.AGameData instance4 = value;
					global::Apocalypse.Services.Network.NavigationGridData obj7 = new global::Apocalypse.Services.Network.NavigationGridData();
					ProtoReader.NoteObject(obj7, reader);
					value = (global::Apocalypse.NetClient.Models.Game.AGameData)ProtoReader.Merge(source4, instance4, obj7);
				}
				global::Apocalypse.Services.Network.NavigationGridData navigationGridData = (global::Apocalypse.Services.Network.NavigationGridData)value;
				global::ProtoBuf.SubItemToken token4 = ProtoReader.StartSubItem(reader);
				global::Apocalypse.Services.Network.NavigationGridData obj8 = ReadNavigationGridData(navigationGridData, reader);
				ProtoReader.EndSubItem(token4, reader);
				value = obj8;
				continue;
			}
			case 104:
			{
				if (value != null && !(value is global::Apocalypse.Services.Network.NavigationNodeData))
				{
					ProtoReader source5 = reader;
					global::Apocalypse.NetClient.Models.Game.AGameData instance5 = value;
					global::Apocalypse.Services.Network.NavigationNodeData obj9 = new global::Apocalypse.Services.Network.NavigationNodeData();
					ProtoReader.NoteObject(obj9, reader);
					value = (global::Apocalypse.NetClient.Models.Game.AGameData)ProtoReader.Merge(source5, instance5, obj9);
				}
				global::Apocalypse.Services.Network.NavigationNodeData navigationNodeData = (global::Apocalypse.Services.Network.NavigationNodeData)value;
				global::ProtoBuf.SubItemToken token5 = ProtoReader.StartSubItem(reader);
				global::Apocalypse.Services.Network.NavigationNodeData obj10 = ReadNavigationNodeData(navigationNodeData, reader);
				ProtoReader.EndSubItem(token5, reader);
				value = obj10;
				continue;
			}
			case 105:
			{
				if (value != null && !(value is global::Apocalypse.Services.Network.ObstacleTransportData))
				{
					ProtoReader source6 = reader;
					global::Apocalypse.NetClient.Models.Game.AGameData instance6 = value;
					global::Apocalypse.Services.Network.ObstacleTransportData obj11 = new global::Apocalypse.Services.Network.ObstacleTransportData();
					ProtoReader.NoteObject(obj11, reader);
					value = (global::Apocalypse.NetClient.Models.Game.AGameData)ProtoReader.Merge(source6, instance6, obj11);
				}
				global::Apocalypse.Services.Network.ObstacleTransportData obstacleTransportData = (global::Apocalypse.Services.Network.ObstacleTransportData)value;
				global::ProtoBuf.SubItemToken token6 = ProtoReader.StartSubItem(reader);
				global::Apocalypse.Services.Network.ObstacleTransportData obj12 = ReadObstacleTransportData(obstacleTransportData, reader);
				ProtoReader.EndSubItem(token6, reader);
				value = obj12;
				continue;
			}
			case 106:
			{
				if (value != null && !(value is global::Apocalypse.Services.Network.DestroyableGeometryTransportData))
				{
					ProtoReader source7 = reader;
					global::Apocalypse.NetClient.Models.Game.AGameData instance7 = value;
					global::Apocalypse.Services.Network.DestroyableGeometryTransportData obj13 = new global::Apocalypse.Services.Network.DestroyableGeometryTransportData();
					ProtoReader.NoteObject(obj13, reader);
					value = (global::Apocalypse.NetClient.Models.Game.AGameData)ProtoReader.Merge(source7, instance7, obj13);
				}
				global::Apocalypse.Services.Network.DestroyableGeometryTransportData destroyableGeometryTransportData = (global::Apocalypse.Services.Network.DestroyableGeometryTransportData)value;
				global::ProtoBuf.SubItemToken token7 = ProtoReader.StartSubItem(reader);
				global::Apocalypse.Services.Network.DestroyableGeometryTransportData obj14 = ReadDestroyableGeometryTransportData(destroyableGeometryTransportData, reader);
				ProtoReader.EndSubItem(token7, reader);
				value = obj14;
				continue;
			}
			case 107:
			{
				if (value != null && !(value is global::Apocalypse.NetClient.Models.Game.PlayerProfile))
				{
					ProtoReader source8 = reader;
					global::Apocalypse.NetClient.Models.Game.AGameData instance8 = value;
					global::Apocalypse.NetClient.Models.Game.PlayerProfile obj15 = new global::Apocalypse.NetClient.Models.Game.PlayerProfile();
					ProtoReader.NoteObject(obj15, reader);
					value = (global::Apocalypse.NetClient.Models.Game.AGameData)ProtoReader.Merge(source8, instance8, obj15);
				}
				global::Apocalypse.NetClient.Models.Game.PlayerProfile playerProfile = (global::Apocalypse.NetClient.Models.Game.PlayerProfile)value;
				global::ProtoBuf.SubItemToken token8 = ProtoReader.StartSubItem(reader);
				global::Apocalypse.NetClient.Models.Game.PlayerProfile obj16 = ReadPlayerProfile(playerProfile, reader);
				ProtoReader.EndSubItem(token8, reader);
				value = obj16;
				continue;
			}
			case 108:
			{
				if (value != null && !(value is global::Apocalypse.NetClient.Models.Game.GameMode))
				{
					ProtoReader source9 = reader;
					global::Apocalypse.NetClient.Models.Game.AGameData instance9 = value;
					global::Apocalypse.NetClient.Models.Game.GameMode obj17 = new global::Apocalypse.NetClient.Models.Game.GameMode();
					ProtoReader.NoteObject(obj17, reader);
					value = (global::Apocalypse.NetClient.Models.Game.AGameData)ProtoReader.Merge(source9, instance9, obj17);
				}
				global::Apocalypse.NetClient.Models.Game.GameMode gameMode = (global::Apocalypse.NetClient.Models.Game.GameMode)value;
				global::ProtoBuf.SubItemToken token9 = ProtoReader.StartSubItem(reader);
				global::Apocalypse.NetClient.Models.Game.GameMode obj18 = ReadGameMode(gameMode, reader);
				ProtoReader.EndSubItem(token9, reader);
				value = obj18;
				continue;
			}
			case 109:
			{
				if (value != null && !(value is global::Apocalypse.NetClient.Models.Game.GameSession))
				{
					ProtoReader source10 = reader;
					global::Apocalypse.NetClient.Models.Game.AGameData instance10 = value;
					global::Apocalypse.NetClient.Models.Game.GameSession obj19 = new global::Apocalypse.NetClient.Models.Game.GameSession();
					ProtoReader.NoteObject(obj19, reader);
					value = (global::Apocalypse.NetClient.Models.Game.AGameData)ProtoReader.Merge(source10, instance10, obj19);
				}
				global::Apocalypse.NetClient.Models.Game.GameSession gameSession = (global::Apocalypse.NetClient.Models.Game.GameSession)value;
				global::ProtoBuf.SubItemToken token10 = ProtoReader.StartSubItem(reader);
				global::Apocalypse.NetClient.Models.Game.GameSession obj20 = ReadGameSession(gameSession, reader);
				ProtoReader.EndSubItem(token10, reader);
				value = obj20;
				continue;
			}
			// Field 111 selects PlayerInfo. Number 110 has no case, so it falls to default and is
			// skipped, or reaches ThrowCannotCreateInstance if value is still null.
			case 111:
			{
				if (value != null && !(value is global::Apocalypse.NetClient.Models.Game.PlayerInfo))
				{
					ProtoReader source11 = reader;
					global::Apocalypse.NetClient.Models.Game.AGameData instance11 = value;
					global::Apocalypse.NetClient.Models.Game.PlayerInfo obj21 = new global::Apocalypse.NetClient.Models.Game.PlayerInfo();
					ProtoReader.NoteObject(obj21, reader);
					value = (global::Apocalypse.NetClient.Models.Game.AGameData)ProtoReader.Merge(source11, instance11, obj21);
				}
				global::Apocalypse.NetClient.Models.Game.PlayerInfo playerInfo = (global::Apocalypse.NetClient.Models.Game.PlayerInfo)value;
				global::ProtoBuf.SubItemToken token11 = ProtoReader.StartSubItem(reader);
				global::Apocalypse.NetClient.Models.Game.PlayerInfo obj22 = ReadPlayerInfo(playerInfo, reader);
				ProtoReader.EndSubItem(token11, reader);
				value = obj22;
				continue;
			}
			default:
				// An unrecognised field with no instance yet is sent to ThrowCannotCreateInstance,
				// since the base type is not created here. With an instance present, the field is
				// simply skipped.
				if (value == null)
				{
					ThrowCannotCreateInstance(typeof(Apocalypse.NetClient.Models.Game.AGameData));
					value = null;
				}
				reader.SkipField();
				continue;
			}
		}
		// An empty message with no passed-in value reaches ThrowCannotCreateInstance. Otherwise
		// the method returns the last subtype instance built, merged or filled.
		if (value == null)
		{
			ThrowCannotCreateInstance(typeof(Apocalypse.NetClient.Models.Game.AGameData));
			value = null;
		}
		return value;
	}
}
