/*
 * Converts a weapon-config registry and a family of key/value settings objects to and from the
 * protobuf wire format, using protobuf-net's ProtoWriter and ProtoReader. Each Write method emits
 * only fields that differ from their protobuf default, and wraps nested objects between
 * StartSubItem and EndSubItem so they are length-delimited. Each Read method loops over field
 * headers until ReadFieldHeader returns zero. It creates its target lazily and registers it with
 * NoteObject before filling it, so a caller may pass either null or an existing instance to merge
 * into. AKeyValueSettings is polymorphic: each subtype travels under its own field number from 100
 * to 108, and the reader uses that number to choose or convert the concrete instance before
 * handing off to the subtype's reader.
 */
using System.Collections.Generic;
using Apocalypse.NetClient.Models;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.NetClient.Models.Game;
using Apocalypse.NetClient.Models.Registry;
using Apocalypse.NetClient.Models.Settings;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class PacketSerializer : TypeModel
{
	/// <summary>
	/// Writes every WeaponConfig in Data as a separate field-1 entry, in list order. A null Data
	/// list writes nothing, so on reading back Data keeps whatever value the new registry starts
	/// with.
	/// </summary>
	private static void WriteWeaponConfigRegistry(WeaponConfigRegistry c, global::ProtoBuf.ProtoWriter d)
	{
		// The exact-type check means a subclass is rejected instead of being written with only the
		// base layout.
		if (c.GetType() != typeof(WeaponConfigRegistry))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(WeaponConfigRegistry), c.GetType());
		}
		List<WeaponConfig> data = c.Data;
		if (data == null)
		{
			return;
		}
		List<WeaponConfig> list = data;
		foreach (WeaponConfig item in list)
		{
			// Every element gets its own header and length prefix, because nested messages cannot
			// use packed encoding.
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.String, d);
			// The token returned here must reach the matching EndSubItem, which closes the nested
			// message that WriteATransportObject fills.
			SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(item, d);
			WriteATransportObject(item, d);
			global::ProtoBuf.ProtoWriter.EndSubItem(token, d);
		}
	}

	/// <summary>
	/// Fills the registry passed in as c, or creates one if c is null. Runs of field 1 are
	/// collected into Data, and any other field number is skipped.
	/// </summary>
	private static WeaponConfigRegistry ReadWeaponConfigRegistry(WeaponConfigRegistry c, global::ProtoBuf.ProtoReader d)
	{
		while (d.ReadFieldHeader() is int num && num > 0)
		{
			if (num != 1)
			{
				// An unknown field still forces the registry to exist, so any non-empty input
				// yields a non-null result.
				if (c == null)
				{
					WeaponConfigRegistry created = new WeaponConfigRegistry();
					global::ProtoBuf.ProtoReader.NoteObject(created, d);
					c = created;
				}
				d.SkipField();
				continue;
			}
			if (c == null)
			{
				WeaponConfigRegistry created = new WeaponConfigRegistry();
				global::ProtoBuf.ProtoReader.NoteObject(created, d);
				c = created;
			}
			// When Data already holds a list, new items are appended to it rather than replacing
			// it. list2 keeps the original reference so the code can later tell whether a fresh
			// list was built.
			List<WeaponConfig> list = c.Data;
			List<WeaponConfig> list2 = list;
			if (list == null)
			{
				list = new List<WeaponConfig>();
			}
			int fieldNumber = d.FieldNumber;
			// The first field-1 header was already consumed by the outer loop, hence do-while.
			// TryReadFieldHeader consumes the next header only if it is field 1 again. For headers
			// 1, 1, 1, 2 this reads three configs and leaves field 2 for the outer loop.
			do
			{
				SubItemToken token = ProtoReader.StartSubItem(d);
				// Passing null makes each element a fresh object instead of merging it into an
				// existing one.
				WeaponConfig weaponConfig = (WeaponConfig)ReadATransportObject(null, d);
				global::ProtoBuf.ProtoReader.EndSubItem(token, d);
				list.Add(weaponConfig);
			}
			while (d.TryReadFieldHeader(fieldNumber));
			// If items were appended in place to the existing list, the setter is not called
			// again; only a newly built list is assigned to Data.
			if (list2 == list)
			{
				list = null;
			}
			if (list != null)
			{
				c.Data = list;
			}
		}
		// Input with no fields at all still produces an empty registry instead of null.
		if (c == null)
		{
			WeaponConfigRegistry created = new WeaponConfigRegistry();
			global::ProtoBuf.ProtoReader.NoteObject(created, d);
			c = created;
		}
		return c;
	}

	/// <summary>
	/// Writes a settings object as exactly one wrapper field, whose number is chosen by the runtime
	/// type, with the subtype's own fields nested inside. The `is` checks also match derived types,
	/// so if one listed type derived from another, the earlier branch would win; the order of the
	/// branches matters. A plain AKeyValueSettings writes nothing at all, and any unlisted type
	/// throws.
	/// </summary>
	private static void WriteAKeyValueSettings(AKeyValueSettings c, global::ProtoBuf.ProtoWriter d)
	{
		if (c is CameraSettings cameraSettings)
		{
			// Field 100 marks CameraSettings; ReadAKeyValueSettings relies on these same numbers,
			// so the two methods must change together.
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(100, WireType.String, d);
			SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(null, d);
			WriteCameraSettings(cameraSettings, d);
			global::ProtoBuf.ProtoWriter.EndSubItem(token, d);
		}
		else if (c is EnemyRobotSpawnSettings enemyRobotSpawnSettings)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(101, WireType.String, d);
			SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(null, d);
			WriteEnemyRobotSpawnSettings(enemyRobotSpawnSettings, d);
			global::ProtoBuf.ProtoWriter.EndSubItem(token, d);
		}
		else if (c is GameSettings gameSettings)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(102, WireType.String, d);
			SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(null, d);
			WriteGameSettings(gameSettings, d);
			global::ProtoBuf.ProtoWriter.EndSubItem(token, d);
		}
		else if (c is LevelGeneratorSettings levelGeneratorSettings)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(103, WireType.String, d);
			SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(null, d);
			WriteLevelGeneratorSettings(levelGeneratorSettings, d);
			global::ProtoBuf.ProtoWriter.EndSubItem(token, d);
		}
		else if (c is LevelGeometrySettings levelGeometrySettings)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(104, WireType.String, d);
			SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(null, d);
			WriteLevelGeometrySettings(levelGeometrySettings, d);
			global::ProtoBuf.ProtoWriter.EndSubItem(token, d);
		}
		else if (c is NetworkSettings networkSettings)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(105, WireType.String, d);
			SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(null, d);
			WriteNetworkSettings(networkSettings, d);
			global::ProtoBuf.ProtoWriter.EndSubItem(token, d);
		}
		else if (c is PracticeModeSettings practiceModeSettings)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(106, WireType.String, d);
			SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(null, d);
			WritePracticeModeSettings(practiceModeSettings, d);
			global::ProtoBuf.ProtoWriter.EndSubItem(token, d);
		}
		else if (c is TutorialSettings tutorialSettings)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(107, WireType.String, d);
			SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(null, d);
			WriteTutorialSettings(tutorialSettings, d);
			global::ProtoBuf.ProtoWriter.EndSubItem(token, d);
		}
		else if (c is ActiveBotSettings activeBotSettings)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(108, WireType.String, d);
			SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(null, d);
			WriteActiveBotSettings(activeBotSettings, d);
			global::ProtoBuf.ProtoWriter.EndSubItem(token, d);
		}
		else if (c.GetType() != typeof(AKeyValueSettings))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(AKeyValueSettings), c.GetType());
		}
	}

	/// <summary>
	/// Reads one wrapper field and lets its number decide the concrete type. For example, field 100
	/// with c null casts null to CameraSettings, and ReadCameraSettings then creates the instance.
	/// If several wrapper fields appear, each one is applied in turn to the current c.
	/// </summary>
	private static AKeyValueSettings ReadAKeyValueSettings(AKeyValueSettings c, global::ProtoBuf.ProtoReader d)
	{
		while (d.ReadFieldHeader() is int num && num > 0)
		{
			switch (num)
			{
			case 100:
			{
				// If the incoming object is a different subtype, an instance of the required
				// subtype is created and registered. ProtoReader.Merge then carries the existing
				// object's state into it, so a GameSettings arriving under field 100 becomes a
				// CameraSettings.
				if (c != null && !(c is CameraSettings))
				{
					global::ProtoBuf.ProtoReader reader = d;
					object existing = c;
					CameraSettings created = new CameraSettings();
					global::ProtoBuf.ProtoReader.NoteObject(created, d);
					c = (AKeyValueSettings)global::ProtoBuf.ProtoReader.Merge(reader, existing, created);
				}
				// This cast succeeds for null too, because both paths above leave c either null or
				// a CameraSettings.
				CameraSettings settings = (CameraSettings)(object)c;
				SubItemToken token = ProtoReader.StartSubItem(d);
				CameraSettings result = ReadCameraSettings(settings, d);
				global::ProtoBuf.ProtoReader.EndSubItem(token, d);
				// The subtype reader's result replaces c. The continue skips the SkipField below,
				// which is only for unrecognised numbers.
				c = result;
				continue;
			}
			case 101:
			{
				// Same choose-or-convert step as field 100, for field 101.
				if (c != null && !(c is EnemyRobotSpawnSettings))
				{
					global::ProtoBuf.ProtoReader reader = d;
					object existing = c;
					EnemyRobotSpawnSettings created = new EnemyRobotSpawnSettings();
					global::ProtoBuf.ProtoReader.NoteObject(created, d);
					c = (AKeyValueSettings)global::ProtoBuf.ProtoReader.Merge(reader, existing, created);
				}
				EnemyRobotSpawnSettings settings = (EnemyRobotSpawnSettings)(object)c;
				SubItemToken token2 = ProtoReader.StartSubItem(d);
				EnemyRobotSpawnSettings result = ReadEnemyRobotSpawnSettings(settings, d);
				global::ProtoBuf.ProtoReader.EndSubItem(token2, d);
				c = result;
				continue;
			}
			case 102:
			{
				if (c != null && !(c is GameSettings))
				{
					global::ProtoBuf.ProtoReader reader = d;
					object existing = c;
					GameSettings created = new GameSettings();
					global::ProtoBuf.ProtoReader.NoteObject(created, d);
					c = (AKeyValueSettings)global::ProtoBuf.ProtoReader.Merge(reader, existing, created);
				}
				GameSettings settings = (GameSettings)(object)c;
				SubItemToken token3 = ProtoReader.StartSubItem(d);
				GameSettings result = ReadGameSettings(settings, d);
				global::ProtoBuf.ProtoReader.EndSubItem(token3, d);
				c = result;
				continue;
			}
			case 103:
			{
				if (c != null && !(c is LevelGeneratorSettings))
				{
					global::ProtoBuf.ProtoReader reader = d;
					object existing = c;
					LevelGeneratorSettings created = new LevelGeneratorSettings();
					global::ProtoBuf.ProtoReader.NoteObject(created, d);
					c = (AKeyValueSettings)global::ProtoBuf.ProtoReader.Merge(reader, existing, created);
				}
				LevelGeneratorSettings settings = (LevelGeneratorSettings)(object)c;
				SubItemToken token4 = ProtoReader.StartSubItem(d);
				LevelGeneratorSettings result = ReadLevelGeneratorSettings(settings, d);
				global::ProtoBuf.ProtoReader.EndSubItem(token4, d);
				c = result;
				continue;
			}
			case 104:
			{
				if (c != null && !(c is LevelGeometrySettings))
				{
					global::ProtoBuf.ProtoReader reader = d;
					object existing = c;
					LevelGeometrySettings created = new LevelGeometrySettings();
					global::ProtoBuf.ProtoReader.NoteObject(created, d);
					c = (AKeyValueSettings)global::ProtoBuf.ProtoReader.Merge(reader, existing, created);
				}
				LevelGeometrySettings settings = (LevelGeometrySettings)(object)c;
				SubItemToken token5 = ProtoReader.StartSubItem(d);
				LevelGeometrySettings result = ReadLevelGeometrySettings(settings, d);
				global::ProtoBuf.ProtoReader.EndSubItem(token5, d);
				c = result;
				continue;
			}
			case 105:
			{
				if (c != null && !(c is NetworkSettings))
				{
					global::ProtoBuf.ProtoReader reader = d;
					object existing = c;
					NetworkSettings created = new NetworkSettings();
					global::ProtoBuf.ProtoReader.NoteObject(created, d);
					c = (AKeyValueSettings)global::ProtoBuf.ProtoReader.Merge(reader, existing, created);
				}
				NetworkSettings settings = (NetworkSettings)(object)c;
				SubItemToken token6 = ProtoReader.StartSubItem(d);
				NetworkSettings result = ReadNetworkSettings(settings, d);
				global::ProtoBuf.ProtoReader.EndSubItem(token6, d);
				c = result;
				continue;
			}
			case 106:
			{
				if (c != null && !(c is PracticeModeSettings))
				{
					global::ProtoBuf.ProtoReader reader = d;
					object existing = c;
					PracticeModeSettings created = new PracticeModeSettings();
					global::ProtoBuf.ProtoReader.NoteObject(created, d);
					c = (AKeyValueSettings)global::ProtoBuf.ProtoReader.Merge(reader, existing, created);
				}
				PracticeModeSettings settings = (PracticeModeSettings)(object)c;
				SubItemToken token7 = ProtoReader.StartSubItem(d);
				PracticeModeSettings result = ReadPracticeModeSettings(settings, d);
				global::ProtoBuf.ProtoReader.EndSubItem(token7, d);
				c = result;
				continue;
			}
			case 107:
			{
				if (c != null && !(c is TutorialSettings))
				{
					global::ProtoBuf.ProtoReader reader = d;
					object existing = c;
					TutorialSettings created = new TutorialSettings();
					global::ProtoBuf.ProtoReader.NoteObject(created, d);
					c = (AKeyValueSettings)global::ProtoBuf.ProtoReader.Merge(reader, existing, created);
				}
				TutorialSettings settings = (TutorialSettings)(object)c;
				SubItemToken token8 = ProtoReader.StartSubItem(d);
				TutorialSettings result = ReadTutorialSettings(settings, d);
				global::ProtoBuf.ProtoReader.EndSubItem(token8, d);
				c = result;
				continue;
			}
			case 108:
			{
				// Field 108 is the last subtype number; any other number falls through to the skip
				// logic below.
				if (c != null && !(c is ActiveBotSettings))
				{
					global::ProtoBuf.ProtoReader reader = d;
					object existing = c;
					ActiveBotSettings created = new ActiveBotSettings();
					global::ProtoBuf.ProtoReader.NoteObject(created, d);
					c = (AKeyValueSettings)global::ProtoBuf.ProtoReader.Merge(reader, existing, created);
				}
				ActiveBotSettings settings = (ActiveBotSettings)(object)c;
				SubItemToken token9 = ProtoReader.StartSubItem(d);
				ActiveBotSettings result = ReadActiveBotSettings(settings, d);
				global::ProtoBuf.ProtoReader.EndSubItem(token9, d);
				c = result;
				continue;
			}
			}
			// An unknown field arriving before any subtype has been chosen throws, because the
			// base type is not instantiated here.
			if (c == null)
			{
				TypeModel.ThrowCannotCreateInstance(typeof(AKeyValueSettings));
				c = null;
			}
			d.SkipField();
		}
		// An empty message with no incoming object also throws. With an incoming object, that
		// object is returned unchanged.
		if (c == null)
		{
			TypeModel.ThrowCannotCreateInstance(typeof(AKeyValueSettings));
			c = null;
		}
		return c;
	}

	/// <summary>
	/// Writes the camera fields in order 1 to 9. Floats equal to 0 and a false flag are omitted.
	/// Since -0f != 0f is false, negative zero is omitted too, while NaN is written. An omitted
	/// field is not touched on reading, so after a round trip it holds whatever the receiving
	/// instance already had, which is not necessarily 0.
	/// </summary>
	private static void WriteCameraSettings(CameraSettings c, global::ProtoBuf.ProtoWriter d)
	{
		if (c.GetType() != typeof(CameraSettings))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(CameraSettings), c.GetType());
		}
		float angleY = c.AngleY;
		if (angleY != 0f)
		{
			// Fixed32 stores the float as four raw bytes, matching ReadSingle on the reading side.
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.Fixed32, d);
			global::ProtoBuf.ProtoWriter.WriteSingle(angleY, d);
		}
		float angleZ = c.AngleZ;
		if (angleZ != 0f)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.Fixed32, d);
			global::ProtoBuf.ProtoWriter.WriteSingle(angleZ, d);
		}
		// A bool is written only when true, as a one-byte varint.
		bool debugFreeMovement = c.DebugFreeMovement;
		if (debugFreeMovement)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteBoolean(debugFreeMovement, d);
		}
		float maxAngleX = c.MaxAngleX;
		if (maxAngleX != 0f)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, WireType.Fixed32, d);
			global::ProtoBuf.ProtoWriter.WriteSingle(maxAngleX, d);
		}
		float maxZoom = c.MaxZoom;
		if (maxZoom != 0f)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, WireType.Fixed32, d);
			global::ProtoBuf.ProtoWriter.WriteSingle(maxZoom, d);
		}
		float minAngleX = c.MinAngleX;
		if (minAngleX != 0f)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, WireType.Fixed32, d);
			global::ProtoBuf.ProtoWriter.WriteSingle(minAngleX, d);
		}
		float minZoom = c.MinZoom;
		if (minZoom != 0f)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, WireType.Fixed32, d);
			global::ProtoBuf.ProtoWriter.WriteSingle(minZoom, d);
		}
		// The nested Float3 goes through the generic transport writer and is skipped entirely when
		// null.
		Float3 observeScenePosition = c.ObserveScenePosition;
		if (observeScenePosition != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, WireType.String, d);
			SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(observeScenePosition, d);
			WriteATransportObject(observeScenePosition, d);
			global::ProtoBuf.ProtoWriter.EndSubItem(token, d);
		}
		float perspectiveZoomSpeed = c.PerspectiveZoomSpeed;
		if (perspectiveZoomSpeed != 0f)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(9, WireType.Fixed32, d);
			global::ProtoBuf.ProtoWriter.WriteSingle(perspectiveZoomSpeed, d);
		}
	}

	/// <summary>
	/// Fills c or a lazily created CameraSettings, one property per known field number. A repeated
	/// field simply overwrites the property, so the last value wins.
	/// </summary>
	private static CameraSettings ReadCameraSettings(CameraSettings c, global::ProtoBuf.ProtoReader d)
	{
		while (d.ReadFieldHeader() is int num && num > 0)
		{
			switch (num)
			{
			case 1:
			{
				if (c == null)
				{
					CameraSettings created = new CameraSettings();
					global::ProtoBuf.ProtoReader.NoteObject(created, d);
					c = created;
				}
				float angleY = d.ReadSingle();
				c.AngleY = angleY;
				continue;
			}
			case 2:
			{
				if (c == null)
				{
					CameraSettings created = new CameraSettings();
					global::ProtoBuf.ProtoReader.NoteObject(created, d);
					c = created;
				}
				float angleZ = d.ReadSingle();
				c.AngleZ = angleZ;
				continue;
			}
			case 3:
			{
				if (c == null)
				{
					CameraSettings created = new CameraSettings();
					global::ProtoBuf.ProtoReader.NoteObject(created, d);
					c = created;
				}
				// ReadBoolean pairs with WriteBoolean for field 3.
				bool debugFreeMovement = d.ReadBoolean();
				c.DebugFreeMovement = debugFreeMovement;
				continue;
			}
			case 4:
			{
				if (c == null)
				{
					CameraSettings created = new CameraSettings();
					global::ProtoBuf.ProtoReader.NoteObject(created, d);
					c = created;
				}
				float maxAngleX = d.ReadSingle();
				c.MaxAngleX = maxAngleX;
				continue;
			}
			case 5:
			{
				if (c == null)
				{
					CameraSettings created = new CameraSettings();
					global::ProtoBuf.ProtoReader.NoteObject(created, d);
					c = created;
				}
				float maxZoom = d.ReadSingle();
				c.MaxZoom = maxZoom;
				continue;
			}
			case 6:
			{
				if (c == null)
				{
					CameraSettings created = new CameraSettings();
					global::ProtoBuf.ProtoReader.NoteObject(created, d);
					c = created;
				}
				float minAngleX = d.ReadSingle();
				c.MinAngleX = minAngleX;
				continue;
			}
			case 7:
			{
				if (c == null)
				{
					CameraSettings created = new CameraSettings();
					global::ProtoBuf.ProtoReader.NoteObject(created, d);
					c = created;
				}
				float minZoom = d.ReadSingle();
				c.MinZoom = minZoom;
				continue;
			}
			case 8:
			{
				if (c == null)
				{
					CameraSettings created = new CameraSettings();
					global::ProtoBuf.ProtoReader.NoteObject(created, d);
					c = created;
				}
				// The current position is passed in so that ReadATransportObject can merge into an
				// existing Float3. A null result leaves the property as it was.
				Float3 current = c.ObserveScenePosition;
				SubItemToken token = ProtoReader.StartSubItem(d);
				Float3 result = (Float3)ReadATransportObject(current, d);
				global::ProtoBuf.ProtoReader.EndSubItem(token, d);
				Float3 position = result;
				if (position != null)
				{
					c.ObserveScenePosition = position;
				}
				continue;
			}
			case 9:
			{
				if (c == null)
				{
					CameraSettings created = new CameraSettings();
					global::ProtoBuf.ProtoReader.NoteObject(created, d);
					c = created;
				}
				float perspectiveZoomSpeed = d.ReadSingle();
				c.PerspectiveZoomSpeed = perspectiveZoomSpeed;
				continue;
			}
			}
			// Unknown fields are skipped, but they still cause the instance to be created.
			if (c == null)
			{
				CameraSettings created = new CameraSettings();
				global::ProtoBuf.ProtoReader.NoteObject(created, d);
				c = created;
			}
			d.SkipField();
		}
		// An empty message yields a CameraSettings with its constructor defaults, which keeps the
		// result non-null.
		if (c == null)
		{
			CameraSettings created = new CameraSettings();
			global::ProtoBuf.ProtoReader.NoteObject(created, d);
			c = created;
		}
		return c;
	}

	/// <summary>
	/// Writes the enemy-spawn fields 1 to 6. Ints equal to 0 are omitted, and the two Int2 values
	/// are nested messages written only when non-null. A negative int written by WriteInt32 as a
	/// varint takes ten bytes, because it is sign-extended to 64 bits.
	/// </summary>
	private static void WriteEnemyRobotSpawnSettings(EnemyRobotSpawnSettings c, global::ProtoBuf.ProtoWriter d)
	{
		if (c.GetType() != typeof(EnemyRobotSpawnSettings))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(EnemyRobotSpawnSettings), c.GetType());
		}
		int debugWavesMultiplier = c.DebugWavesMultiplier;
		if (debugWavesMultiplier != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteInt32(debugWavesMultiplier, d);
		}
		// Field 2 is length-delimited because Int2 is a nested message written by the generic
		// transport writer.
		Int2 distanceFromPlayerArea = c.DistanceFromPlayerArea;
		if (distanceFromPlayerArea != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.String, d);
			SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(distanceFromPlayerArea, d);
			WriteATransportObject(distanceFromPlayerArea, d);
			global::ProtoBuf.ProtoWriter.EndSubItem(token, d);
		}
		int maxWavesCount = c.MaxWavesCount;
		if (maxWavesCount != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteInt32(maxWavesCount, d);
		}
		int startSpawnCalculationHour = c.StartSpawnCalculationHour;
		if (startSpawnCalculationHour != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteInt32(startSpawnCalculationHour, d);
		}
		// This uses a second token so its StartSubItem/EndSubItem pair stays separate from field
		// 2's pair.
		Int2 waveMinMaxDelay = c.WaveMinMaxDelay;
		if (waveMinMaxDelay != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, WireType.String, d);
			SubItemToken token2 = global::ProtoBuf.ProtoWriter.StartSubItem(waveMinMaxDelay, d);
			WriteATransportObject(waveMinMaxDelay, d);
			global::ProtoBuf.ProtoWriter.EndSubItem(token2, d);
		}
		// The float is omitted when it equals 0 and otherwise written as four fixed bytes.
		float waveMinStrengthPart = c.WaveMinStrengthPart;
		if (waveMinStrengthPart != 0f)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, WireType.Fixed32, d);
			global::ProtoBuf.ProtoWriter.WriteSingle(waveMinStrengthPart, d);
		}
	}
}
