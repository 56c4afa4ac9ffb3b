/*
 * Picks a writer for an object from a numeric type key and hands the object to it. The key first
 * selects a bucket of 128 keys by integer division, and an inner switch on the full key then
 * selects the one case for that type. That case casts the object to its type and passes it, with
 * the same ProtoWriter, to the matching Write method of this class. Control ends either in exactly
 * one writer call followed by a return, or in a return that writes nothing. No field is read or
 * written here, so calls share no state and need no order among themselves.
 */
using System.Collections.Generic;
using ProtoBuf.Meta;
using ProtoBuf;
using Apocalypse.NetClient.Network;
using Apocalypse.NetClient.Api;
using Apocalypse.NetClient.Api.Client;
using Apocalypse.NetClient.Api.Configuration;
using Apocalypse.NetClient.Api.Game;
using Apocalypse.NetClient.Api.Leaderboard;
using Apocalypse.NetClient.Api.Metrics;
using Apocalypse.NetClient.Api.Player;
using Apocalypse.NetClient.Messages.Game;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.NetClient.Models.Game;
using Apocalypse.NetClient.Models.Registry;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.NetClient.Models.System;
using Apocalypse.Services.Network;

public sealed partial class PacketSerializer : TypeModel {
	/// <summary>
	/// Writes dataArg with the writer chosen by cacheRefId. The object's runtime type must fit the
	/// cast for its key; a mismatched object throws InvalidCastException at the cast, before its
	/// writer runs. A key with no case, meaning below 0 or above 184, writes nothing and throws
	/// nothing, so the caller gets no sign that the object was skipped.
	/// </summary>
	protected override void Serialize(int cacheRefId, object dataArg, ProtoWriter protoWriterArg) {
		// num is a copy of cacheRefId that is never reassigned, so the outer bucket test and the
		// inner exact match always see the same key.
		int num = cacheRefId;

		// Keys are split into buckets of 128 by integer division, and the inner switch then
		// matches the exact key. Key 135 gives 135 / 128 = 1, so it lands in bucket 1 and is
		// written as a LeaderboardResponse. Key 46 gives 46 / 128 = 0 and is written as an Int2.
		// C# division truncates toward zero, so keys -1 to -127 also give 0 and reach the bucket 0
		// switch, where no case matches them.
		switch (num / 128) {
			// Every key from -127 to 127 reaches bucket 0, because each of them divides by 128 to
			// 0. Keys of -128 and below give -1 or less, for example -128 / 128 = -1 and -255 /
			// 128 = -1. They match no outer case at all, so they also return without writing.
			case 0:
				// The pairing of key to type exists only in these cases. Moving a type to another
				// number changes which writer an existing key reaches, and a caller still passing
				// the old key for that object fails at the cast.
				switch (num) {
					// Each key in these switches names one type, and each type has one key. The
					// KeyValuePair writer is the only method reached from two keys. A cast to a
					// class also accepts its subclasses, so an object passed under the key of a
					// class it derives from passes the cast and is written by that class's writer
					// instead of its own.
					case 0:
						// Every case casts, writes and returns at once, so no matched key ever
						// falls through to the break after its switch. For a reference type, a
						// null dataArg passes the cast and reaches the writer as null.
						WriteAClientMessage((AClientMessage)dataArg, protoWriterArg);
						return;
					// Keys 1 to 29 form one unbroken run of packet types, each with its own key.
					// For example, key 13, not 12, reaches the RandomSynchronizationResponsePacket
					// writer, while 12 belongs to the request type just before it.
					case 1:
						WriteNetworkPacket((NetworkPacket)dataArg, protoWriterArg);
						return;
					case 2:
						WriteBattleSessionPacket((BattleSessionPacket)dataArg, protoWriterArg);
						return;
					case 3:
						WriteBattleCommandPacket((BattleCommandPacket)dataArg, protoWriterArg);
						return;
					case 4:
						WriteBattlePlayerCommandPacket((BattlePlayerCommandPacket)dataArg, protoWriterArg);
						return;
					case 5:
						WriteGotoOpenChestPacket((GotoOpenChestPacket)dataArg, protoWriterArg);
						return;
					case 6:
						WriteRepairWallPacket((RepairWallPacket)dataArg, protoWriterArg);
						return;
					case 7:
						WriteSkillCommandPacket((SkillCommandPacket)dataArg, protoWriterArg);
						return;
					case 8:
						WritePrototypeMoveCommandPacket((PrototypeMoveCommandPacket)dataArg, protoWriterArg);
						return;
					case 9:
						WritePrototypeUnitAttackCommandPacket((PrototypeUnitAttackCommandPacket)dataArg, protoWriterArg);
						return;
					case 10:
						WriteChangeUnitWeaponPacket((ChangeUnitWeaponPacket)dataArg, protoWriterArg);
						return;
					case 11:
						WriteClearChestPacket((ClearChestPacket)dataArg, protoWriterArg);
						return;
					case 12:
						WriteRequestRandomSynchronizationPacket((RequestRandomSynchronizationPacket)dataArg, protoWriterArg);
						return;
					case 13:
						WriteRandomSynchronizationResponsePacket((RandomSynchronizationResponsePacket)dataArg, protoWriterArg);
						return;
					case 14:
						WriteVerifyClientRandomPacket((VerifyClientRandomPacket)dataArg, protoWriterArg);
						return;
					case 15:
						WritePlayerLeftBattleSessionPacket((PlayerLeftBattleSessionPacket)dataArg, protoWriterArg);
						return;
					case 16:
						WriteTempMessagePacket((TempMessagePacket)dataArg, protoWriterArg);
						return;
					case 17:
						WriteMatchmakingPacket((MatchmakingPacket)dataArg, protoWriterArg);
						return;
					case 18:
						WriteSuccessfulMatchmakingPacket((SuccessfulMatchmakingPacket)dataArg, protoWriterArg);
						return;
					case 19:
						WriteBattleInvitationPacket((BattleInvitationPacket)dataArg, protoWriterArg);
						return;
					case 20:
						WriteTickPacket((TickPacket)dataArg, protoWriterArg);
						return;
					case 21:
						WriteSynchronizeBattleStartPacket((SynchronizeBattleStartPacket)dataArg, protoWriterArg);
						return;
					case 22:
						WriteReadyToStartBattlePacket((ReadyToStartBattlePacket)dataArg, protoWriterArg);
						return;
					case 23:
						WriteAllPlayersReadyToStartBattlePacket((AllPlayersReadyToStartBattlePacket)dataArg, protoWriterArg);
						return;
					case 24:
						WriteBattleStartFailedPacket((BattleStartFailedPacket)dataArg, protoWriterArg);
						return;
					case 25:
						WriteDumpBattleStatePacket((DumpBattleStatePacket)dataArg, protoWriterArg);
						return;
					case 26:
						WriteStartDumpingSessionPacket((StartDumpingSessionPacket)dataArg, protoWriterArg);
						return;
					case 27:
						WriteErrorStatesAreOutOfSyncPacket((ErrorStatesAreOutOfSyncPacket)dataArg, protoWriterArg);
						return;
					case 28:
						WriteDumpBattleRaycastPacket((DumpBattleRaycastPacket)dataArg, protoWriterArg);
						return;
					case 29:
						WriteGameSessionStatePacket((GameSessionStatePacket)dataArg, protoWriterArg);
						return;
					// The config keys 30 to 44 and the registry keys 63 to 77 list the same
					// fifteen types in the same order, 33 apart. ArmorConfig is 31 and
					// ArmorConfigRegistry is 31 + 33 = 64, and WeaponConfig is 44 and
					// WeaponConfigRegistry is 77. Nothing in this method checks that offset, so it
					// holds only as long as both runs are edited together.
					case 30:
						WriteAConfig((AConfig)dataArg, protoWriterArg);
						return;
					case 31:
						WriteArmorConfig((ArmorConfig)dataArg, protoWriterArg);
						return;
					case 32:
						WriteEnemyWaveConfig((EnemyWaveConfig)dataArg, protoWriterArg);
						return;
					case 33:
						WriteEntityUpgradeConfig((EntityUpgradeConfig)dataArg, protoWriterArg);
						return;
					case 34:
						WriteEventConfig((EventConfig)dataArg, protoWriterArg);
						return;
					case 35:
						WriteFocusPointConfig((FocusPointConfig)dataArg, protoWriterArg);
						return;
					case 36:
						WriteHumanUnitConfig((HumanUnitConfig)dataArg, protoWriterArg);
						return;
					case 37:
						WriteInventoryConfig((InventoryConfig)dataArg, protoWriterArg);
						return;
					case 38:
						WriteModificationConfig((ModificationConfig)dataArg, protoWriterArg);
						return;
					case 39:
						WritePowerupConfig((PowerupConfig)dataArg, protoWriterArg);
						return;
					case 40:
						WriteRobotUnitConfig((RobotUnitConfig)dataArg, protoWriterArg);
						return;
					case 41:
						WriteSkillConfig((SkillConfig)dataArg, protoWriterArg);
						return;
					case 42:
						WriteSkillEffectConfig((SkillEffectConfig)dataArg, protoWriterArg);
						return;
					case 43:
						WriteStructureConfig((StructureConfig)dataArg, protoWriterArg);
						return;
					case 44:
						WriteWeaponConfig((WeaponConfig)dataArg, protoWriterArg);
						return;
					case 45:
						WriteADataType((ADataType)dataArg, protoWriterArg);
						return;
					case 46:
						WriteInt2((Int2)dataArg, protoWriterArg);
						return;
					case 47:
						WriteFloat2((Float2)dataArg, protoWriterArg);
						return;
					// PairFixed4X4 is at 48 in bucket 0, while Fixed4X4 is at 153 in bucket 1 (153
					// / 128 = 1). Types with related names can therefore sit in different buckets
					// and are found only by their exact key.
					case 48:
						WritePairFixed4X4((PairFixed4X4)dataArg, protoWriterArg);
						return;
					case 49:
						WriteInt3((Int3)dataArg, protoWriterArg);
						return;
					case 50:
						WriteFloat3((Float3)dataArg, protoWriterArg);
						return;
					case 51:
						WriteAGameData((AGameData)dataArg, protoWriterArg);
						return;
					case 52:
						WriteClientState((ClientState)dataArg, protoWriterArg);
						return;
					case 53:
						WriteDumpTickData((DumpTickData)dataArg, protoWriterArg);
						return;
					case 54:
						WriteFloatTestData((FloatTestData)dataArg, protoWriterArg);
						return;
					case 55:
						WriteNavigationGridData((NavigationGridData)dataArg, protoWriterArg);
						return;
					case 56:
						WriteNavigationNodeData((NavigationNodeData)dataArg, protoWriterArg);
						return;
					case 57:
						WriteObstacleTransportData((ObstacleTransportData)dataArg, protoWriterArg);
						return;
					case 58:
						WriteDestroyableGeometryTransportData((DestroyableGeometryTransportData)dataArg, protoWriterArg);
						return;
					case 59:
						WritePlayerProfile((PlayerProfile)dataArg, protoWriterArg);
						return;
					case 60:
						WriteGameMode((GameMode)dataArg, protoWriterArg);
						return;
					case 61:
						WriteGameSession((GameSession)dataArg, protoWriterArg);
						return;
					case 62:
						WritePlayerInfo((PlayerInfo)dataArg, protoWriterArg);
						return;
					// AConfigRegistry at 63 opens the registry run that mirrors the configs from
					// key 30. A registry object passed with its config's key reaches the config
					// type's cast, not its own writer.
					case 63:
						WriteAConfigRegistry((AConfigRegistry)dataArg, protoWriterArg);
						return;
					case 64:
						WriteArmorConfigRegistry((ArmorConfigRegistry)dataArg, protoWriterArg);
						return;
					case 65:
						WriteEnemyWaveConfigRegistry((EnemyWaveConfigRegistry)dataArg, protoWriterArg);
						return;
					case 66:
						WriteEntityUpgradeConfigRegistry((EntityUpgradeConfigRegistry)dataArg, protoWriterArg);
						return;
					case 67:
						WriteEventConfigRegistry((EventConfigRegistry)dataArg, protoWriterArg);
						return;
					case 68:
						WriteFocusPointConfigRegistry((FocusPointConfigRegistry)dataArg, protoWriterArg);
						return;
					case 69:
						WriteHumanUnitConfigRegistry((HumanUnitConfigRegistry)dataArg, protoWriterArg);
						return;
					case 70:
						WriteInventoryConfigRegistry((InventoryConfigRegistry)dataArg, protoWriterArg);
						return;
					case 71:
						WriteModificationConfigRegistry((ModificationConfigRegistry)dataArg, protoWriterArg);
						return;
					case 72:
						WritePowerupConfigRegistry((PowerupConfigRegistry)dataArg, protoWriterArg);
						return;
					case 73:
						WriteRobotUnitConfigRegistry((RobotUnitConfigRegistry)dataArg, protoWriterArg);
						return;
					case 74:
						WriteSkillConfigRegistry((SkillConfigRegistry)dataArg, protoWriterArg);
						return;
					case 75:
						WriteSkillEffectConfigRegistry((SkillEffectConfigRegistry)dataArg, protoWriterArg);
						return;
					case 76:
						WriteStructureConfigRegistry((StructureConfigRegistry)dataArg, protoWriterArg);
						return;
					case 77:
						WriteWeaponConfigRegistry((WeaponConfigRegistry)dataArg, protoWriterArg);
						return;
					// The settings keys run from AKeyValueSettings at 78 to ActiveBotSettings at
					// 87, ten keys in all. The next key, 88, starts the system message run, so a
					// new settings type cannot take 88 without moving ASystemMessage.
					case 78:
						WriteAKeyValueSettings((AKeyValueSettings)dataArg, protoWriterArg);
						return;
					case 79:
						WriteCameraSettings((CameraSettings)dataArg, protoWriterArg);
						return;
					case 80:
						WriteEnemyRobotSpawnSettings((EnemyRobotSpawnSettings)dataArg, protoWriterArg);
						return;
					case 81:
						WriteGameSettings((GameSettings)dataArg, protoWriterArg);
						return;
					case 82:
						WriteLevelGeneratorSettings((LevelGeneratorSettings)dataArg, protoWriterArg);
						return;
					case 83:
						WriteLevelGeometrySettings((LevelGeometrySettings)dataArg, protoWriterArg);
						return;
					case 84:
						WriteNetworkSettings((NetworkSettings)dataArg, protoWriterArg);
						return;
					case 85:
						WritePracticeModeSettings((PracticeModeSettings)dataArg, protoWriterArg);
						return;
					case 86:
						WriteTutorialSettings((TutorialSettings)dataArg, protoWriterArg);
						return;
					case 87:
						WriteActiveBotSettings((ActiveBotSettings)dataArg, protoWriterArg);
						return;
					// Keys 88, 93, 96 and 123 each head a run that follows them: 89 to 92, 94 and
					// 95, 97 to 100, and 124 to 126. Each case still casts to its own exact type,
					// so these runs are only an ordering of keys, not a rule the code enforces.
					case 88:
						WriteASystemMessage((ASystemMessage)dataArg, protoWriterArg);
						return;
					case 89:
						WriteHeartbeatMessage((HeartbeatMessage)dataArg, protoWriterArg);
						return;
					case 90:
						WritePingMessage((PingMessage)dataArg, protoWriterArg);
						return;
					case 91:
						WritePongMessage((PongMessage)dataArg, protoWriterArg);
						return;
					case 92:
						WriteSystemMessageWrapper((SystemMessageWrapper)dataArg, protoWriterArg);
						return;
					case 93:
						WriteAConfigurationMessage((AConfigurationMessage)dataArg, protoWriterArg);
						return;
					case 94:
						WriteConfigurationRequest((ConfigurationRequest)dataArg, protoWriterArg);
						return;
					case 95:
						WriteConfigurationResponse((ConfigurationResponse)dataArg, protoWriterArg);
						return;
					case 96:
						WriteAGameMessage((AGameMessage)dataArg, protoWriterArg);
						return;
					case 97:
						WriteGameModesRequest((GameModesRequest)dataArg, protoWriterArg);
						return;
					case 98:
						WriteGameModesResponse((GameModesResponse)dataArg, protoWriterArg);
						return;
					case 99:
						WriteFindGameRequest((FindGameRequest)dataArg, protoWriterArg);
						return;
					case 100:
						WriteGameSessionResponse((GameSessionResponse)dataArg, protoWriterArg);
						return;
					case 101:
						WriteSerializableModelData((SerializableModelData)dataArg, protoWriterArg);
						return;
					case 102:
						WriteSimpleSerializableModel((SimpleSerializableModel)dataArg, protoWriterArg);
						return;
					case 103:
						WriteInventorySlot((InventorySlot)dataArg, protoWriterArg);
						return;
					case 104:
						WriteItem((Item)dataArg, protoWriterArg);
						return;
					case 105:
						WriteModificatorItem((ModificatorItem)dataArg, protoWriterArg);
						return;
					case 106:
						WriteModification((Modification)dataArg, protoWriterArg);
						return;
					case 107:
						WriteArmor((Armor)dataArg, protoWriterArg);
						return;
					case 108:
						WriteEntityUpgrade((EntityUpgrade)dataArg, protoWriterArg);
						return;
					// GameEntityData at 109 precedes the entity data types at 110 to 121. Each of
					// those types has its own key, so one of them sent under 109 is cast to
					// GameEntityData and written by that writer, not by its own.
					case 109:
						WriteGameEntityData((GameEntityData)dataArg, protoWriterArg);
						return;
					case 110:
						WriteActivatableMechanismData((ActivatableMechanismData)dataArg, protoWriterArg);
						return;
					case 111:
						WriteActivatorContainerData((ActivatorContainerData)dataArg, protoWriterArg);
						return;
					case 112:
						WriteCropContainerData((CropContainerData)dataArg, protoWriterArg);
						return;
					case 113:
						WritePowerupPlaceData((PowerupPlaceData)dataArg, protoWriterArg);
						return;
					case 114:
						WritePowerupSpawnData((PowerupSpawnData)dataArg, protoWriterArg);
						return;
					case 115:
						WriteUnitEntityData((UnitEntityData)dataArg, protoWriterArg);
						return;
					case 116:
						WriteCoreUnitData((CoreUnitData)dataArg, protoWriterArg);
						return;
					case 117:
						WriteRobotUnitData((RobotUnitData)dataArg, protoWriterArg);
						return;
					case 118:
						WriteHumanUnitData((HumanUnitData)dataArg, protoWriterArg);
						return;
					case 119:
						WritePowerupTransportData((PowerupTransportData)dataArg, protoWriterArg);
						return;
					case 120:
						WriteWeaponTransportData((WeaponTransportData)dataArg, protoWriterArg);
						return;
					case 121:
						WriteSkillTransportData((SkillTransportData)dataArg, protoWriterArg);
						return;
					case 122:
						WriteDumpRaycastData((DumpRaycastData)dataArg, protoWriterArg);
						return;
					case 123:
						WriteAPlayerMessage((APlayerMessage)dataArg, protoWriterArg);
						return;
					case 124:
						WritePlayerProfileResponse((PlayerProfileResponse)dataArg, protoWriterArg);
						return;
					case 125:
						WriteUpdatePlayerRequest((UpdatePlayerRequest)dataArg, protoWriterArg);
						return;
					case 126:
						WriteUpdatePushTokenRequest((UpdatePushTokenRequest)dataArg, protoWriterArg);
						return;
					// 127 / 128 = 0, so 127 is the last key bucket 0 can hold. Key 128 moves to
					// bucket 1.
					case 127:
						WriteCommExceptionWrapper((CommExceptionWrapper)dataArg, protoWriterArg);
						return;
				}
				// Bucket 0 has a case for every key from 0 to 127, so only the negative keys -1 to
				// -127 reach this break. They leave the method without writing anything and
				// without an error.
				break;
			// Bucket 1 holds keys 128 to 255, but only 128 to 184 have writers. A new type keyed
			// from 185 to 255 belongs in this inner switch. A key of 256 or more needs a new outer
			// case, because 256 / 128 = 2 matches nothing here and the method returns having
			// written nothing.
			case 1:
				// This inner switch matches the full key, not the remainder after division. Any
				// key that reaches bucket 1 is at least 128, so a case labelled with a small
				// number such as 57 here would never match.
				switch (num) {
					// Key 128 is the first key in bucket 1, because 128 / 128 = 1. The metrics
					// types fill 128 to 132, and 133 goes on to ClientResetEvent.
					case 128:
						WriteAMetricsMessage((AMetricsMessage)dataArg, protoWriterArg);
						return;
					case 129:
						WriteMetricsDescriptor((MetricsDescriptor)dataArg, protoWriterArg);
						return;
					case 130:
						WriteMetricsAggregatedValue((MetricsAggregatedValue)dataArg, protoWriterArg);
						return;
					case 131:
						WriteMetricsReport((MetricsReport)dataArg, protoWriterArg);
						return;
					case 132:
						WriteMetricsData((MetricsData)dataArg, protoWriterArg);
						return;
					case 133:
						WriteClientResetEvent((ClientResetEvent)dataArg, protoWriterArg);
						return;
					case 134:
						WriteGetLeaderboardRequest((GetLeaderboardRequest)dataArg, protoWriterArg);
						return;
					case 135:
						WriteLeaderboardResponse((LeaderboardResponse)dataArg, protoWriterArg);
						return;
					// ATransportObject is also the value type of the pair written under key 181.
					// Key 136 writes an ATransportObject passed on its own. An ATransportObject
					// that sits inside a KeyValuePair is written through key 181 instead.
					case 136:
						WriteATransportObject((ATransportObject)dataArg, protoWriterArg);
						return;
					case 137:
						WriteALeaderboardMessage((ALeaderboardMessage)dataArg, protoWriterArg);
						return;
					// The leaderboard keys are not contiguous. They are 134 and 135, then 137 to
					// 139, with ATransportObject at 136 between them. A key must therefore be read
					// from its own case, not inferred from its neighbours.
					case 138:
						WriteLeaderboardType((LeaderboardType)dataArg, protoWriterArg);
						return;
					case 139:
						WriteAddScoreRequest((AddScoreRequest)dataArg, protoWriterArg);
						return;
					case 140:
						WriteActivateTriggers((ActivateTriggers)dataArg, protoWriterArg);
						return;
					case 141:
						WriteAreaOfEffect((AreaOfEffect)dataArg, protoWriterArg);
						return;
					case 142:
						WriteAreaOfEffectType((AreaOfEffectType)dataArg, protoWriterArg);
						return;
					case 143:
						WriteBuffPropertyType((BuffPropertyType)dataArg, protoWriterArg);
						return;
					case 144:
						WriteEffectType((EffectType)dataArg, protoWriterArg);
						return;
					case 145:
						WriteEntityMask((EntityMask)dataArg, protoWriterArg);
						return;
					case 146:
						WriteGender((Gender)dataArg, protoWriterArg);
						return;
					case 147:
						WriteGeometryBuffs((GeometryBuffs)dataArg, protoWriterArg);
						return;
					case 148:
						WritePowerupType((PowerupType)dataArg, protoWriterArg);
						return;
					case 149:
						WriteSelectTargetWeight((SelectTargetWeight)dataArg, protoWriterArg);
						return;
					case 150:
						WriteSkillType((SkillType)dataArg, protoWriterArg);
						return;
					case 151:
						WriteVisionFlags((VisionFlags)dataArg, protoWriterArg);
						return;
					// Fixed2X6 at 152 and Fixed4X4 at 153 sit next to each other here, but the
					// pair type built on Fixed4X4 is far away at 48. Changing one of these keys
					// does not move the others.
					case 152:
						WriteFixed2X6((Fixed2X6)dataArg, protoWriterArg);
						return;
					case 153:
						WriteFixed4X4((Fixed4X4)dataArg, protoWriterArg);
						return;
					case 154:
						WriteClientNotSupportedError((ClientNotSupportedError)dataArg, protoWriterArg);
						return;
					case 155:
						WritePlayerPushToken((PlayerPushToken)dataArg, protoWriterArg);
						return;
					case 156:
						WriteWwwError((WwwError)dataArg, protoWriterArg);
						return;
					case 157:
						WriteBotCommandDelayData((BotCommandDelayData)dataArg, protoWriterArg);
						return;
					case 158:
						WriteBotGroup((BotGroup)dataArg, protoWriterArg);
						return;
					case 159:
						WriteDynamicMapSize((DynamicMapSize)dataArg, protoWriterArg);
						return;
					case 160:
						WriteEnergyMod((EnergyMod)dataArg, protoWriterArg);
						return;
					case 161:
						WriteEnergyReduceOnApplySkill((EnergyReduceOnApplySkill)dataArg, protoWriterArg);
						return;
					case 162:
						WriteNotification((Notification)dataArg, protoWriterArg);
						return;
					case 163:
						WriteActivatableMechanismState((ActivatableMechanismState)dataArg, protoWriterArg);
						return;
					case 164:
						WriteBattleAlianceData((BattleAlianceData)dataArg, protoWriterArg);
						return;
					case 165:
						WriteBattleContainerToActivate((BattleContainerToActivate)dataArg, protoWriterArg);
						return;
					case 166:
						WriteBattleMapData((BattleMapData)dataArg, protoWriterArg);
						return;
					case 167:
						WriteBattlePlayerAliances((BattlePlayerAliances)dataArg, protoWriterArg);
						return;
					case 168:
						WriteBattlePlayerData((BattlePlayerData)dataArg, protoWriterArg);
						return;
					case 169:
						WriteBattleUnitData((BattleUnitData)dataArg, protoWriterArg);
						return;
					case 170:
						WriteCoordinates((Coordinates)dataArg, protoWriterArg);
						return;
					case 171:
						WriteInventory((Inventory)dataArg, protoWriterArg);
						return;
					case 172:
						WriteModifiableEntity((ModifiableEntity)dataArg, protoWriterArg);
						return;
					case 173:
						WriteModifiableUnit((ModifiableUnit)dataArg, protoWriterArg);
						return;
					case 174:
						WriteModificationReference((ModificationReference)dataArg, protoWriterArg);
						return;
					case 175:
						WriteModifiedEntity((ModifiedEntity)dataArg, protoWriterArg);
						return;
					case 176:
						WriteParameterType((ParameterType)dataArg, protoWriterArg);
						return;
					case 177:
						WritePlayerModifications((PlayerModifications)dataArg, protoWriterArg);
						return;
					case 178:
						WritePlayerResources((PlayerResources)dataArg, protoWriterArg);
						return;
					case 179:
						WritePlayerState((PlayerState)dataArg, protoWriterArg);
						return;
					case 180:
						WriteSlotInEntity((SlotInEntity)dataArg, protoWriterArg);
						// Keys 181 and 182 both call WriteKeyValuePair. The compiler picks the
						// overload from the type arguments of the cast, so the key alone decides
						// which of the two pair shapes is written. Adding a third pair shape needs
						// its own key and its own cast.
						return;
					case 181:
						// KeyValuePair is a struct, so this cast unboxes. A null dataArg throws
						// NullReferenceException. A boxed pair with other type arguments throws
						// InvalidCastException, even if its key and value would fit.
						WriteKeyValuePair((KeyValuePair<string, ATransportObject>)dataArg, protoWriterArg);
						return;
					// This cast and the one under key 181 name different closed generic types. A
					// pair built with string values must therefore be sent with 182, and one built
					// with ATransportObject values must be sent with 181.
					case 182:
						// Same unboxing rule as the case above. A KeyValuePair<string,
						// ATransportObject> is a different type, so it cannot be passed under this
						// key.
						WriteKeyValuePair((KeyValuePair<string, string>)dataArg, protoWriterArg);
						return;
				}
				// Keys 185 to 255 end here without writing anything and without an error.
				break;
		}
	}
}
