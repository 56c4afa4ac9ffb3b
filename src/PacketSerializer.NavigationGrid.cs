/*
 * Serializes and deserializes a few game data types in protobuf wire format through protobuf-net's
 * low-level reader and writer: `FloatTestData` is read, `NavigationGridData` and
 * `NavigationNodeData` are both written and read, and `ObstacleTransportData` is written. Nested
 * messages are not handled inline. They are framed with `StartSubItem`/`EndSubItem` and handed to
 * the shared `ReadATransportObject`/`WriteATransportObject` dispatchers, which route each object
 * to its type's routine, such as these. Every reader loops over field headers until the message
 * ends, creates its target object lazily and registers it with `NoteObject`, and skips field
 * numbers it does not know. Writers leave out values equal to their defaults (0, false, null), and
 * readers append repeated fields to any array already present.
 */
using System;
using System.Collections.Generic;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.Services.Network;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class PacketSerializer : TypeModel
{
	/// <summary>
	/// Merges fields from the current message into `floatTestData`, or into a new instance if it is
	/// null, and returns that instance. Field numbers 1 to 27 each map to one property: floats come
	/// from `ReadSingle` (fixed 32-bit), the four game-time fields are varint `Int32`s, and vectors
	/// and matrices are nested messages.
	/// </summary>
	private static FloatTestData ReadFloatTestData(FloatTestData floatTestData, global::ProtoBuf.ProtoReader protoReader)
	{
		int num;
		// `ReadFieldHeader` returns 0 at the end of the current message or sub-item, so the loop
		// stops exactly at this message's boundary.
		while ((num = protoReader.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				// Each branch creates the object only when it is still null and registers it with
				// the reader through `NoteObject` before filling it; this pattern repeats in every
				// branch below.
				bool flag = floatTestData == null;
				if (flag)
				{
					floatTestData = new FloatTestData();
					global::ProtoBuf.ProtoReader.NoteObject(floatTestData, protoReader);
				}
				floatTestData.TempTestFloatValue = protoReader.ReadSingle();
			}
			else if (num == 2)
			{
				bool flag2 = floatTestData == null;
				if (flag2)
				{
					floatTestData = new FloatTestData();
					global::ProtoBuf.ProtoReader.NoteObject(floatTestData, protoReader);
				}
				floatTestData.TempTestFloatValue2 = protoReader.ReadSingle();
			}
			else if (num == 3)
			{
				bool flag3 = floatTestData == null;
				if (flag3)
				{
					floatTestData = new FloatTestData();
					global::ProtoBuf.ProtoReader.NoteObject(floatTestData, protoReader);
				}
				floatTestData.TempTestFloatValue3 = protoReader.ReadSingle();
			}
			else if (num == 4)
			{
				bool flag4 = floatTestData == null;
				if (flag4)
				{
					floatTestData = new FloatTestData();
					global::ProtoBuf.ProtoReader.NoteObject(floatTestData, protoReader);
				}
				floatTestData.TempTestFloatValue4 = protoReader.ReadSingle();
			}
			else if (num == 5)
			{
				bool flag5 = floatTestData == null;
				if (flag5)
				{
					floatTestData = new FloatTestData();
					global::ProtoBuf.ProtoReader.NoteObject(floatTestData, protoReader);
				}
				floatTestData.TempTestFloatSqrValue = protoReader.ReadSingle();
			}
			else if (num == 6)
			{
				bool flag6 = floatTestData == null;
				if (flag6)
				{
					floatTestData = new FloatTestData();
					global::ProtoBuf.ProtoReader.NoteObject(floatTestData, protoReader);
				}
				floatTestData.TempTestFloatAtan2Value = protoReader.ReadSingle();
			}
			else if (num == 7)
			{
				bool flag7 = floatTestData == null;
				if (flag7)
				{
					floatTestData = new FloatTestData();
					global::ProtoBuf.ProtoReader.NoteObject(floatTestData, protoReader);
				}
				floatTestData.TempTestFloatRadToDegreeValue = protoReader.ReadSingle();
			}
			else if (num == 8)
			{
				bool flag8 = floatTestData == null;
				if (flag8)
				{
					floatTestData = new FloatTestData();
					global::ProtoBuf.ProtoReader.NoteObject(floatTestData, protoReader);
				}
				// The existing vector is passed in so the dispatcher can merge into it. A null
				// result leaves the property unchanged instead of clearing it.
				Float3 float2 = floatTestData.TempTestRotateTowardsValue;
				// The token from `StartSubItem` must be given back to `EndSubItem` so that the
				// reader leaves the length-prefixed nested message and resumes the outer one at
				// the right position.
				SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(protoReader);
				Float3 userValue = (Float3)PacketSerializer.ReadATransportObject(float2, protoReader);
				global::ProtoBuf.ProtoReader.EndSubItem(token, protoReader);
				Float3 float3 = userValue;
				bool flag9 = float3 != null;
				if (flag9)
				{
					floatTestData.TempTestRotateTowardsValue = float3;
				}
			}
			else if (num == 9)
			{
				bool flag10 = floatTestData == null;
				if (flag10)
				{
					floatTestData = new FloatTestData();
					global::ProtoBuf.ProtoReader.NoteObject(floatTestData, protoReader);
				}
				floatTestData.TempTestEpsilonValue = protoReader.ReadSingle();
			}
			else if (num == 10)
			{
				bool flag11 = floatTestData == null;
				if (flag11)
				{
					floatTestData = new FloatTestData();
					global::ProtoBuf.ProtoReader.NoteObject(floatTestData, protoReader);
				}
				Float3 float4 = floatTestData.TestRandomVector;
				SubItemToken token2 = global::ProtoBuf.ProtoReader.StartSubItem(protoReader);
				Float3 userValue2 = (Float3)PacketSerializer.ReadATransportObject(float4, protoReader);
				global::ProtoBuf.ProtoReader.EndSubItem(token2, protoReader);
				Float3 float5 = userValue2;
				bool flag12 = float5 != null;
				if (flag12)
				{
					floatTestData.TestRandomVector = float5;
				}
			}
			else if (num == 11)
			{
				bool flag13 = floatTestData == null;
				if (flag13)
				{
					floatTestData = new FloatTestData();
					global::ProtoBuf.ProtoReader.NoteObject(floatTestData, protoReader);
				}
				// Repeated field: the do/while reads one element per header with the same field
				// number, as long as `TryReadFieldHeader` finds one next. New elements are
				// appended after the existing array, not substituted for it. For example, 2
				// existing entries plus 3 read entries give an array of 5, with the old ones at
				// indices 0–1 and the new ones at 2–4.
				Float3[] oldArray = floatTestData.QuaternionOperations;
				List<Float3> list = new List<Float3>();
				int fieldNumber = protoReader.FieldNumber;
				do
				{
					List<Float3> list2 = list;
					SubItemToken token3 = global::ProtoBuf.ProtoReader.StartSubItem(protoReader);
					// Null is passed so that each element is built as a fresh object rather than
					// merged into a previous one.
					Float3 userValue3 = (Float3)PacketSerializer.ReadATransportObject(null, protoReader);
					global::ProtoBuf.ProtoReader.EndSubItem(token3, protoReader);
					list2.Add(userValue3);
				}
				while (protoReader.TryReadFieldHeader(fieldNumber));
				Float3[] oldArray2 = oldArray;
				int num2 = (oldArray == null) ? 0 : oldArray2.Length;
				// `fieldNumber` is reused here as the copy offset, the old array's length, and no
				// longer holds the field number.
				fieldNumber = num2;
				Float3[] array = new Float3[num2 + list.Count];
				if (fieldNumber != 0)
				{
					oldArray.CopyTo(array, 0);
				}
				list.CopyTo(array, fieldNumber);
				Float3[] array2 = array;
				bool flag14 = array2 != null;
				if (flag14)
				{
					floatTestData.QuaternionOperations = array2;
				}
			}
			else if (num == 12)
			{
				bool flag15 = floatTestData == null;
				if (flag15)
				{
					floatTestData = new FloatTestData();
					global::ProtoBuf.ProtoReader.NoteObject(floatTestData, protoReader);
				}
				Float3 float6 = floatTestData.TestUnityTransformPosition;
				SubItemToken token4 = global::ProtoBuf.ProtoReader.StartSubItem(protoReader);
				Float3 userValue4 = (Float3)PacketSerializer.ReadATransportObject(float6, protoReader);
				global::ProtoBuf.ProtoReader.EndSubItem(token4, protoReader);
				Float3 float7 = userValue4;
				bool flag16 = float7 != null;
				if (flag16)
				{
					floatTestData.TestUnityTransformPosition = float7;
				}
			}
			else if (num == 13)
			{
				bool flag17 = floatTestData == null;
				if (flag17)
				{
					floatTestData = new FloatTestData();
					global::ProtoBuf.ProtoReader.NoteObject(floatTestData, protoReader);
				}
				floatTestData.TempTestVectorMagnitudeValue = protoReader.ReadSingle();
			}
			else if (num == 14)
			{
				bool flag18 = floatTestData == null;
				if (flag18)
				{
					floatTestData = new FloatTestData();
					global::ProtoBuf.ProtoReader.NoteObject(floatTestData, protoReader);
				}
				Float3 float8 = floatTestData.TempTestVectorNormalizedValue;
				SubItemToken token5 = global::ProtoBuf.ProtoReader.StartSubItem(protoReader);
				Float3 userValue5 = (Float3)PacketSerializer.ReadATransportObject(float8, protoReader);
				global::ProtoBuf.ProtoReader.EndSubItem(token5, protoReader);
				Float3 float9 = userValue5;
				bool flag19 = float9 != null;
				if (flag19)
				{
					floatTestData.TempTestVectorNormalizedValue = float9;
				}
			}
			else if (num == 15)
			{
				bool flag20 = floatTestData == null;
				if (flag20)
				{
					floatTestData = new FloatTestData();
					global::ProtoBuf.ProtoReader.NoteObject(floatTestData, protoReader);
				}
				floatTestData.TempTestVectorSqrMagnitudeValue = protoReader.ReadSingle();
			}
			else if (num == 16)
			{
				bool flag21 = floatTestData == null;
				if (flag21)
				{
					floatTestData = new FloatTestData();
					global::ProtoBuf.ProtoReader.NoteObject(floatTestData, protoReader);
				}
				// Fields 16 to 19 are read as varint integers, not floats, so the sender must use
				// the varint wire type for them.
				floatTestData.GameTimeSeconds = protoReader.ReadInt32();
			}
			else if (num == 17)
			{
				bool flag22 = floatTestData == null;
				if (flag22)
				{
					floatTestData = new FloatTestData();
					global::ProtoBuf.ProtoReader.NoteObject(floatTestData, protoReader);
				}
				floatTestData.GameTimeMinutes = protoReader.ReadInt32();
			}
			else if (num == 18)
			{
				bool flag23 = floatTestData == null;
				if (flag23)
				{
					floatTestData = new FloatTestData();
					global::ProtoBuf.ProtoReader.NoteObject(floatTestData, protoReader);
				}
				floatTestData.GameTimeHours = protoReader.ReadInt32();
			}
			else if (num == 19)
			{
				bool flag24 = floatTestData == null;
				if (flag24)
				{
					floatTestData = new FloatTestData();
					global::ProtoBuf.ProtoReader.NoteObject(floatTestData, protoReader);
				}
				floatTestData.GameTimeDays = protoReader.ReadInt32();
			}
			else if (num == 20)
			{
				bool flag25 = floatTestData == null;
				if (flag25)
				{
					floatTestData = new FloatTestData();
					global::ProtoBuf.ProtoReader.NoteObject(floatTestData, protoReader);
				}
				// The matrix is read by `ReadFixed4X4` directly instead of through the dispatcher,
				// and its result is assigned without the null check used for the `Float3` fields.
				Fixed4X4 fixed4X = floatTestData.TestFloatToFixedConversion1;
				SubItemToken subItemToken = global::ProtoBuf.ProtoReader.StartSubItem(protoReader);
				Fixed4X4 fixed4X2 = PacketSerializer.ReadFixed4X4(fixed4X, protoReader);
				global::ProtoBuf.ProtoReader.EndSubItem(subItemToken, protoReader);
				Fixed4X4 fixed4X3 = fixed4X2;
				floatTestData.TestFloatToFixedConversion1 = fixed4X3;
			}
			else if (num == 21)
			{
				bool flag26 = floatTestData == null;
				if (flag26)
				{
					floatTestData = new FloatTestData();
					global::ProtoBuf.ProtoReader.NoteObject(floatTestData, protoReader);
				}
				Fixed4X4 fixed4X4 = floatTestData.TestFloatToFixedConversion2;
				SubItemToken subItemToken2 = global::ProtoBuf.ProtoReader.StartSubItem(protoReader);
				Fixed4X4 fixed4X5 = PacketSerializer.ReadFixed4X4(fixed4X4, protoReader);
				global::ProtoBuf.ProtoReader.EndSubItem(subItemToken2, protoReader);
				Fixed4X4 fixed4X6 = fixed4X5;
				floatTestData.TestFloatToFixedConversion2 = fixed4X6;
			}
			else if (num == 22)
			{
				bool flag27 = floatTestData == null;
				if (flag27)
				{
					floatTestData = new FloatTestData();
					global::ProtoBuf.ProtoReader.NoteObject(floatTestData, protoReader);
				}
				floatTestData.TestNegativeValue1 = protoReader.ReadSingle();
			}
			else if (num == 23)
			{
				bool flag28 = floatTestData == null;
				if (flag28)
				{
					floatTestData = new FloatTestData();
					global::ProtoBuf.ProtoReader.NoteObject(floatTestData, protoReader);
				}
				floatTestData.TestNegativeValue2 = protoReader.ReadSingle();
			}
			else if (num == 24)
			{
				bool flag29 = floatTestData == null;
				if (flag29)
				{
					floatTestData = new FloatTestData();
					global::ProtoBuf.ProtoReader.NoteObject(floatTestData, protoReader);
				}
				floatTestData.TestComplexFloatOperation1 = protoReader.ReadSingle();
			}
			else if (num == 25)
			{
				bool flag30 = floatTestData == null;
				if (flag30)
				{
					floatTestData = new FloatTestData();
					global::ProtoBuf.ProtoReader.NoteObject(floatTestData, protoReader);
				}
				floatTestData.TestComplexFloatOperation2 = protoReader.ReadSingle();
			}
			else if (num == 26)
			{
				bool flag31 = floatTestData == null;
				if (flag31)
				{
					floatTestData = new FloatTestData();
					global::ProtoBuf.ProtoReader.NoteObject(floatTestData, protoReader);
				}
				floatTestData.TestComplexFloatOperation3 = protoReader.ReadSingle();
			}
			else if (num == 27)
			{
				bool flag32 = floatTestData == null;
				if (flag32)
				{
					floatTestData = new FloatTestData();
					global::ProtoBuf.ProtoReader.NoteObject(floatTestData, protoReader);
				}
				floatTestData.TestComplexFloatOperation4 = protoReader.ReadSingle();
			}
			else
			{
				// Unknown field numbers are consumed with `SkipField`, so extra fields from a
				// sender do not break the read. The object is still created, so a message made
				// only of unknown fields yields an instance.
				bool flag33 = floatTestData == null;
				if (flag33)
				{
					floatTestData = new FloatTestData();
					global::ProtoBuf.ProtoReader.NoteObject(floatTestData, protoReader);
				}
				protoReader.SkipField();
			}
		}
		// An empty message never enters the loop; this step still ensures a non-null, registered
		// instance is returned.
		bool flag34 = floatTestData == null;
		if (flag34)
		{
			floatTestData = new FloatTestData();
			global::ProtoBuf.ProtoReader.NoteObject(floatTestData, protoReader);
		}
		return floatTestData;
	}

	/// <summary>
	/// Writes the grid's nodes as repeated field 1, each as a length-delimited nested message. An
	/// instance of any subclass is rejected through `ThrowUnexpectedSubtype`. A null `Nodes` array
	/// writes nothing, and null elements are skipped, so `[a, null, b]` reads back as `[a, b]` and
	/// later nodes shift to lower indices.
	/// </summary>
	private static void WriteNavigationGridData(NavigationGridData navigationGridData, ProtoWriter protoWriter)
	{
		bool flag = navigationGridData.GetType() != typeof(NavigationGridData);
		if (flag)
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(NavigationGridData), navigationGridData.GetType());
		}
		NavigationNodeData[] nodes = navigationGridData.Nodes;
		bool flag2 = nodes == null;
		if (!flag2)
		{
			NavigationNodeData[] array = nodes;
			for (int i = 0; i < array.Length; i++)
			{
				NavigationNodeData navigationNodeData = array[i];
				bool flag3 = navigationNodeData == null;
				if (!flag3)
				{
					// `WireType.String` is protobuf's length-delimited type, used for nested
					// messages as well as text.
					ProtoWriter.WriteFieldHeader(1, WireType.String, protoWriter);
					// The sub-item token frames the node's bytes with a length prefix;
					// `EndSubItem` must receive this same token.
					SubItemToken token = ProtoWriter.StartSubItem(navigationNodeData, protoWriter);
					// The node is sent through the dispatcher, which routes it to
					// `WriteNavigationNodeData`.
					PacketSerializer.WriteATransportObject(navigationNodeData, protoWriter);
					ProtoWriter.EndSubItem(token, protoWriter);
				}
			}
		}
	}

	/// <summary>
	/// Reverse of `WriteNavigationGridData`. Every field-1 entry is read as a node, and the nodes
	/// are appended to any `Nodes` array the target already holds, so reading into a filled
	/// instance grows it rather than replacing it.
	/// </summary>
	private static NavigationGridData ReadNavigationGridData(NavigationGridData navigationGridData, ProtoReader protoReader)
	{
		int num;
		while ((num = protoReader.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				bool flag = navigationGridData == null;
				if (flag)
				{
					navigationGridData = new NavigationGridData();
					ProtoReader.NoteObject(navigationGridData, protoReader);
				}
				NavigationNodeData[] oldArray = navigationGridData.Nodes;
				List<NavigationNodeData> list = new List<NavigationNodeData>();
				int fieldNumber = protoReader.FieldNumber;
				do
				{
					List<NavigationNodeData> list2 = list;
					SubItemToken token = ProtoReader.StartSubItem(protoReader);
					// The dispatcher's result is cast to `NavigationNodeData`; if it returns an
					// object of another type, the cast throws `InvalidCastException`.
					NavigationNodeData userValue = (NavigationNodeData)PacketSerializer.ReadATransportObject(null, protoReader);
					ProtoReader.EndSubItem(token, protoReader);
					list2.Add(userValue);
				}
				while (protoReader.TryReadFieldHeader(fieldNumber));
				NavigationNodeData[] oldArray2 = oldArray;
				int num2 = (oldArray == null) ? 0 : oldArray2.Length;
				fieldNumber = num2;
				// Worked example: 0 old nodes and 4 read gives a 4-element array filled only from
				// the list at offset 0.
				NavigationNodeData[] array = new NavigationNodeData[num2 + list.Count];
				if (fieldNumber != 0)
				{
					oldArray.CopyTo(array, 0);
				}
				list.CopyTo(array, fieldNumber);
				NavigationNodeData[] array2 = array;
				bool flag2 = array2 != null;
				if (flag2)
				{
					navigationGridData.Nodes = array2;
				}
			}
			else
			{
				bool flag3 = navigationGridData == null;
				if (flag3)
				{
					navigationGridData = new NavigationGridData();
					ProtoReader.NoteObject(navigationGridData, protoReader);
				}
				protoReader.SkipField();
			}
		}
		bool flag4 = navigationGridData == null;
		if (flag4)
		{
			navigationGridData = new NavigationGridData();
			ProtoReader.NoteObject(navigationGridData, protoReader);
		}
		return navigationGridData;
	}

	/// <summary>
	/// Writes a node's six fields in order 1 to 6, leaving out each one that holds its default.
	/// Because of this, a reader merging into an existing node cannot reset a nonzero `Weight` or a
	/// true `IsTarget` back to the default; such values survive the read.
	/// </summary>
	private static void WriteNavigationNodeData(NavigationNodeData navigationNodeData, ProtoWriter protoWriter)
	{
		// Only the exact `NavigationNodeData` type is accepted; a subclass would lose its extra
		// data, so it throws instead.
		bool flag = navigationNodeData.GetType() != typeof(NavigationNodeData);
		if (flag)
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(NavigationNodeData), navigationNodeData.GetType());
		}
		float weight = navigationNodeData.Weight;
		bool flag2 = weight != 0f;
		if (flag2)
		{
			// `Fixed32` stores the float in exactly 4 bytes, matching `ReadSingle` on the read
			// side.
			ProtoWriter.WriteFieldHeader(1, WireType.Fixed32, protoWriter);
			ProtoWriter.WriteSingle(weight, protoWriter);
		}
		string text = navigationNodeData.Occupier;
		bool flag3 = text != null;
		if (flag3)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, protoWriter);
			ProtoWriter.WriteString(text, protoWriter);
		}
		bool isTarget = navigationNodeData.IsTarget;
		if (isTarget)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, protoWriter);
			ProtoWriter.WriteBoolean(isTarget, protoWriter);
		}
		int position = navigationNodeData.Position;
		bool flag4 = position != 0;
		if (flag4)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.Variant, protoWriter);
			// `WriteInt32` uses varint encoding: small positive positions take 1–2 bytes, while
			// any negative position takes 10 bytes under the protobuf int32 rules.
			ProtoWriter.WriteInt32(position, protoWriter);
		}
		ObstacleTransportData obstacle = navigationNodeData.Obstacle;
		bool flag5 = obstacle != null;
		if (flag5)
		{
			// The obstacle is written through the dispatcher, which reaches
			// `WriteObstacleTransportData` for this type.
			ProtoWriter.WriteFieldHeader(5, WireType.String, protoWriter);
			SubItemToken token = ProtoWriter.StartSubItem(obstacle, protoWriter);
			PacketSerializer.WriteATransportObject(obstacle, protoWriter);
			ProtoWriter.EndSubItem(token, protoWriter);
		}
		// `ObstacleList` is repeated field 6, one string per entry. A null array writes nothing
		// and null entries are dropped, so the list read back can be shorter than the one written.
		string[] obstacleList = navigationNodeData.ObstacleList;
		bool flag6 = obstacleList == null;
		if (!flag6)
		{
			string[] array = obstacleList;
			for (int i = 0; i < array.Length; i++)
			{
				string text2 = array[i];
				bool flag7 = text2 == null;
				if (!flag7)
				{
					ProtoWriter.WriteFieldHeader(6, WireType.String, protoWriter);
					ProtoWriter.WriteString(text2, protoWriter);
				}
			}
		}
	}

	/// <summary>
	/// Reverse of `WriteNavigationNodeData` for fields 1 to 6, merging into `navigationNodeData` or
	/// into a new instance. Scalars overwrite the current value, the obstacle is merged into the
	/// current one, and `ObstacleList` entries are appended.
	/// </summary>
	private static NavigationNodeData ReadNavigationNodeData(NavigationNodeData navigationNodeData, ProtoReader protoReader)
	{
		int num;
		while ((num = protoReader.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				bool flag = navigationNodeData == null;
				if (flag)
				{
					navigationNodeData = new NavigationNodeData();
					ProtoReader.NoteObject(navigationNodeData, protoReader);
				}
				float weight = protoReader.ReadSingle();
				navigationNodeData.Weight = weight;
			}
			else if (num == 2)
			{
				bool flag2 = navigationNodeData == null;
				if (flag2)
				{
					navigationNodeData = new NavigationNodeData();
					ProtoReader.NoteObject(navigationNodeData, protoReader);
				}
				// A null string leaves the current `Occupier` in place.
				string text = protoReader.ReadString();
				bool flag3 = text != null;
				if (flag3)
				{
					navigationNodeData.Occupier = text;
				}
			}
			else if (num == 3)
			{
				bool flag4 = navigationNodeData == null;
				if (flag4)
				{
					navigationNodeData = new NavigationNodeData();
					ProtoReader.NoteObject(navigationNodeData, protoReader);
				}
				// `ReadBoolean` reads the varint written by `WriteBoolean`; only true is ever
				// sent, so false arrives only as an absent field.
				bool isTarget = protoReader.ReadBoolean();
				navigationNodeData.IsTarget = isTarget;
			}
			else if (num == 4)
			{
				bool flag5 = navigationNodeData == null;
				if (flag5)
				{
					navigationNodeData = new NavigationNodeData();
					ProtoReader.NoteObject(navigationNodeData, protoReader);
				}
				int position = protoReader.ReadInt32();
				navigationNodeData.Position = position;
			}
			else if (num == 5)
			{
				bool flag6 = navigationNodeData == null;
				if (flag6)
				{
					navigationNodeData = new NavigationNodeData();
					ProtoReader.NoteObject(navigationNodeData, protoReader);
				}
				// The existing obstacle is passed so the nested read merges into it; a null result
				// keeps the old obstacle.
				ObstacleTransportData obstacle = navigationNodeData.Obstacle;
				SubItemToken token = ProtoReader.StartSubItem(protoReader);
				ObstacleTransportData userValue = (ObstacleTransportData)PacketSerializer.ReadATransportObject(obstacle, protoReader);
				ProtoReader.EndSubItem(token, protoReader);
				ObstacleTransportData obstacleTransportData = userValue;
				bool flag7 = obstacleTransportData != null;
				if (flag7)
				{
					navigationNodeData.Obstacle = obstacleTransportData;
				}
			}
			else if (num == 6)
			{
				bool flag8 = navigationNodeData == null;
				if (flag8)
				{
					navigationNodeData = new NavigationNodeData();
					ProtoReader.NoteObject(navigationNodeData, protoReader);
				}
				string[] oldArray = navigationNodeData.ObstacleList;
				List<string> list = new List<string>();
				int fieldNumber = protoReader.FieldNumber;
				do
				{
					// Strings are length-delimited primitives, so each entry is read with
					// `ReadString` directly, without a sub-item frame.
					list.Add(protoReader.ReadString());
				}
				while (protoReader.TryReadFieldHeader(fieldNumber));
				string[] oldArray2 = oldArray;
				int num2 = (oldArray == null) ? 0 : oldArray2.Length;
				fieldNumber = num2;
				// Worked example: 1 existing string plus 2 read gives 3, with the old entry at
				// index 0 and the new ones at 1 and 2.
				string[] array = new string[num2 + list.Count];
				if (fieldNumber != 0)
				{
					oldArray.CopyTo(array, 0);
				}
				list.CopyTo(array, fieldNumber);
				string[] array2 = array;
				bool flag9 = array2 != null;
				if (flag9)
				{
					navigationNodeData.ObstacleList = array2;
				}
			}
			else
			{
				bool flag10 = navigationNodeData == null;
				if (flag10)
				{
					navigationNodeData = new NavigationNodeData();
					ProtoReader.NoteObject(navigationNodeData, protoReader);
				}
				protoReader.SkipField();
			}
		}
		bool flag11 = navigationNodeData == null;
		if (flag11)
		{
			navigationNodeData = new NavigationNodeData();
			ProtoReader.NoteObject(navigationNodeData, protoReader);
		}
		return navigationNodeData;
	}

	/// <summary>
	/// Writes an obstacle's twelve fields in number order. Booleans go out only when true, numbers
	/// only when nonzero, and strings and nested messages only when non-null. Only the exact
	/// `ObstacleTransportData` type is accepted.
	/// </summary>
	private static void WriteObstacleTransportData(ObstacleTransportData obstacleTransportData, ProtoWriter protoWriter)
	{
		bool flag = obstacleTransportData.GetType() != typeof(ObstacleTransportData);
		if (flag)
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(ObstacleTransportData), obstacleTransportData.GetType());
		}
		bool active = obstacleTransportData.Active;
		if (active)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, protoWriter);
			ProtoWriter.WriteBoolean(active, protoWriter);
		}
		string buffProvider = obstacleTransportData.BuffProvider;
		bool flag2 = buffProvider != null;
		if (flag2)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, protoWriter);
			ProtoWriter.WriteString(buffProvider, protoWriter);
		}
		string instanceId = obstacleTransportData.InstanceId;
		bool flag3 = instanceId != null;
		if (flag3)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, protoWriter);
			ProtoWriter.WriteString(instanceId, protoWriter);
		}
		float cost = obstacleTransportData.Cost;
		bool flag4 = cost != 0f;
		if (flag4)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.Fixed32, protoWriter);
			ProtoWriter.WriteSingle(cost, protoWriter);
		}
		// Destroyable geometry is a nested message framed by a sub-item and routed through the
		// dispatcher.
		DestroyableGeometryTransportData destroyable = obstacleTransportData.Destroyable;
		bool flag5 = destroyable != null;
		if (flag5)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.String, protoWriter);
			SubItemToken token = ProtoWriter.StartSubItem(destroyable, protoWriter);
			PacketSerializer.WriteATransportObject(destroyable, protoWriter);
			ProtoWriter.EndSubItem(token, protoWriter);
		}
		// `Flags` is written as a varint int32; a negative value takes 10 bytes on the wire.
		int flags = obstacleTransportData.Flags;
		bool flag6 = flags != 0;
		if (flag6)
		{
			ProtoWriter.WriteFieldHeader(6, WireType.Variant, protoWriter);
			ProtoWriter.WriteInt32(flags, protoWriter);
		}
		// `RectMin` and `RectMax` are written the same way, as `Float3` nested messages in fields
		// 7 and 8; a null corner is omitted on its own.
		Float3 rectMin = obstacleTransportData.RectMin;
		bool flag7 = rectMin != null;
		if (flag7)
		{
			ProtoWriter.WriteFieldHeader(7, WireType.String, protoWriter);
			SubItemToken token = ProtoWriter.StartSubItem(rectMin, protoWriter);
			PacketSerializer.WriteATransportObject(rectMin, protoWriter);
			ProtoWriter.EndSubItem(token, protoWriter);
		}
		Float3 rectMax = obstacleTransportData.RectMax;
		bool flag8 = rectMax != null;
		if (flag8)
		{
			ProtoWriter.WriteFieldHeader(8, WireType.String, protoWriter);
			SubItemToken token = ProtoWriter.StartSubItem(rectMax, protoWriter);
			PacketSerializer.WriteATransportObject(rectMax, protoWriter);
			ProtoWriter.EndSubItem(token, protoWriter);
		}
		float halfDurability = obstacleTransportData.HalfDurability;
		bool flag9 = halfDurability != 0f;
		if (flag9)
		{
			ProtoWriter.WriteFieldHeader(9, WireType.Fixed32, protoWriter);
			ProtoWriter.WriteSingle(halfDurability, protoWriter);
		}
		string casterCollider = obstacleTransportData.CasterCollider;
		bool flag10 = casterCollider != null;
		if (flag10)
		{
			ProtoWriter.WriteFieldHeader(10, WireType.String, protoWriter);
			ProtoWriter.WriteString(casterCollider, protoWriter);
		}
		bool isViewBlocker = obstacleTransportData.IsViewBlocker;
		if (isViewBlocker)
		{
			ProtoWriter.WriteFieldHeader(11, WireType.Variant, protoWriter);
			ProtoWriter.WriteBoolean(isViewBlocker, protoWriter);
		}
		// `HpClamps` is written unpacked, as one field-12 header plus 4 bytes per element. Unlike
		// the scalar floats, an element equal to 0 is still written, so `[0.5, 0]` produces two
		// entries and keeps its length; a null array writes nothing.
		float[] hpClamps = obstacleTransportData.HpClamps;
		bool flag11 = hpClamps == null;
		if (!flag11)
		{
			float[] array = hpClamps;
			for (int i = 0; i < array.Length; i++)
			{
				float num = array[i];
				ProtoWriter.WriteFieldHeader(12, WireType.Fixed32, protoWriter);
				ProtoWriter.WriteSingle(num, protoWriter);
			}
		}
	}
}
