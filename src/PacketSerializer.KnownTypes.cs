/*
 * Maps the program's network, configuration, data and message types to integer keys, and provides
 * reader entry points that turn an incoming protobuf-net stream into ParameterType values and two
 * kinds of string-keyed KeyValuePair. PacketSerializer derives from TypeModel, so it acts as a
 * protobuf-net type model. Its lookup table is a static dictionary shared by every instance. The
 * three reader methods each take the current value as a plain object together with a ProtoReader
 * and hand both to a typed ReadParameterType or ReadKeyValuePair call. The numbers in their names
 * are the keys that the dictionary gives their types.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

using Apocalypse.Services.Network;
using Apocalypse.NetClient.Api.Client;
using Apocalypse.NetClient.Network;
using Apocalypse.NetClient.Messages.Game;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.NetClient.Models.Game;
using Apocalypse.NetClient.Models.Registry;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.NetClient.Models.System;
using Apocalypse.NetClient.Api.Configuration;
using Apocalypse.NetClient.Api.Game;
using Apocalypse.NetClient.Api.Player;
using Apocalypse.NetClient.Api;
using Apocalypse.NetClient.Api.Metrics;
using Apocalypse.NetClient.Api.Leaderboard;

public sealed partial class PacketSerializer : TypeModel
{
    /// <summary>
    /// Keyed by System.Type, so a lookup needs the exact runtime type of an object. Many types
    /// share the key 136, while the others have their own keys from 138 up to 182; 137 and 139 are
    /// not used. For example, ParameterType maps to 176, and KeyValuePair&lt;string,string&gt; maps
    /// to 182, which matches the _182 reader below. The initial capacity of 183 is one more than
    /// the highest key. The collection initializer calls Add, so listing a type twice throws an
    /// ArgumentException during type initialization, and the whole class then becomes unusable.
    /// KeyValuePair entries must use the exact generic arguments, because other argument types are
    /// different keys.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<System.Type, int> knownTypes = new System.Collections.Generic.Dictionary<System.Type, int>(183) {
        {typeof(AClientMessage), 136}, {typeof(NetworkPacket), 136}, {typeof(BattleSessionPacket), 136}, {typeof(BattleCommandPacket), 136}, {typeof(BattlePlayerCommandPacket), 136}, {typeof(GotoOpenChestPacket), 136}, {typeof(RepairWallPacket), 136}, {typeof(SkillCommandPacket), 136}, {typeof(PrototypeMoveCommandPacket), 136}, {typeof(PrototypeUnitAttackCommandPacket), 136}, {typeof(ChangeUnitWeaponPacket), 136}, {typeof(ClearChestPacket), 136}, {typeof(RequestRandomSynchronizationPacket), 136}, {typeof(RandomSynchronizationResponsePacket), 136}, {typeof(VerifyClientRandomPacket), 136}, {typeof(PlayerLeftBattleSessionPacket), 136}, {typeof(TempMessagePacket), 136}, {typeof(MatchmakingPacket), 136}, {typeof(SuccessfulMatchmakingPacket), 136}, {typeof(BattleInvitationPacket), 136}, {typeof(TickPacket), 136}, {typeof(SynchronizeBattleStartPacket), 136}, {typeof(ReadyToStartBattlePacket), 136}, {typeof(AllPlayersReadyToStartBattlePacket), 136}, {typeof(BattleStartFailedPacket), 136}, {typeof(DumpBattleStatePacket), 136}, {typeof(StartDumpingSessionPacket), 136}, {typeof(ErrorStatesAreOutOfSyncPacket), 136}, {typeof(DumpBattleRaycastPacket), 136}, {typeof(GameSessionStatePacket), 136}, {typeof(AConfig), 136}, {typeof(ArmorConfig), 136}, {typeof(EnemyWaveConfig), 136}, {typeof(EntityUpgradeConfig), 136}, {typeof(EventConfig), 136}, {typeof(FocusPointConfig), 136}, {typeof(HumanUnitConfig), 136}, {typeof(InventoryConfig), 136}, {typeof(ModificationConfig), 136}, {typeof(PowerupConfig), 136}, {typeof(RobotUnitConfig), 136}, {typeof(SkillConfig), 136}, {typeof(SkillEffectConfig), 136}, {typeof(StructureConfig), 136}, {typeof(WeaponConfig), 136}, {typeof(ADataType), 136}, {typeof(Int2), 136}, {typeof(Float2), 136}, {typeof(PairFixed4X4), 136}, {typeof(Int3), 136}, {typeof(Float3), 136}, {typeof(AGameData), 136}, {typeof(ClientState), 136}, {typeof(DumpTickData), 136}, {typeof(FloatTestData), 136}, {typeof(NavigationGridData), 136}, {typeof(NavigationNodeData), 136}, {typeof(ObstacleTransportData), 136}, {typeof(DestroyableGeometryTransportData), 136}, {typeof(PlayerProfile), 136}, {typeof(GameMode), 136}, {typeof(GameSession), 136}, {typeof(PlayerInfo), 136}, {typeof(AConfigRegistry), 136}, {typeof(ArmorConfigRegistry), 136}, {typeof(EnemyWaveConfigRegistry), 136}, {typeof(EntityUpgradeConfigRegistry), 136}, {typeof(EventConfigRegistry), 136}, {typeof(FocusPointConfigRegistry), 136}, {typeof(HumanUnitConfigRegistry), 136}, {typeof(InventoryConfigRegistry), 136}, {typeof(ModificationConfigRegistry), 136}, {typeof(PowerupConfigRegistry), 136}, {typeof(RobotUnitConfigRegistry), 136}, {typeof(SkillConfigRegistry), 136}, {typeof(SkillEffectConfigRegistry), 136}, {typeof(StructureConfigRegistry), 136}, {typeof(WeaponConfigRegistry), 136}, {typeof(AKeyValueSettings), 136}, {typeof(CameraSettings), 136}, {typeof(EnemyRobotSpawnSettings), 136}, {typeof(GameSettings), 136}, {typeof(LevelGeneratorSettings), 136}, {typeof(LevelGeometrySettings), 136}, {typeof(NetworkSettings), 136}, {typeof(PracticeModeSettings), 136}, {typeof(TutorialSettings), 136}, {typeof(ActiveBotSettings), 136}, {typeof(ASystemMessage), 136}, {typeof(HeartbeatMessage), 136}, {typeof(PingMessage), 136}, {typeof(PongMessage), 136}, {typeof(SystemMessageWrapper), 136}, {typeof(AConfigurationMessage), 136}, {typeof(ConfigurationRequest), 136}, {typeof(ConfigurationResponse), 136}, {typeof(AGameMessage), 136}, {typeof(GameModesRequest), 136}, {typeof(GameModesResponse), 136}, {typeof(FindGameRequest), 136}, {typeof(GameSessionResponse), 136}, {typeof(SerializableModelData), 136}, {typeof(SimpleSerializableModel), 136}, {typeof(InventorySlot), 136}, {typeof(Item), 136}, {typeof(ModificatorItem), 136}, {typeof(Modification), 136}, {typeof(Armor), 136}, {typeof(EntityUpgrade), 136}, {typeof(GameEntityData), 136}, {typeof(ActivatableMechanismData), 136}, {typeof(ActivatorContainerData), 136}, {typeof(CropContainerData), 136}, {typeof(PowerupPlaceData), 136}, {typeof(PowerupSpawnData), 136}, {typeof(UnitEntityData), 136}, {typeof(CoreUnitData), 136}, {typeof(RobotUnitData), 136}, {typeof(HumanUnitData), 136}, {typeof(PowerupTransportData), 136}, {typeof(WeaponTransportData), 136}, {typeof(SkillTransportData), 136}, {typeof(DumpRaycastData), 136}, {typeof(APlayerMessage), 136}, {typeof(PlayerProfileResponse), 136}, {typeof(UpdatePlayerRequest), 136}, {typeof(UpdatePushTokenRequest), 136}, {typeof(CommExceptionWrapper), 136}, {typeof(AMetricsMessage), 136}, {typeof(MetricsDescriptor), 136}, {typeof(MetricsAggregatedValue), 136}, {typeof(MetricsReport), 136}, {typeof(MetricsData), 136}, {typeof(ClientResetEvent), 136}, {typeof(GetLeaderboardRequest), 136}, {typeof(LeaderboardResponse), 136}, {typeof(ATransportObject), 136}, {typeof(ALeaderboardMessage), 136}, {typeof(LeaderboardType), 138}, {typeof(AddScoreRequest), 136}, {typeof(ActivateTriggers), 140}, {typeof(AreaOfEffect), 141}, {typeof(AreaOfEffectType), 142}, {typeof(BuffPropertyType), 143}, {typeof(EffectType), 144}, {typeof(EntityMask), 145}, {typeof(Gender), 146}, {typeof(GeometryBuffs), 147}, {typeof(PowerupType), 148}, {typeof(SelectTargetWeight), 149}, {typeof(SkillType), 150}, {typeof(VisionFlags), 151}, {typeof(Fixed2X6), 152}, {typeof(Fixed4X4), 153}, {typeof(ClientNotSupportedError), 154}, {typeof(PlayerPushToken), 155}, {typeof(WwwError), 156}, {typeof(BotCommandDelayData), 157}, {typeof(BotGroup), 158}, {typeof(DynamicMapSize), 159}, {typeof(EnergyMod), 160}, {typeof(EnergyReduceOnApplySkill), 161}, {typeof(Notification), 162}, {typeof(ActivatableMechanismState), 163}, {typeof(BattleAlianceData), 164}, {typeof(BattleContainerToActivate), 165}, {typeof(BattleMapData), 166}, {typeof(BattlePlayerAliances), 167}, {typeof(BattlePlayerData), 168}, {typeof(BattleUnitData), 169}, {typeof(Coordinates), 170}, {typeof(Inventory), 171}, {typeof(ModifiableEntity), 172}, {typeof(ModifiableUnit), 173}, {typeof(ModificationReference), 174}, {typeof(ModifiedEntity), 175}, {typeof(ParameterType), 176}, {typeof(PlayerModifications), 177}, {typeof(PlayerResources), 178}, {typeof(PlayerState), 179}, {typeof(SlotInEntity), 180}, {typeof(KeyValuePair<string, ATransportObject>), 181}, {typeof(KeyValuePair<string, string>), 182}
    };
    /// <summary>
    /// Reader for key 176. It accepts the value to fill in as an object, so callers can pass either
    /// an existing boxed instance or null. It returns whatever ReadParameterType produces, boxed
    /// again as object.
    /// </summary>
    internal static object _176(object value, ProtoBuf.ProtoReader reader) {
        // The cast from object cannot be applied to null when the target is a value type, so a
        // null value takes the fallback path below.
        if (value != null) {
            return ReadParameterType((Apocalypse.Services.Network.ParameterType) value, (ProtoBuf.ProtoReader) reader);
        }
        // When no existing value was supplied, reading starts from the type's default value.
        return ReadParameterType(default (Apocalypse.Services.Network.ParameterType), (ProtoBuf.ProtoReader) reader);
    }
    /// <summary>
    /// Reader for key 181, the entries of a string-to-ATransportObject map. KeyValuePair is a
    /// struct, so the incoming object has to be unboxed before the typed reader is called.
    /// </summary>
    internal static object _181(object value, ProtoBuf.ProtoReader reader) {
        // Unboxing null to a struct throws a NullReferenceException, so the cast is done only when
        // a value was actually passed in.
        if (value != null) {
            return ReadKeyValuePair((System.Collections.Generic.KeyValuePair<string,Apocalypse.NetClient.Network.ATransportObject>) value, (ProtoBuf.ProtoReader) reader);
        }
        // A null input becomes default(KeyValuePair), whose key and value are both null, and
        // ReadKeyValuePair then fills it from the stream.
        return ReadKeyValuePair(default (System.Collections.Generic.KeyValuePair<string,Apocalypse.NetClient.Network.ATransportObject>), (ProtoBuf.ProtoReader) reader);
    }
    /// <summary>
    /// Reader for key 182, the entries of a string-to-string map. It follows the same null-or-unbox
    /// pattern as _181, with only the generic arguments changed.
    /// </summary>
    internal static object _182(object value, ProtoBuf.ProtoReader reader) {
        if (value != null) {
            return ReadKeyValuePair((System.Collections.Generic.KeyValuePair<string,string>) value, (ProtoBuf.ProtoReader) reader);
        }
        return ReadKeyValuePair(default (System.Collections.Generic.KeyValuePair<string,string>), (ProtoBuf.ProtoReader) reader);
    }
    /// <summary>
    /// The constructor sets no fields, because the type-to-key table is static and is built once
    /// when the class is first used. Creating several serializers therefore does not copy or
    /// rebuild that table.
    /// </summary>
    public PacketSerializer() {
    }
}
