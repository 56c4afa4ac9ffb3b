/*
 * Turns a numeric type key into a call to the reader for one type when protobuf-net asks this
 * TypeModel to deserialize an object. Deserialize switches on the key. For most keys it casts the
 * incoming object to the key's type and hands it, with the same ProtoReader, to the typed Read
 * method. For the remaining keys it passes the object uncast to a ReadBoxed helper or to one of
 * the methods _176, _181 and _182. Each ReadBoxed helper replaces a null object with the type's
 * default before calling the typed reader. Whatever the reader returns goes back to the caller as
 * a plain object, and a key outside 0 to 182 yields null.
 */
using System;
using ProtoBuf.Meta;
using ProtoBuf;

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

using Apocalypse.NetClient.Network;

using Apocalypse.Services.Network;

	public sealed partial class PacketSerializer : TypeModel
	{
		/// <summary>
		/// Entry point that protobuf-net calls with a type key, an existing instance to read into
		/// (or null when there is none) and the reader positioned at that object's data. The key
		/// alone chooses the reader; __value is only cast and forwarded. The same ProtoReader
		/// instance is passed on unchanged, so the chosen reader continues from the reader's
		/// current position. A non-null __value of a type other than the one the case names makes
		/// the cast throw InvalidCastException before any data is read.
		/// </summary>
		protected override System.Object Deserialize(System.Int32 num, System.Object __value, ProtoBuf.ProtoReader __reader_param)
		{
			// Keys run without gaps from 0 to 182, one case per type, and every case returns
			// directly, so there is no fall-through between cases. Each key is tied to exactly one
			// type. Renumbering or reordering cases changes which reader handles an incoming key,
			// so the numbering must stay in step with the keys the caller passes in.
			switch(num)
			{
				// Key 0 maps to the client message type from the Api.Client namespace. Keys 1 to
				// 28 that follow all map to packet types from Apocalypse.Services.Network.
				case 0:
					// Worked case: num 0 with __value null casts null to AClientMessage, which
					// succeeds for a class, so ReadAClientMessage receives null and the reader's
					// result is what comes back. With an existing AClientMessage, that same
					// instance is passed in instead.
					return ReadAClientMessage((Apocalypse.NetClient.Api.Client.AClientMessage)__value, __reader_param);
				case 1:
					return ReadNetworkPacket((Apocalypse.Services.Network.NetworkPacket)__value, __reader_param);
				case 2:
					return ReadBattleSessionPacket((Apocalypse.Services.Network.BattleSessionPacket)__value, __reader_param);
				case 3:
					return ReadBattleCommandPacket((Apocalypse.Services.Network.BattleCommandPacket)__value, __reader_param);
				case 4:
					return ReadBattlePlayerCommandPacket((Apocalypse.Services.Network.BattlePlayerCommandPacket)__value, __reader_param);
				case 5:
					return ReadGotoOpenChestPacket((Apocalypse.Services.Network.GotoOpenChestPacket)__value, __reader_param);
				case 6:
					return ReadRepairWallPacket((Apocalypse.Services.Network.RepairWallPacket)__value, __reader_param);
				case 7:
					return ReadSkillCommandPacket((Apocalypse.Services.Network.SkillCommandPacket)__value, __reader_param);
				case 8:
					return ReadPrototypeMoveCommandPacket((Apocalypse.Services.Network.PrototypeMoveCommandPacket)__value, __reader_param);
				case 9:
					return ReadPrototypeUnitAttackCommandPacket((Apocalypse.Services.Network.PrototypeUnitAttackCommandPacket)__value, __reader_param);
				case 10:
					return ReadChangeUnitWeaponPacket((Apocalypse.Services.Network.ChangeUnitWeaponPacket)__value, __reader_param);
				case 11:
					return ReadClearChestPacket((Apocalypse.Services.Network.ClearChestPacket)__value, __reader_param);
				case 12:
					return ReadRequestRandomSynchronizationPacket((Apocalypse.Services.Network.RequestRandomSynchronizationPacket)__value, __reader_param);
				case 13:
					return ReadRandomSynchronizationResponsePacket((Apocalypse.Services.Network.RandomSynchronizationResponsePacket)__value, __reader_param);
				case 14:
					return ReadVerifyClientRandomPacket((Apocalypse.Services.Network.VerifyClientRandomPacket)__value, __reader_param);
				case 15:
					return ReadPlayerLeftBattleSessionPacket((Apocalypse.Services.Network.PlayerLeftBattleSessionPacket)__value, __reader_param);
				case 16:
					return ReadTempMessagePacket((Apocalypse.Services.Network.TempMessagePacket)__value, __reader_param);
				case 17:
					return ReadMatchmakingPacket((Apocalypse.Services.Network.MatchmakingPacket)__value, __reader_param);
				case 18:
					return ReadSuccessfulMatchmakingPacket((Apocalypse.Services.Network.SuccessfulMatchmakingPacket)__value, __reader_param);
				case 19:
					return ReadBattleInvitationPacket((Apocalypse.Services.Network.BattleInvitationPacket)__value, __reader_param);
				case 20:
					return ReadTickPacket((Apocalypse.Services.Network.TickPacket)__value, __reader_param);
				case 21:
					return ReadSynchronizeBattleStartPacket((Apocalypse.Services.Network.SynchronizeBattleStartPacket)__value, __reader_param);
				case 22:
					return ReadReadyToStartBattlePacket((Apocalypse.Services.Network.ReadyToStartBattlePacket)__value, __reader_param);
				case 23:
					return ReadAllPlayersReadyToStartBattlePacket((Apocalypse.Services.Network.AllPlayersReadyToStartBattlePacket)__value, __reader_param);
				case 24:
					return ReadBattleStartFailedPacket((Apocalypse.Services.Network.BattleStartFailedPacket)__value, __reader_param);
				case 25:
					return ReadDumpBattleStatePacket((Apocalypse.Services.Network.DumpBattleStatePacket)__value, __reader_param);
				case 26:
					return ReadStartDumpingSessionPacket((Apocalypse.Services.Network.StartDumpingSessionPacket)__value, __reader_param);
				case 27:
					return ReadErrorStatesAreOutOfSyncPacket((Apocalypse.Services.Network.ErrorStatesAreOutOfSyncPacket)__value, __reader_param);
				case 28:
					return ReadDumpBattleRaycastPacket((Apocalypse.Services.Network.DumpBattleRaycastPacket)__value, __reader_param);
				case 29:
					// Key 29 is the only key mapped into the Messages.Game namespace.
					return ReadGameSessionStatePacket((Apocalypse.NetClient.Messages.Game.GameSessionStatePacket)__value, __reader_param);
				// Keys 30 to 44 map to config types from Models.Config, starting with the AConfig
				// type and followed by the specific configs in alphabetical order.
				case 30:
					return ReadAConfig((Apocalypse.NetClient.Models.Config.AConfig)__value, __reader_param);
				case 31:
					return ReadArmorConfig((Apocalypse.NetClient.Models.Config.ArmorConfig)__value, __reader_param);
				case 32:
					return ReadEnemyWaveConfig((Apocalypse.NetClient.Models.Config.EnemyWaveConfig)__value, __reader_param);
				case 33:
					return ReadEntityUpgradeConfig((Apocalypse.NetClient.Models.Config.EntityUpgradeConfig)__value, __reader_param);
				case 34:
					return ReadEventConfig((Apocalypse.NetClient.Models.Config.EventConfig)__value, __reader_param);
				case 35:
					return ReadFocusPointConfig((Apocalypse.NetClient.Models.Config.FocusPointConfig)__value, __reader_param);
				case 36:
					return ReadHumanUnitConfig((Apocalypse.NetClient.Models.Config.HumanUnitConfig)__value, __reader_param);
				case 37:
					return ReadInventoryConfig((Apocalypse.NetClient.Models.Config.InventoryConfig)__value, __reader_param);
				case 38:
					return ReadModificationConfig((Apocalypse.NetClient.Models.Config.ModificationConfig)__value, __reader_param);
				case 39:
					return ReadPowerupConfig((Apocalypse.NetClient.Models.Config.PowerupConfig)__value, __reader_param);
				case 40:
					return ReadRobotUnitConfig((Apocalypse.NetClient.Models.Config.RobotUnitConfig)__value, __reader_param);
				case 41:
					return ReadSkillConfig((Apocalypse.NetClient.Models.Config.SkillConfig)__value, __reader_param);
				case 42:
					return ReadSkillEffectConfig((Apocalypse.NetClient.Models.Config.SkillEffectConfig)__value, __reader_param);
				case 43:
					return ReadStructureConfig((Apocalypse.NetClient.Models.Config.StructureConfig)__value, __reader_param);
				case 44:
					return ReadWeaponConfig((Apocalypse.NetClient.Models.Config.WeaponConfig)__value, __reader_param);
				// Keys 45 to 50 map to the small types in Models.Data: Int2, Float2, PairFixed4X4,
				// Int3 and Float3 after ADataType. Fixed2X6 and Fixed4X4 from the same namespace
				// are handled only through the boxed helpers at keys 152 and 153.
				case 45:
					return ReadADataType((Apocalypse.NetClient.Models.Data.ADataType)__value, __reader_param);
				case 46:
					return ReadInt2((Apocalypse.NetClient.Models.Data.Int2)__value, __reader_param);
				case 47:
					return ReadFloat2((Apocalypse.NetClient.Models.Data.Float2)__value, __reader_param);
				case 48:
					return ReadPairFixed4X4((Apocalypse.NetClient.Models.Data.PairFixed4X4)__value, __reader_param);
				case 49:
					return ReadInt3((Apocalypse.NetClient.Models.Data.Int3)__value, __reader_param);
				case 50:
					return ReadFloat3((Apocalypse.NetClient.Models.Data.Float3)__value, __reader_param);
				case 51:
					return ReadAGameData((Apocalypse.NetClient.Models.Game.AGameData)__value, __reader_param);
				// Key 52 and keys 53 to 58 map back to Apocalypse.Services.Network types, between
				// the Models.Game keys 51 and 59 to 62.
				case 52:
					return ReadClientState((Apocalypse.Services.Network.ClientState)__value, __reader_param);
				case 53:
					return ReadDumpTickData((Apocalypse.Services.Network.DumpTickData)__value, __reader_param);
				case 54:
					return ReadFloatTestData((Apocalypse.Services.Network.FloatTestData)__value, __reader_param);
				case 55:
					return ReadNavigationGridData((Apocalypse.Services.Network.NavigationGridData)__value, __reader_param);
				case 56:
					return ReadNavigationNodeData((Apocalypse.Services.Network.NavigationNodeData)__value, __reader_param);
				case 57:
					return ReadObstacleTransportData((Apocalypse.Services.Network.ObstacleTransportData)__value, __reader_param);
				case 58:
					return ReadDestroyableGeometryTransportData((Apocalypse.Services.Network.DestroyableGeometryTransportData)__value, __reader_param);
				case 59:
					return ReadPlayerProfile((Apocalypse.NetClient.Models.Game.PlayerProfile)__value, __reader_param);
				case 60:
					return ReadGameMode((Apocalypse.NetClient.Models.Game.GameMode)__value, __reader_param);
				case 61:
					return ReadGameSession((Apocalypse.NetClient.Models.Game.GameSession)__value, __reader_param);
				case 62:
					return ReadPlayerInfo((Apocalypse.NetClient.Models.Game.PlayerInfo)__value, __reader_param);
				// Keys 63 to 77 map to registry types, and their order follows the config types at
				// keys 30 to 44, with AConfigRegistry first.
				case 63:
					return ReadAConfigRegistry((Apocalypse.NetClient.Models.Registry.AConfigRegistry)__value, __reader_param);
				case 64:
					return ReadArmorConfigRegistry((Apocalypse.NetClient.Models.Registry.ArmorConfigRegistry)__value, __reader_param);
				case 65:
					return ReadEnemyWaveConfigRegistry((Apocalypse.NetClient.Models.Registry.EnemyWaveConfigRegistry)__value, __reader_param);
				case 66:
					return ReadEntityUpgradeConfigRegistry((Apocalypse.NetClient.Models.Registry.EntityUpgradeConfigRegistry)__value, __reader_param);
				case 67:
					return ReadEventConfigRegistry((Apocalypse.NetClient.Models.Registry.EventConfigRegistry)__value, __reader_param);
				case 68:
					return ReadFocusPointConfigRegistry((Apocalypse.NetClient.Models.Registry.FocusPointConfigRegistry)__value, __reader_param);
				case 69:
					return ReadHumanUnitConfigRegistry((Apocalypse.NetClient.Models.Registry.HumanUnitConfigRegistry)__value, __reader_param);
				case 70:
					return ReadInventoryConfigRegistry((Apocalypse.NetClient.Models.Registry.InventoryConfigRegistry)__value, __reader_param);
				case 71:
					return ReadModificationConfigRegistry((Apocalypse.NetClient.Models.Registry.ModificationConfigRegistry)__value, __reader_param);
				case 72:
					return ReadPowerupConfigRegistry((Apocalypse.NetClient.Models.Registry.PowerupConfigRegistry)__value, __reader_param);
				case 73:
					return ReadRobotUnitConfigRegistry((Apocalypse.NetClient.Models.Registry.RobotUnitConfigRegistry)__value, __reader_param);
				case 74:
					return ReadSkillConfigRegistry((Apocalypse.NetClient.Models.Registry.SkillConfigRegistry)__value, __reader_param);
				case 75:
					return ReadSkillEffectConfigRegistry((Apocalypse.NetClient.Models.Registry.SkillEffectConfigRegistry)__value, __reader_param);
				case 76:
					return ReadStructureConfigRegistry((Apocalypse.NetClient.Models.Registry.StructureConfigRegistry)__value, __reader_param);
				case 77:
					return ReadWeaponConfigRegistry((Apocalypse.NetClient.Models.Registry.WeaponConfigRegistry)__value, __reader_param);
				// Keys 78 to 87 cover Models.Settings and keys 88 to 92 cover Models.System, each
				// group beginning with its A-prefixed type.
				case 78:
					return ReadAKeyValueSettings((Apocalypse.NetClient.Models.Settings.AKeyValueSettings)__value, __reader_param);
				case 79:
					return ReadCameraSettings((Apocalypse.NetClient.Models.Settings.CameraSettings)__value, __reader_param);
				case 80:
					return ReadEnemyRobotSpawnSettings((Apocalypse.NetClient.Models.Settings.EnemyRobotSpawnSettings)__value, __reader_param);
				case 81:
					return ReadGameSettings((Apocalypse.NetClient.Models.Settings.GameSettings)__value, __reader_param);
				case 82:
					return ReadLevelGeneratorSettings((Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings)__value, __reader_param);
				case 83:
					return ReadLevelGeometrySettings((Apocalypse.NetClient.Models.Settings.LevelGeometrySettings)__value, __reader_param);
				case 84:
					return ReadNetworkSettings((Apocalypse.NetClient.Models.Settings.NetworkSettings)__value, __reader_param);
				case 85:
					return ReadPracticeModeSettings((Apocalypse.NetClient.Models.Settings.PracticeModeSettings)__value, __reader_param);
				case 86:
					return ReadTutorialSettings((Apocalypse.NetClient.Models.Settings.TutorialSettings)__value, __reader_param);
				case 87:
					return ReadActiveBotSettings((Apocalypse.NetClient.Models.Settings.ActiveBotSettings)__value, __reader_param);
				case 88:
					return ReadASystemMessage((Apocalypse.NetClient.Models.System.ASystemMessage)__value, __reader_param);
				case 89:
					return ReadHeartbeatMessage((Apocalypse.NetClient.Models.System.HeartbeatMessage)__value, __reader_param);
				case 90:
					return ReadPingMessage((Apocalypse.NetClient.Models.System.PingMessage)__value, __reader_param);
				case 91:
					return ReadPongMessage((Apocalypse.NetClient.Models.System.PongMessage)__value, __reader_param);
				case 92:
					return ReadSystemMessageWrapper((Apocalypse.NetClient.Models.System.SystemMessageWrapper)__value, __reader_param);
				// Keys 93 to 100 map to request and response types from the Configuration and Game
				// API namespaces.
				case 93:
					return ReadAConfigurationMessage((Apocalypse.NetClient.Api.Configuration.AConfigurationMessage)__value, __reader_param);
				case 94:
					return ReadConfigurationRequest((Apocalypse.NetClient.Api.Configuration.ConfigurationRequest)__value, __reader_param);
				case 95:
					return ReadConfigurationResponse((Apocalypse.NetClient.Api.Configuration.ConfigurationResponse)__value, __reader_param);
				case 96:
					return ReadAGameMessage((Apocalypse.NetClient.Api.Game.AGameMessage)__value, __reader_param);
				case 97:
					return ReadGameModesRequest((Apocalypse.NetClient.Api.Game.GameModesRequest)__value, __reader_param);
				case 98:
					return ReadGameModesResponse((Apocalypse.NetClient.Api.Game.GameModesResponse)__value, __reader_param);
				case 99:
					return ReadFindGameRequest((Apocalypse.NetClient.Api.Game.FindGameRequest)__value, __reader_param);
				case 100:
					return ReadGameSessionResponse((Apocalypse.NetClient.Api.Game.GameSessionResponse)__value, __reader_param);
				// Keys 101 to 122 map to Services.Network types again, covering inventory, item,
				// entity and transport data.
				case 101:
					return ReadSerializableModelData((Apocalypse.Services.Network.SerializableModelData)__value, __reader_param);
				case 102:
					return ReadSimpleSerializableModel((Apocalypse.Services.Network.SimpleSerializableModel)__value, __reader_param);
				case 103:
					return ReadInventorySlot((Apocalypse.Services.Network.InventorySlot)__value, __reader_param);
				case 104:
					return ReadItem((Apocalypse.Services.Network.Item)__value, __reader_param);
				case 105:
					return ReadModificatorItem((Apocalypse.Services.Network.ModificatorItem)__value, __reader_param);
				case 106:
					return ReadModification((Apocalypse.Services.Network.Modification)__value, __reader_param);
				case 107:
					return ReadArmor((Apocalypse.Services.Network.Armor)__value, __reader_param);
				case 108:
					return ReadEntityUpgrade((Apocalypse.Services.Network.EntityUpgrade)__value, __reader_param);
				case 109:
					return ReadGameEntityData((Apocalypse.Services.Network.GameEntityData)__value, __reader_param);
				case 110:
					return ReadActivatableMechanismData((Apocalypse.Services.Network.ActivatableMechanismData)__value, __reader_param);
				case 111:
					return ReadActivatorContainerData((Apocalypse.Services.Network.ActivatorContainerData)__value, __reader_param);
				case 112:
					return ReadCropContainerData((Apocalypse.Services.Network.CropContainerData)__value, __reader_param);
				case 113:
					return ReadPowerupPlaceData((Apocalypse.Services.Network.PowerupPlaceData)__value, __reader_param);
				case 114:
					return ReadPowerupSpawnData((Apocalypse.Services.Network.PowerupSpawnData)__value, __reader_param);
				case 115:
					return ReadUnitEntityData((Apocalypse.Services.Network.UnitEntityData)__value, __reader_param);
				case 116:
					return ReadCoreUnitData((Apocalypse.Services.Network.CoreUnitData)__value, __reader_param);
				case 117:
					return ReadRobotUnitData((Apocalypse.Services.Network.RobotUnitData)__value, __reader_param);
				case 118:
					return ReadHumanUnitData((Apocalypse.Services.Network.HumanUnitData)__value, __reader_param);
				case 119:
					return ReadPowerupTransportData((Apocalypse.Services.Network.PowerupTransportData)__value, __reader_param);
				case 120:
					return ReadWeaponTransportData((Apocalypse.Services.Network.WeaponTransportData)__value, __reader_param);
				case 121:
					return ReadSkillTransportData((Apocalypse.Services.Network.SkillTransportData)__value, __reader_param);
				case 122:
					return ReadDumpRaycastData((Apocalypse.Services.Network.DumpRaycastData)__value, __reader_param);
				// Keys 123 to 137 mix the Player, Metrics, Client and Leaderboard API namespaces
				// with the Network transport type, so a type's namespace does not reveal its key.
				case 123:
					return ReadAPlayerMessage((Apocalypse.NetClient.Api.Player.APlayerMessage)__value, __reader_param);
				case 124:
					return ReadPlayerProfileResponse((Apocalypse.NetClient.Api.Player.PlayerProfileResponse)__value, __reader_param);
				case 125:
					return ReadUpdatePlayerRequest((Apocalypse.NetClient.Api.Player.UpdatePlayerRequest)__value, __reader_param);
				case 126:
					return ReadUpdatePushTokenRequest((Apocalypse.NetClient.Api.Player.UpdatePushTokenRequest)__value, __reader_param);
				case 127:
					return ReadCommExceptionWrapper((Apocalypse.NetClient.Api.CommExceptionWrapper)__value, __reader_param);
				case 128:
					return ReadAMetricsMessage((Apocalypse.NetClient.Api.Metrics.AMetricsMessage)__value, __reader_param);
				case 129:
					return ReadMetricsDescriptor((Apocalypse.NetClient.Api.Metrics.MetricsDescriptor)__value, __reader_param);
				case 130:
					return ReadMetricsAggregatedValue((Apocalypse.NetClient.Api.Metrics.MetricsAggregatedValue)__value, __reader_param);
				case 131:
					return ReadMetricsReport((Apocalypse.NetClient.Api.Metrics.MetricsReport)__value, __reader_param);
				case 132:
					return ReadMetricsData((Apocalypse.NetClient.Api.Metrics.MetricsData)__value, __reader_param);
				case 133:
					return ReadClientResetEvent((Apocalypse.NetClient.Api.Client.ClientResetEvent)__value, __reader_param);
				case 134:
					return ReadGetLeaderboardRequest((Apocalypse.NetClient.Api.Leaderboard.GetLeaderboardRequest)__value, __reader_param);
				case 135:
					return ReadLeaderboardResponse((Apocalypse.NetClient.Api.Leaderboard.LeaderboardResponse)__value, __reader_param);
				case 136:
					return ReadATransportObject((Apocalypse.NetClient.Network.ATransportObject)__value, __reader_param);
				case 137:
					return ReadALeaderboardMessage((Apocalypse.NetClient.Api.Leaderboard.ALeaderboardMessage)__value, __reader_param);
				// This is the first case that passes __value uncast. The object goes to
				// ReadBoxedLeaderboardType, which deals with null before any cast to
				// LeaderboardType is made.
				case 138:
					return ReadBoxedLeaderboardType(__value, __reader_param);
				case 139:
					return ReadAddScoreRequest((Apocalypse.NetClient.Api.Player.AddScoreRequest)__value, __reader_param);
				case 140:
					return ReadActivateTriggers((Apocalypse.NetClient.Models.Config.ActivateTriggers)__value, __reader_param);
				// Keys 141 to 146, 148, 150 to 153, 163 and 170 all route through ReadBoxed
				// helpers. Keys 140, 147 and 149 between them are cast directly, like most other
				// keys.
				case 141:
					return ReadBoxedAreaOfEffect(__value, __reader_param);
				case 142:
					return ReadBoxedAreaOfEffectType(__value, __reader_param);
				case 143:
					return ReadBoxedBuffPropertyType(__value, __reader_param);
				case 144:
					return ReadBoxedEffectType(__value, __reader_param);
				case 145:
					return ReadBoxedEntityMask(__value, __reader_param);
				case 146:
					return ReadBoxedGender(__value, __reader_param);
				case 147:
					return ReadGeometryBuffs((Apocalypse.NetClient.Models.Config.GeometryBuffs)__value, __reader_param);
				case 148:
					return ReadBoxedPowerupType(__value, __reader_param);
				case 149:
					return ReadSelectTargetWeight((Apocalypse.NetClient.Models.Config.SelectTargetWeight)__value, __reader_param);
				case 150:
					return ReadBoxedSkillType(__value, __reader_param);
				case 151:
					return ReadBoxedVisionFlags(__value, __reader_param);
				// Keys 152 and 153 are the only routes in this switch to the Fixed2X6 and Fixed4X4
				// readers, and both go through their boxed helpers.
				case 152:
					return ReadBoxedFixed2X6(__value, __reader_param);
				case 153:
					return ReadBoxedFixed4X4(__value, __reader_param);
				case 154:
					return ReadClientNotSupportedError((Apocalypse.NetClient.Models.Game.ClientNotSupportedError)__value, __reader_param);
				case 155:
					return ReadPlayerPushToken((Apocalypse.NetClient.Models.Game.PlayerPushToken)__value, __reader_param);
				case 156:
					return ReadWwwError((Apocalypse.NetClient.Models.Game.WwwError)__value, __reader_param);
				case 157:
					return ReadBotCommandDelayData((Apocalypse.NetClient.Models.Settings.BotCommandDelayData)__value, __reader_param);
				case 158:
					return ReadBotGroup((Apocalypse.NetClient.Models.Settings.BotGroup)__value, __reader_param);
				case 159:
					return ReadDynamicMapSize((Apocalypse.NetClient.Models.Settings.DynamicMapSize)__value, __reader_param);
				case 160:
					return ReadEnergyMod((Apocalypse.NetClient.Models.Settings.EnergyMod)__value, __reader_param);
				case 161:
					return ReadEnergyReduceOnApplySkill((Apocalypse.NetClient.Models.Settings.EnergyReduceOnApplySkill)__value, __reader_param);
				case 162:
					return ReadNotification((Apocalypse.NetClient.Models.Settings.Notification)__value, __reader_param);
				case 163:
					return ReadBoxedActivatableMechanismState(__value, __reader_param);
				case 164:
					return ReadBattleAlianceData((Apocalypse.Services.Network.BattleAlianceData)__value, __reader_param);
				case 165:
					return ReadBattleContainerToActivate((Apocalypse.Services.Network.BattleContainerToActivate)__value, __reader_param);
				case 166:
					return ReadBattleMapData((Apocalypse.Services.Network.BattleMapData)__value, __reader_param);
				case 167:
					return ReadBattlePlayerAliances((Apocalypse.Services.Network.BattlePlayerAliances)__value, __reader_param);
				case 168:
					return ReadBattlePlayerData((Apocalypse.Services.Network.BattlePlayerData)__value, __reader_param);
				case 169:
					return ReadBattleUnitData((Apocalypse.Services.Network.BattleUnitData)__value, __reader_param);
				case 170:
					return ReadBoxedCoordinates(__value, __reader_param);
				case 171:
					return ReadInventory((Apocalypse.Services.Network.Inventory)__value, __reader_param);
				case 172:
					return ReadModifiableEntity((Apocalypse.Services.Network.ModifiableEntity)__value, __reader_param);
				case 173:
					return ReadModifiableUnit((Apocalypse.Services.Network.ModifiableUnit)__value, __reader_param);
				case 174:
					return ReadModificationReference((Apocalypse.Services.Network.ModificationReference)__value, __reader_param);
				case 175:
					return ReadModifiedEntity((Apocalypse.Services.Network.ModifiedEntity)__value, __reader_param);
				// Keys 176, 181 and 182 also pass __value uncast, to _176, _181 and _182. The
				// result of each is returned unchanged, like every other case.
				case 176:
					return _176(__value, __reader_param);
				case 177:
					return ReadPlayerModifications((Apocalypse.Services.Network.PlayerModifications)__value, __reader_param);
				case 178:
					return ReadPlayerResources((Apocalypse.Services.Network.PlayerResources)__value, __reader_param);
				case 179:
					return ReadPlayerState((Apocalypse.Services.Network.PlayerState)__value, __reader_param);
				case 180:
					return ReadSlotInEntity((Apocalypse.Services.Network.SlotInEntity)__value, __reader_param);
				case 181:
					return _181(__value, __reader_param);
				case 182:
					return _182(__value, __reader_param);
			}
			// Reached only when num is below 0 or above 182. No reader runs and nothing is
			// consumed from __reader_param, so an unknown key yields null rather than an
			// exception.
			return null;
		}

		/// <summary>
		/// Used for key 138. If LeaderboardType is a value type, casting a null object to it would
		/// throw NullReferenceException, so the null check runs first and default(LeaderboardType)
		/// is used in its place. The typed reader's result is returned as object, which boxes it
		/// again.
		/// </summary>
		internal static System.Object ReadBoxedLeaderboardType(System.Object __value, ProtoBuf.ProtoReader __reader_param)
		{
			// A non-null __value must hold exactly a LeaderboardType; unboxing anything else
			// throws InvalidCastException.
			if(__value != null)
				return ReadLeaderboardType((Apocalypse.NetClient.Api.Leaderboard.LeaderboardType)__value, __reader_param);
			
			// Worked case: Deserialize(138, null, reader) reaches this line and reads starting
			// from default(LeaderboardType), which is the zero value for an enum.
			return ReadLeaderboardType(default(Apocalypse.NetClient.Api.Leaderboard.LeaderboardType), __reader_param);
		}

		/// <summary>
		/// Same null-to-default pattern for AreaOfEffect, key 141: an existing value is unboxed and
		/// passed on, and null becomes default(AreaOfEffect).
		/// </summary>
		internal static System.Object ReadBoxedAreaOfEffect(System.Object __value, ProtoBuf.ProtoReader __reader_param)
		{
			if(__value != null)
				return ReadAreaOfEffect((Apocalypse.NetClient.Models.Config.AreaOfEffect)__value, __reader_param);
			
			return ReadAreaOfEffect(default(Apocalypse.NetClient.Models.Config.AreaOfEffect), __reader_param);
		}

		/// <summary>
		/// Key 142. When __value is null, ReadAreaOfEffectType starts from
		/// default(AreaOfEffectType) rather than unboxing null.
		/// </summary>
		internal static System.Object ReadBoxedAreaOfEffectType(System.Object __value, ProtoBuf.ProtoReader __reader_param)
		{
			if(__value != null)
				return ReadAreaOfEffectType((Apocalypse.NetClient.Models.Config.AreaOfEffectType)__value, __reader_param);
			
			return ReadAreaOfEffectType(default(Apocalypse.NetClient.Models.Config.AreaOfEffectType), __reader_param);
		}

		/// <summary>
		/// Key 143. Same pattern for BuffPropertyType, so a caller without an existing value still
		/// gets a boxed result back.
		/// </summary>
		internal static System.Object ReadBoxedBuffPropertyType(System.Object __value, ProtoBuf.ProtoReader __reader_param)
		{
			if(__value != null)
				return ReadBuffPropertyType((Apocalypse.NetClient.Models.Config.BuffPropertyType)__value, __reader_param);
			
			return ReadBuffPropertyType(default(Apocalypse.NetClient.Models.Config.BuffPropertyType), __reader_param);
		}

		/// <summary>
		/// Key 144, for EffectType. Because the cast sits inside the null check, only a non-null
		/// object is ever unboxed.
		/// </summary>
		internal static System.Object ReadBoxedEffectType(System.Object __value, ProtoBuf.ProtoReader __reader_param)
		{
			if(__value != null)
				return ReadEffectType((Apocalypse.NetClient.Models.Config.EffectType)__value, __reader_param);
			
			return ReadEffectType(default(Apocalypse.NetClient.Models.Config.EffectType), __reader_param);
		}

		/// <summary>
		/// Key 145, for EntityMask. A null __value makes the read start from default(EntityMask),
		/// which is all bits clear if EntityMask is a flags enum.
		/// </summary>
		internal static System.Object ReadBoxedEntityMask(System.Object __value, ProtoBuf.ProtoReader __reader_param)
		{
			if(__value != null)
				return ReadEntityMask((Apocalypse.NetClient.Models.Config.EntityMask)__value, __reader_param);
			
			return ReadEntityMask(default(Apocalypse.NetClient.Models.Config.EntityMask), __reader_param);
		}

		/// <summary>
		/// Key 146, for Gender. Same two paths: unbox an existing value or start from
		/// default(Gender).
		/// </summary>
		internal static System.Object ReadBoxedGender(System.Object __value, ProtoBuf.ProtoReader __reader_param)
		{
			if(__value != null)
				return ReadGender((Apocalypse.NetClient.Models.Config.Gender)__value, __reader_param);
			
			return ReadGender(default(Apocalypse.NetClient.Models.Config.Gender), __reader_param);
		}

		/// <summary>
		/// Key 148, for PowerupType. Key 149 between this and key 150 is a directly cast type and
		/// does not use a helper.
		/// </summary>
		internal static System.Object ReadBoxedPowerupType(System.Object __value, ProtoBuf.ProtoReader __reader_param)
		{
			if(__value != null)
				return ReadPowerupType((Apocalypse.NetClient.Models.Config.PowerupType)__value, __reader_param);
			
			return ReadPowerupType(default(Apocalypse.NetClient.Models.Config.PowerupType), __reader_param);
		}

		/// <summary>
		/// Key 150, for SkillType. A null __value is read starting from default(SkillType).
		/// </summary>
		internal static System.Object ReadBoxedSkillType(System.Object __value, ProtoBuf.ProtoReader __reader_param)
		{
			if(__value != null)
				return ReadSkillType((Apocalypse.NetClient.Models.Config.SkillType)__value, __reader_param);
			
			return ReadSkillType(default(Apocalypse.NetClient.Models.Config.SkillType), __reader_param);
		}

		/// <summary>
		/// Key 151, for VisionFlags. The null check guards the unboxing in the same way as the
		/// other helpers.
		/// </summary>
		internal static System.Object ReadBoxedVisionFlags(System.Object __value, ProtoBuf.ProtoReader __reader_param)
		{
			if(__value != null)
				return ReadVisionFlags((Apocalypse.NetClient.Models.Config.VisionFlags)__value, __reader_param);
			
			return ReadVisionFlags(default(Apocalypse.NetClient.Models.Config.VisionFlags), __reader_param);
		}

		/// <summary>
		/// Key 152, for Fixed2X6 from Models.Data. With __value null, ReadFixed2X6 receives
		/// default(Fixed2X6); for a struct, that means every field is zero.
		/// </summary>
		internal static System.Object ReadBoxedFixed2X6(System.Object __value, ProtoBuf.ProtoReader __reader_param)
		{
			if(__value != null)
				return ReadFixed2X6((Apocalypse.NetClient.Models.Data.Fixed2X6)__value, __reader_param);
			
			return ReadFixed2X6(default(Apocalypse.NetClient.Models.Data.Fixed2X6), __reader_param);
		}

		/// <summary>
		/// Key 153, for Fixed4X4. Its reader gets either the unboxed existing value or
		/// default(Fixed4X4).
		/// </summary>
		internal static System.Object ReadBoxedFixed4X4(System.Object __value, ProtoBuf.ProtoReader __reader_param)
		{
			if(__value != null)
				return ReadFixed4X4((Apocalypse.NetClient.Models.Data.Fixed4X4)__value, __reader_param);
			
			return ReadFixed4X4(default(Apocalypse.NetClient.Models.Data.Fixed4X4), __reader_param);
		}

		/// <summary>
		/// Key 163, for ActivatableMechanismState from Services.Network. It is the only boxed
		/// helper used among keys 154 to 169.
		/// </summary>
		internal static System.Object ReadBoxedActivatableMechanismState(System.Object __value, ProtoBuf.ProtoReader __reader_param)
		{
			if(__value != null)
				return ReadActivatableMechanismState((Apocalypse.Services.Network.ActivatableMechanismState)__value, __reader_param);
			
			return ReadActivatableMechanismState(default(Apocalypse.Services.Network.ActivatableMechanismState), __reader_param);
		}

		/// <summary>
		/// Key 170, for Coordinates. It is the last ReadBoxed helper here; a null __value is read
		/// starting from default(Coordinates), and the result is boxed on return.
		/// </summary>
		internal static System.Object ReadBoxedCoordinates(System.Object __value, ProtoBuf.ProtoReader __reader_param)
		{
			if(__value != null)
				return ReadCoordinates((Apocalypse.Services.Network.Coordinates)__value, __reader_param);
			
			return ReadCoordinates(default(Apocalypse.Services.Network.Coordinates), __reader_param);
		}
	
	}
	
