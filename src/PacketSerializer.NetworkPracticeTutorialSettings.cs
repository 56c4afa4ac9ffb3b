/*
 * Converts four settings types to and from the protobuf wire format using protobuf-net's
 * ProtoWriter and ProtoReader. Each Write method rejects any runtime subtype and then emits fields
 * in ascending field-number order. It omits scalars equal to zero or false, and it omits null
 * arrays. Each Read method loops over field headers until the message ends. It creates its target
 * lazily, registers it with NoteObject, dispatches on field number and skips unknown numbers.
 * Repeated fields are appended to the array already on the object. Nested BotGroup and
 * BotCommandDelayData messages are framed with StartSubItem/EndSubItem around WriteBotGroup,
 * ReadBotGroup and WriteBotCommandDelayData.
 */
using System;
using System.Collections.Generic;

public sealed partial class PacketSerializer : global::ProtoBuf.Meta.TypeModel
{
	private static void WriteNetworkSettings(global::Apocalypse.NetClient.Models.Settings.NetworkSettings c, global::ProtoBuf.ProtoWriter d)
	{
		// Only the exact type is accepted: an instance of a derived class makes
		// ThrowUnexpectedSubtype throw before any bytes are written, so extra members a subclass
		// might carry are never silently dropped.
		if (c.GetType() != typeof(global::Apocalypse.NetClient.Models.Settings.NetworkSettings))
		{
			global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Settings.NetworkSettings), c.GetType());
		}
		float reconnectionDelay = c.ReconnectionDelay;
		// Zero is not written at all, so a zero delay costs no bytes and the reader leaves the
		// property at whatever the object's constructor set.
		if (reconnectionDelay != 0f)
		{
			// The header byte for field 1 with the Fixed32 wire type is (1 << 3) | 5 = 0x0D,
			// followed by the four bytes of the float.
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Fixed32, d);
			global::ProtoBuf.ProtoWriter.WriteSingle(reconnectionDelay, d);
		}
		int reduceSpeedWhenTicksToPlayMoreThan = c.ReduceSpeedWhenTicksToPlayMoreThan;
		if (reduceSpeedWhenTicksToPlayMoreThan != 0)
		{
			// The Variant header for field 2 is (2 << 3) | 0 = 0x10; a value of 5 then follows as
			// the single varint byte 0x05, while a negative int takes the full ten varint bytes.
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteInt32(reduceSpeedWhenTicksToPlayMoreThan, d);
		}
		bool tempIsAdjustClientSpeedToServerTick = c.TempIsAdjustClientSpeedToServerTick;
		// Booleans are emitted only when true; false is represented by the field's absence.
		if (tempIsAdjustClientSpeedToServerTick)
		{
			// Field numbers here jump from 2 to 4, and later to 8 and 11; the reader's switch uses
			// the same numbers, and both methods must change together.
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteBoolean(tempIsAdjustClientSpeedToServerTick, d);
		}
		float tempTickSpeedAddiction = c.TempTickSpeedAddiction;
		if (tempTickSpeedAddiction != 0f)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Fixed32, d);
			global::ProtoBuf.ProtoWriter.WriteSingle(tempTickSpeedAddiction, d);
		}
		float tempTickSpeedReducement = c.TempTickSpeedReducement;
		if (tempTickSpeedReducement != 0f)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Fixed32, d);
			global::ProtoBuf.ProtoWriter.WriteSingle(tempTickSpeedReducement, d);
		}
		int numberOfTicksToDumpState = c.NumberOfTicksToDumpState;
		if (numberOfTicksToDumpState != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteInt32(numberOfTicksToDumpState, d);
		}
		bool dumpRaycasts = c.DumpRaycasts;
		if (dumpRaycasts)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteBoolean(dumpRaycasts, d);
		}
		bool dumpGrid = c.DumpGrid;
		if (dumpGrid)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(11, global::ProtoBuf.WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteBoolean(dumpGrid, d);
		}
		bool tempAdjustClientSpeedByRunClientTicks = c.TempAdjustClientSpeedByRunClientTicks;
		if (tempAdjustClientSpeedByRunClientTicks)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(12, global::ProtoBuf.WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteBoolean(tempAdjustClientSpeedByRunClientTicks, d);
		}
	}

	private static global::Apocalypse.NetClient.Models.Settings.NetworkSettings ReadNetworkSettings(global::Apocalypse.NetClient.Models.Settings.NetworkSettings c, global::ProtoBuf.ProtoReader d)
	{
		int fieldNumber;
		// ReadFieldHeader returns 0 at the end of the message or the enclosing sub-item, which
		// ends the loop.
		while ((fieldNumber = d.ReadFieldHeader()) > 0)
		{
			// When the caller passes null, the object is built on the first field seen. NoteObject
			// registers it with the reader so that reference tracking can resolve it.
			if (c == null)
			{
				c = new global::Apocalypse.NetClient.Models.Settings.NetworkSettings();
				global::ProtoBuf.ProtoReader.NoteObject(c, d);
			}
			switch (fieldNumber)
			{
			case 1:
				// A scalar field that appears more than once simply overwrites the property, so
				// the last occurrence wins.
				c.ReconnectionDelay = d.ReadSingle();
				continue;
			case 2:
				c.ReduceSpeedWhenTicksToPlayMoreThan = d.ReadInt32();
				continue;
			case 4:
				c.TempIsAdjustClientSpeedToServerTick = d.ReadBoolean();
				continue;
			case 5:
				c.TempTickSpeedAddiction = d.ReadSingle();
				continue;
			case 6:
				c.TempTickSpeedReducement = d.ReadSingle();
				continue;
			case 8:
				c.NumberOfTicksToDumpState = d.ReadInt32();
				continue;
			case 9:
				c.DumpRaycasts = d.ReadBoolean();
				continue;
			case 11:
				c.DumpGrid = d.ReadBoolean();
				continue;
			case 12:
				c.TempAdjustClientSpeedByRunClientTicks = d.ReadBoolean();
				continue;
			// Unknown field numbers, including the gaps 3, 7 and 10, are skipped with their
			// payloads, so a stream carrying extra fields still reads.
			default:
				d.SkipField();
				continue;
			}
		}
		// An empty message with no fields still yields a fresh default instance rather than null.
		if (c == null)
		{
			c = new global::Apocalypse.NetClient.Models.Settings.NetworkSettings();
			global::ProtoBuf.ProtoReader.NoteObject(c, d);
		}
		return c;
	}

	private static void WritePracticeModeSettings(global::Apocalypse.NetClient.Models.Settings.PracticeModeSettings c, global::ProtoBuf.ProtoWriter d)
	{
		if (c.GetType() != typeof(global::Apocalypse.NetClient.Models.Settings.PracticeModeSettings))
		{
			global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Settings.PracticeModeSettings), c.GetType());
		}
		global::Apocalypse.NetClient.Models.Settings.BotGroup[] botGroups = c.BotGroups;
		// A null array writes nothing, and since BotGroups is the only field this returns with an
		// empty message; an empty array produces the same bytes.
		if (botGroups == null)
		{
			return;
		}
		foreach (global::Apocalypse.NetClient.Models.Settings.BotGroup botGroup in botGroups)
		{
			// Null entries are dropped rather than encoded, so an array [a, null, b] reads back as
			// [a, b].
			if (botGroup == null)
			{
				continue;
			}
			// Each group is a length-delimited (String wire type) field 1. StartSubItem reserves
			// the length prefix and EndSubItem fills it once WriteBotGroup has written the body,
			// so the three calls must stay in this order.
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, d);
			global::ProtoBuf.SubItemToken value = global::ProtoBuf.ProtoWriter.StartSubItem(botGroup, d);
			WriteBotGroup(botGroup, d);
			global::ProtoBuf.ProtoWriter.EndSubItem(value, d);
		}
	}

	private static global::Apocalypse.NetClient.Models.Settings.PracticeModeSettings ReadPracticeModeSettings(global::Apocalypse.NetClient.Models.Settings.PracticeModeSettings c, global::ProtoBuf.ProtoReader d)
	{
		int fieldNumber;
		while ((fieldNumber = d.ReadFieldHeader()) > 0)
		{
			if (c == null)
			{
				c = new global::Apocalypse.NetClient.Models.Settings.PracticeModeSettings();
				global::ProtoBuf.ProtoReader.NoteObject(c, d);
			}
			// Only field 1 is understood here; anything else is skipped.
			if (fieldNumber != 1)
			{
				d.SkipField();
				continue;
			}
			List<global::Apocalypse.NetClient.Models.Settings.BotGroup> readGroups = new List<global::Apocalypse.NetClient.Models.Settings.BotGroup>();
			// The current field number is kept so the do/while can gather consecutive field-1
			// entries in one pass. TryReadFieldHeader consumes the next header only when it
			// matches and otherwise leaves it for the outer loop.
			int groupFieldNumber = d.FieldNumber;
			do
			{
				global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(d);
				// Each element is read into a new BotGroup by passing null, framed by the sub-item
				// token so ReadBotGroup stops at the element's length boundary.
				global::Apocalypse.NetClient.Models.Settings.BotGroup result = ReadBotGroup(null, d);
				global::ProtoBuf.ProtoReader.EndSubItem(token, d);
				readGroups.Add(result);
			}
			while (d.TryReadFieldHeader(groupFieldNumber));
			// New groups are appended to any array already on the object, not substituted for it.
			// For example, 2 existing groups plus a run of 3 read give a 5-element array with the
			// existing ones first. This also covers field 1 appearing in separate runs.
			global::Apocalypse.NetClient.Models.Settings.BotGroup[] existingGroups = c.BotGroups;
			int existingLength = existingGroups == null ? 0 : existingGroups.Length;
			global::Apocalypse.NetClient.Models.Settings.BotGroup[] combinedGroups = new global::Apocalypse.NetClient.Models.Settings.BotGroup[existingLength + readGroups.Count];
			if (existingLength != 0)
			{
				existingGroups.CopyTo(combinedGroups, 0);
			}
			// List.CopyTo writes the read groups starting at index existingLength, directly after
			// the copied old ones.
			readGroups.CopyTo(combinedGroups, existingLength);
			c.BotGroups = combinedGroups;
		}
		if (c == null)
		{
			c = new global::Apocalypse.NetClient.Models.Settings.PracticeModeSettings();
			global::ProtoBuf.ProtoReader.NoteObject(c, d);
		}
		return c;
	}

	private static void WriteTutorialSettings(global::Apocalypse.NetClient.Models.Settings.TutorialSettings c, global::ProtoBuf.ProtoWriter d)
	{
		if (c.GetType() != typeof(global::Apocalypse.NetClient.Models.Settings.TutorialSettings))
		{
			global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Settings.TutorialSettings), c.GetType());
		}
		// The local name drops the trailing 2 of the property, but it holds
		// RequiredPvp1X1BattlesBefore2X2 and is written as field 1.
		int requiredPvp1X1BattlesBefore2X = c.RequiredPvp1X1BattlesBefore2X2;
		if (requiredPvp1X1BattlesBefore2X != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteInt32(requiredPvp1X1BattlesBefore2X, d);
		}
		bool autoStartTutorial = c.AutoStartTutorial;
		if (autoStartTutorial)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteBoolean(autoStartTutorial, d);
		}
		int requiredPvBotsBattlesBefore2X = c.RequiredPvBotsBattlesBefore2X2;
		if (requiredPvBotsBattlesBefore2X != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteInt32(requiredPvBotsBattlesBefore2X, d);
		}
		bool isPracticeButtonEnabled = c.IsPracticeButtonEnabled;
		if (isPracticeButtonEnabled)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteBoolean(isPracticeButtonEnabled, d);
		}
		// This array is the last field, so the early return on null skips nothing that would
		// otherwise follow.
		float[] timestampsToStartPvBotsAutomatically = c.TimestampsToStartPvBotsAutomatically;
		if (timestampsToStartPvBotsAutomatically == null)
		{
			return;
		}
		// Timestamps are written unpacked, one header per element. Each takes 5 bytes: header (5
		// << 3) | 5 = 0x2D plus four float bytes, so three timestamps cost 15 bytes.
		foreach (float value in timestampsToStartPvBotsAutomatically)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Fixed32, d);
			global::ProtoBuf.ProtoWriter.WriteSingle(value, d);
		}
	}

	private static global::Apocalypse.NetClient.Models.Settings.TutorialSettings ReadTutorialSettings(global::Apocalypse.NetClient.Models.Settings.TutorialSettings c, global::ProtoBuf.ProtoReader d)
	{
		int fieldNumber;
		while ((fieldNumber = d.ReadFieldHeader()) > 0)
		{
			if (c == null)
			{
				c = new global::Apocalypse.NetClient.Models.Settings.TutorialSettings();
				global::ProtoBuf.ProtoReader.NoteObject(c, d);
			}
			switch (fieldNumber)
			{
			case 1:
				c.RequiredPvp1X1BattlesBefore2X2 = d.ReadInt32();
				continue;
			case 2:
				c.AutoStartTutorial = d.ReadBoolean();
				continue;
			case 3:
				c.RequiredPvBotsBattlesBefore2X2 = d.ReadInt32();
				continue;
			case 4:
				c.IsPracticeButtonEnabled = d.ReadBoolean();
				continue;
			case 5:
			{
				List<float> readValues = new List<float>();
				// Field 5 is accepted in both encodings. A String wire type means a packed block
				// of floats, read until HasSubValue reports the sub-item exhausted. Any other wire
				// type means unpacked entries with one header each.
				if (d.WireType == global::ProtoBuf.WireType.String)
				{
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(d);
					while (global::ProtoBuf.ProtoReader.HasSubValue(global::ProtoBuf.WireType.Fixed32, d))
					{
						readValues.Add(d.ReadSingle());
					}
					global::ProtoBuf.ProtoReader.EndSubItem(token, d);
				}
				else
				{
					// In the unpacked form the first value's header is already consumed. Later
					// values are taken only while the next header repeats field 5.
					int fieldNumber2 = d.FieldNumber;
					do
					{
						readValues.Add(d.ReadSingle());
					}
					while (d.TryReadFieldHeader(fieldNumber2));
				}
				// As with bot groups, read values are appended after any existing timestamps. For
				// example, an existing [1.5] plus read [3, 4] gives [1.5, 3, 4].
				float[] existingValues = c.TimestampsToStartPvBotsAutomatically;
				int existingLength = existingValues == null ? 0 : existingValues.Length;
				float[] combinedValues = new float[existingLength + readValues.Count];
				if (existingLength != 0)
				{
					existingValues.CopyTo(combinedValues, 0);
				}
				readValues.CopyTo(combinedValues, existingLength);
				c.TimestampsToStartPvBotsAutomatically = combinedValues;
				continue;
			}
			default:
				d.SkipField();
				continue;
			}
		}
		if (c == null)
		{
			c = new global::Apocalypse.NetClient.Models.Settings.TutorialSettings();
			global::ProtoBuf.ProtoReader.NoteObject(c, d);
		}
		return c;
	}

	private static void WriteActiveBotSettings(global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings c, global::ProtoBuf.ProtoWriter d)
	{
		// The same exact-type check as the other writers, so a derived ActiveBotSettings is
		// rejected before any output.
		if (c.GetType() != typeof(global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings))
		{
			global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings), c.GetType());
		}
		// The fields here follow the same pattern: ints as Variant and floats as Fixed32, each
		// skipped when zero, in ascending numbers 1 through 30 with no gaps.
		int enemyBotTicksToStartRetreat = c.EnemyBotTicksToStartRetreat;
		if (enemyBotTicksToStartRetreat != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteInt32(enemyBotTicksToStartRetreat, d);
		}
		int enemyBotTicksToCompleteRetreat = c.EnemyBotTicksToCompleteRetreat;
		if (enemyBotTicksToCompleteRetreat != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteInt32(enemyBotTicksToCompleteRetreat, d);
		}
		int enemyRangeUnderstandEnemyGoesToMe = c.EnemyRangeUnderstandEnemyGoesToMe;
		if (enemyRangeUnderstandEnemyGoesToMe != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteInt32(enemyRangeUnderstandEnemyGoesToMe, d);
		}
		float enemyTakeRandomPositionWhenEnemyGoesToMe = c.EnemyTakeRandomPositionWhenEnemyGoesToMe;
		if (enemyTakeRandomPositionWhenEnemyGoesToMe != 0f)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Fixed32, d);
			global::ProtoBuf.ProtoWriter.WriteSingle(enemyTakeRandomPositionWhenEnemyGoesToMe, d);
		}
		float enemyChooseMinDistanceToAttack = c.EnemyChooseMinDistanceToAttack;
		if (enemyChooseMinDistanceToAttack != 0f)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Fixed32, d);
			global::ProtoBuf.ProtoWriter.WriteSingle(enemyChooseMinDistanceToAttack, d);
		}
		float enemyMaxDistanceToAttackCorrectingGrid = c.EnemyMaxDistanceToAttackCorrectingGrid;
		if (enemyMaxDistanceToAttackCorrectingGrid != 0f)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Fixed32, d);
			global::ProtoBuf.ProtoWriter.WriteSingle(enemyMaxDistanceToAttackCorrectingGrid, d);
		}
		int enemyAttemptsToFindGoodPlaceToAttack = c.EnemyAttemptsToFindGoodPlaceToAttack;
		if (enemyAttemptsToFindGoodPlaceToAttack != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteInt32(enemyAttemptsToFindGoodPlaceToAttack, d);
		}
		float retreatCenterToSearchRelativeToAttackVector = c.RetreatCenterToSearchRelativeToAttackVector;
		if (retreatCenterToSearchRelativeToAttackVector != 0f)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.Fixed32, d);
			global::ProtoBuf.ProtoWriter.WriteSingle(retreatCenterToSearchRelativeToAttackVector, d);
		}
		float retreatRadiusToSearchRelativeToAttackVector = c.RetreatRadiusToSearchRelativeToAttackVector;
		if (retreatRadiusToSearchRelativeToAttackVector != 0f)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.Fixed32, d);
			global::ProtoBuf.ProtoWriter.WriteSingle(retreatRadiusToSearchRelativeToAttackVector, d);
		}
		int retreatAttemptsToFindSafePlace = c.RetreatAttemptsToFindSafePlace;
		if (retreatAttemptsToFindSafePlace != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteInt32(retreatAttemptsToFindSafePlace, d);
		}
		int friendTicksToStartRetreat = c.FriendTicksToStartRetreat;
		if (friendTicksToStartRetreat != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(11, global::ProtoBuf.WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteInt32(friendTicksToStartRetreat, d);
		}
		int friendTicksToCompleteRetreat = c.FriendTicksToCompleteRetreat;
		if (friendTicksToCompleteRetreat != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(12, global::ProtoBuf.WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteInt32(friendTicksToCompleteRetreat, d);
		}
		int friendRangeUnderstandEnemyGoesToMe = c.FriendRangeUnderstandEnemyGoesToMe;
		if (friendRangeUnderstandEnemyGoesToMe != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(13, global::ProtoBuf.WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteInt32(friendRangeUnderstandEnemyGoesToMe, d);
		}
		int friendRangeToFindNewEnemy = c.FriendRangeToFindNewEnemy;
		if (friendRangeToFindNewEnemy != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(14, global::ProtoBuf.WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteInt32(friendRangeToFindNewEnemy, d);
		}
		float friendBotFriendlyDistance = c.FriendBotFriendlyDistance;
		if (friendBotFriendlyDistance != 0f)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(15, global::ProtoBuf.WireType.Fixed32, d);
			global::ProtoBuf.ProtoWriter.WriteSingle(friendBotFriendlyDistance, d);
		}
		float friendDetectEnemyDistance = c.FriendDetectEnemyDistance;
		if (friendDetectEnemyDistance != 0f)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(16, global::ProtoBuf.WireType.Fixed32, d);
			global::ProtoBuf.ProtoWriter.WriteSingle(friendDetectEnemyDistance, d);
		}
		float friendMinDistanceToPlayerUnit = c.FriendMinDistanceToPlayerUnit;
		if (friendMinDistanceToPlayerUnit != 0f)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(17, global::ProtoBuf.WireType.Fixed32, d);
			global::ProtoBuf.ProtoWriter.WriteSingle(friendMinDistanceToPlayerUnit, d);
		}
		float friendMaxDistanceFromPlayerUnit = c.FriendMaxDistanceFromPlayerUnit;
		if (friendMaxDistanceFromPlayerUnit != 0f)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(18, global::ProtoBuf.WireType.Fixed32, d);
			global::ProtoBuf.ProtoWriter.WriteSingle(friendMaxDistanceFromPlayerUnit, d);
		}
		int friendAttemptsToFindProtectionPlace = c.FriendAttemptsToFindProtectionPlace;
		if (friendAttemptsToFindProtectionPlace != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(19, global::ProtoBuf.WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteInt32(friendAttemptsToFindProtectionPlace, d);
		}
		// Base delays are a repeated sub-message at field 20, written in numeric order between
		// field 19 and field 21. Null elements are skipped and the rest are framed by
		// StartSubItem/EndSubItem around WriteBotCommandDelayData.
		global::Apocalypse.NetClient.Models.Settings.BotCommandDelayData[] baseDelayForBotLevels = c.BaseDelayForBotLevels;
		if (baseDelayForBotLevels != null)
		{
			foreach (global::Apocalypse.NetClient.Models.Settings.BotCommandDelayData botCommandDelayData in baseDelayForBotLevels)
			{
				if (botCommandDelayData != null)
				{
					// Each element gets its own field-20 header, so n non-null entries produce n
					// separate length-delimited records.
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(20, global::ProtoBuf.WireType.String, d);
					global::ProtoBuf.SubItemToken value = global::ProtoBuf.ProtoWriter.StartSubItem(botCommandDelayData, d);
					WriteBotCommandDelayData(botCommandDelayData, d);
					global::ProtoBuf.ProtoWriter.EndSubItem(value, d);
				}
			}
		}
		int apmWeightForMoveCommand = c.ApmWeightForMoveCommand;
		if (apmWeightForMoveCommand != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(21, global::ProtoBuf.WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteInt32(apmWeightForMoveCommand, d);
		}
		int apmWeightForAttackCommand = c.ApmWeightForAttackCommand;
		if (apmWeightForAttackCommand != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(22, global::ProtoBuf.WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteInt32(apmWeightForAttackCommand, d);
		}
		int apmWeightForUnitSkill = c.ApmWeightForUnitSkill;
		if (apmWeightForUnitSkill != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(23, global::ProtoBuf.WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteInt32(apmWeightForUnitSkill, d);
		}
		int maxPlayerEfficiencyLevel = c.MaxPlayerEfficiencyLevel;
		if (maxPlayerEfficiencyLevel != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(24, global::ProtoBuf.WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteInt32(maxPlayerEfficiencyLevel, d);
		}
		float apmMeasureInterval = c.ApmMeasureInterval;
		if (apmMeasureInterval != 0f)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(25, global::ProtoBuf.WireType.Fixed32, d);
			global::ProtoBuf.ProtoWriter.WriteSingle(apmMeasureInterval, d);
		}
		// The locals are numbered one lower than the properties they read: ApmForLevel2 goes to
		// field 26 and ApmForLevel3 to field 27.
		float apmForLevel = c.ApmForLevel2;
		if (apmForLevel != 0f)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(26, global::ProtoBuf.WireType.Fixed32, d);
			global::ProtoBuf.ProtoWriter.WriteSingle(apmForLevel, d);
		}
		float apmForLevel2 = c.ApmForLevel3;
		if (apmForLevel2 != 0f)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(27, global::ProtoBuf.WireType.Fixed32, d);
			global::ProtoBuf.ProtoWriter.WriteSingle(apmForLevel2, d);
		}
		// Teammate delays use the same element framing as the base delays but are written under
		// field 28.
		global::Apocalypse.NetClient.Models.Settings.BotCommandDelayData[] teammateDelayForBotLevels = c.TeammateDelayForBotLevels;
		if (teammateDelayForBotLevels != null)
		{
			foreach (global::Apocalypse.NetClient.Models.Settings.BotCommandDelayData botCommandDelayData2 in teammateDelayForBotLevels)
			{
				if (botCommandDelayData2 != null)
				{
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(28, global::ProtoBuf.WireType.String, d);
					global::ProtoBuf.SubItemToken value2 = global::ProtoBuf.ProtoWriter.StartSubItem(botCommandDelayData2, d);
					WriteBotCommandDelayData(botCommandDelayData2, d);
					global::ProtoBuf.ProtoWriter.EndSubItem(value2, d);
				}
			}
		}
		int friendlyBotLevel = c.FriendlyBotLevel;
		if (friendlyBotLevel != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(29, global::ProtoBuf.WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteInt32(friendlyBotLevel, d);
		}
		// Being the last field, a null array just ends the method; nothing follows that the return
		// could skip.
		float[] apmForEnemyBotLevels = c.ApmForEnemyBotLevels;
		if (apmForEnemyBotLevels == null)
		{
			return;
		}
		// Enemy-bot APM values are written unpacked, each as a field-30 Fixed32 entry; an empty
		// array writes nothing, the same as null.
		foreach (float value3 in apmForEnemyBotLevels)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(30, global::ProtoBuf.WireType.Fixed32, d);
			global::ProtoBuf.ProtoWriter.WriteSingle(value3, d);
		}
	}
}
