/*
 * Protobuf-serializable settings records: a notification time and text, energy level tables, map
 * size by player count, per-skill energy costs, and six AKeyValueSettings subclasses for level
 * generation, level geometry, networking, practice bots, active bots and tutorial.
 * AKeyValueSettings is include tag 105 under ATransportObject, so those six classes are transport
 * objects and inherit its reflective ToString. Each serialized member has an explicit ProtoMember
 * tag; tags, not names or declaration order, identify members on the wire, so changing or reusing
 * a tag within one contract breaks data written earlier. Members without initializers start at
 * zero, false or null.
 */
using System;

namespace Apocalypse.NetClient.Models.Settings
{
	[Serializable]
    [ProtoBuf.ProtoContract]
	public class Notification
	{
        /// <summary>
        /// Month, Day, Hour and Minute are plain ints at tags 1 to 4; nothing in this class checks
        /// their ranges.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
		public int Month;

        [ProtoBuf.ProtoMember(2)]
        public int Day;

        [ProtoBuf.ProtoMember(3)]
        public int Hour;

        [ProtoBuf.ProtoMember(4)]
        public int Minute;

        [ProtoBuf.ProtoMember(5)]
        public string AlertAction;

        [ProtoBuf.ProtoMember(6)]
        public string AlertBody;
	}
	
	[Serializable]
    [ProtoBuf.ProtoContract]
    public class EnergyMod
	{
        /// <summary>
        /// Levels is an array of PairFixed4X4 values and Parameter a ParameterType enum, which is
        /// written as its number, so reordering ParameterType changes what stored values mean.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public Data.PairFixed4X4[] Levels;

        [ProtoBuf.ProtoMember(2)]
        public Services.Network.ParameterType Parameter;
	}
	
	[Serializable]
    [ProtoBuf.ProtoContract]
    public class DynamicMapSize
	{
        /// <summary>
        /// Tags run alphabetically rather than by dimension: Height 1, PlayerCount 2, Width 3.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public int Height;

        [ProtoBuf.ProtoMember(2)]
        public int PlayerCount;

        [ProtoBuf.ProtoMember(3)]
        public int Width;
	}
	
	[Serializable]
    [ProtoBuf.ProtoContract]
    public class EnergyReduceOnApplySkill
	{
        /// <summary>
        /// Cost is a float and SkillId a plain string; nothing here ties the id to a SkillType
        /// value.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
		public float Cost;

        [ProtoBuf.ProtoMember(2)]
		public string SkillId;
	}
	
	[Serializable]
    [ProtoBuf.ProtoContract]
    public class LevelGeneratorSettings : AKeyValueSettings
	{
		/// <summary>
		/// Tags 1 to 36 follow alphabetical member order without gaps; PowerupAmount takes tag 37
		/// after Seed.
		/// </summary>
		[ProtoBuf.ProtoMember(1)]
		public int BuildingExtraDoorPerWallCount;

		[ProtoBuf.ProtoMember(2)]
		public int BuildingMaxBuildingArea;

		[ProtoBuf.ProtoMember(3)]
		public int BuildingMaxDoorCount;

		[ProtoBuf.ProtoMember(4)]
		public int BuildingMaxWindowSize;

		[ProtoBuf.ProtoMember(5)]
		public int BuildingMinBuildingArea;

		[ProtoBuf.ProtoMember(6)]
		public int BuildingMinDoorCount;

		[ProtoBuf.ProtoMember(7)]
		public float BuildingMinRoomSizeFactor;

		[ProtoBuf.ProtoMember(8)]
		public int BuildingMinRoomVolume;

		[ProtoBuf.ProtoMember(9)]
		public float BuildingPredefinedHousesFrequency;

		[ProtoBuf.ProtoMember(10)]
		public float BuildingRoomSplitVariation;

		[ProtoBuf.ProtoMember(11)]
		public int BuildingSpacing;

		[ProtoBuf.ProtoMember(12)]
		public int BuildingWindowPerWallCount;

		[ProtoBuf.ProtoMember(13)]
		public float CustomChunkFrequency;

		/// <summary>
		/// Tags 14 to 19 are debug booleans that default to false; DebugTestChunk at tag 20 is a
		/// string, null unless set.
		/// </summary>
		[ProtoBuf.ProtoMember(14)]
		public bool DebugDontGenerateThickWalls;

		[ProtoBuf.ProtoMember(15)]
		public bool DebugDontRemoveDoors;

		[ProtoBuf.ProtoMember(16)]
		public bool DebugNoEndians;

		[ProtoBuf.ProtoMember(17)]
		public bool DebugNoRooms;

		[ProtoBuf.ProtoMember(18)]
		public bool DebugSingleBuilding;

		[ProtoBuf.ProtoMember(19)]
		public bool DebugSinglePage;

		[ProtoBuf.ProtoMember(20)]
		public string DebugTestChunk;

		[ProtoBuf.ProtoMember(21)]
		public float GardenSqureFrequency;

		[ProtoBuf.ProtoMember(22)]
		public int HouseBlockMinSize;

		[ProtoBuf.ProtoMember(23)]
		public int HouseBlockSpacing;

		[ProtoBuf.ProtoMember(24)]
		public float IndoorStructureProbabilty;

		[ProtoBuf.ProtoMember(25)]
		public int MaxCustomChunkWhitespace;

		[ProtoBuf.ProtoMember(26)]
		public int MaxPageSize;

		[ProtoBuf.ProtoMember(27)]
		public int MaxPowerupPerPage;

		[ProtoBuf.ProtoMember(28)]
		public float MaxStructuresPerPageVolume;

		[ProtoBuf.ProtoMember(29)]
		public float OutdoorStructureProbabilty;

		[ProtoBuf.ProtoMember(30)]
		public int PageHeight;

		[ProtoBuf.ProtoMember(31)]
		public int PageWidth;

		[ProtoBuf.ProtoMember(32)]
		public float PowerupFrequency;

		[ProtoBuf.ProtoMember(33)]
		public float PowerupMinDistance;

		[ProtoBuf.ProtoMember(34)]
		public int RoadPavementSize;

		[ProtoBuf.ProtoMember(35)]
		public int RoadSize;

		/// <summary>
		/// Seed is carried as a string, not a number.
		/// </summary>
		[ProtoBuf.ProtoMember(36)]
		public string Seed;

		[ProtoBuf.ProtoMember(37)]
		public float PowerupAmount;
	}
	
	[Serializable]
    [ProtoBuf.ProtoContract]
	public class LevelGeometrySettings : AKeyValueSettings
	{
		/// <summary>
		/// All five geometry values are floats that stay 0 until set.
		/// </summary>
		[ProtoBuf.ProtoMember(1)]
		public float TileHeight;

		[ProtoBuf.ProtoMember(2)]
		public float TileSize;

		[ProtoBuf.ProtoMember(3)]
		public float InsideWallThickness;

		[ProtoBuf.ProtoMember(4)]
		public float OutsideWallThickness;

		[ProtoBuf.ProtoMember(5)]
		public float PowerupRadius;
	}
	
	[Serializable]
    [ProtoBuf.ProtoContract]
	public class NetworkSettings : AKeyValueSettings
	{
		/// <summary>
		/// Tags in this class skip 3, 7 and 10; a new member needs a number not already used in
		/// this contract.
		/// </summary>
		[ProtoBuf.ProtoMember(1)]
		public float ReconnectionDelay;

		[ProtoBuf.ProtoMember(2)]
		public int ReduceSpeedWhenTicksToPlayMoreThan;

		[ProtoBuf.ProtoMember(4)]
		public bool TempIsAdjustClientSpeedToServerTick;

		[ProtoBuf.ProtoMember(5)]
		public float TempTickSpeedAddiction;

		[ProtoBuf.ProtoMember(6)]
		public float TempTickSpeedReducement;
		
		/// <summary>
		/// No ProtoMember tag, so protobuf serialization does not carry this field; its value comes
		/// from the initializer, 2, unless code assigns it.
		/// </summary>
		public int ServerTickModifier = 2;
		
		/// <summary>
		/// Untagged like the field above, with 0.08F as its initializer value.
		/// </summary>
		public float ServerTickTime = 0.08F;
		
		/// <summary>
		/// Untagged as well, initialized to 5.
		/// </summary>
		public int DelayPlayerOrderServerTicks = 5;

		/// <summary>
		/// Tags 8, 9, 11 and 12 continue after the untagged fields; only the tag numbers matter on
		/// the wire.
		/// </summary>
		[ProtoBuf.ProtoMember(8)]
		public int NumberOfTicksToDumpState;

		[ProtoBuf.ProtoMember(9)]
		public bool DumpRaycasts;

		[ProtoBuf.ProtoMember(11)]
		public bool DumpGrid;

		[ProtoBuf.ProtoMember(12)]
		public bool TempAdjustClientSpeedByRunClientTicks;
	}
	
	[Serializable]
    [ProtoBuf.ProtoContract]
	public class PracticeModeSettings : AKeyValueSettings
	{
		/// <summary>
		/// No initializer, so BotGroups is null until assigned or filled by deserialization; each
		/// BotGroup holds a string array of bot names.
		/// </summary>
		[ProtoBuf.ProtoMember(1)]
		public BotGroup[] BotGroups;
	}
	
	[Serializable]
    [ProtoBuf.ProtoContract]
	public class BotGroup
	{
		[ProtoBuf.ProtoMember(1)]
		public string[] BotNames;
	}
	
	[Serializable]
    [ProtoBuf.ProtoContract]
	public class ActiveBotSettings : AKeyValueSettings
	{
		/// <summary>
		/// Tags 1 to 7 hold the Enemy-prefixed settings, 8 to 10 the Retreat-prefixed ones and 11
		/// to 19 the Friend-prefixed ones.
		/// </summary>
		[ProtoBuf.ProtoMember(1)]
		public int EnemyBotTicksToStartRetreat;

		[ProtoBuf.ProtoMember(2)]
		public int EnemyBotTicksToCompleteRetreat;

		[ProtoBuf.ProtoMember(3)]
		public int EnemyRangeUnderstandEnemyGoesToMe;

		[ProtoBuf.ProtoMember(4)]
		public float EnemyTakeRandomPositionWhenEnemyGoesToMe;

		[ProtoBuf.ProtoMember(5)]
		public float EnemyChooseMinDistanceToAttack;

		[ProtoBuf.ProtoMember(6)]
		public float EnemyMaxDistanceToAttackCorrectingGrid;

		[ProtoBuf.ProtoMember(7)]
		public int EnemyAttemptsToFindGoodPlaceToAttack;

		[ProtoBuf.ProtoMember(8)]
		public float RetreatCenterToSearchRelativeToAttackVector;

		[ProtoBuf.ProtoMember(9)]
		public float RetreatRadiusToSearchRelativeToAttackVector;

		[ProtoBuf.ProtoMember(10)]
		public int RetreatAttemptsToFindSafePlace;

		[ProtoBuf.ProtoMember(11)]
		public int FriendTicksToStartRetreat;

		[ProtoBuf.ProtoMember(12)]
		public int FriendTicksToCompleteRetreat;

		[ProtoBuf.ProtoMember(13)]
		public int FriendRangeUnderstandEnemyGoesToMe;

		[ProtoBuf.ProtoMember(14)]
		public int FriendRangeToFindNewEnemy;

		[ProtoBuf.ProtoMember(15)]
		public float FriendBotFriendlyDistance;

		[ProtoBuf.ProtoMember(16)]
		public float FriendDetectEnemyDistance;

		[ProtoBuf.ProtoMember(17)]
		public float FriendMinDistanceToPlayerUnit;

		[ProtoBuf.ProtoMember(18)]
		public float FriendMaxDistanceFromPlayerUnit;

		[ProtoBuf.ProtoMember(19)]
		public int FriendAttemptsToFindProtectionPlace;

		/// <summary>
		/// Each BotCommandDelayData element is a MinDelay and MaxDelay float pair.
		/// </summary>
		[ProtoBuf.ProtoMember(20)]
		public BotCommandDelayData[] BaseDelayForBotLevels;
		
		/// <summary>
		/// Tags 21 to 24 have initializers 2, 7, 25 and 2; a value read for the tag during
		/// deserialization replaces the initializer.
		/// </summary>
		[ProtoBuf.ProtoMember(21)]
		public int ApmWeightForMoveCommand = 2;
		
		[ProtoBuf.ProtoMember(22)]
		public int ApmWeightForAttackCommand = 7;
		
        [ProtoBuf.ProtoMember(23)]
        public int ApmWeightForUnitSkill = 25;
		
		[ProtoBuf.ProtoMember(24)]
		public int MaxPlayerEfficiencyLevel = 2;
		
		/// <summary>
		/// Declared before ApmMeasureInterval's tag 25 although it carries 26; members are matched
		/// by tag, so the declaration order does not matter.
		/// </summary>
		[ProtoBuf.ProtoMember(26)]
		public float ApmForLevel2;

        [ProtoBuf.ProtoMember(27)]
        public float ApmForLevel3;

        [ProtoBuf.ProtoMember(25)]
        public float ApmMeasureInterval = 10;

        /// <summary>
        /// Same element type as BaseDelayForBotLevels at tag 20.
        /// </summary>
        [ProtoBuf.ProtoMember(28)]
        public BotCommandDelayData[] TeammateDelayForBotLevels;

        [ProtoBuf.ProtoMember(29)]
        public int FriendlyBotLevel;

        /// <summary>
        /// Float array with no initializer, null until set.
        /// </summary>
        [ProtoBuf.ProtoMember(30)]
        public float[] ApmForEnemyBotLevels;
	}
	
	[Serializable]
    [ProtoBuf.ProtoContract]
	public class BotCommandDelayData
	{
		[ProtoBuf.ProtoMember(1)]
		public float MinDelay;

		[ProtoBuf.ProtoMember(2)]
		public float MaxDelay;
	}
	
	[Serializable]
    [ProtoBuf.ProtoContract]
	public class TutorialSettings : AKeyValueSettings
	{
        /// <summary>
        /// Counts are ints and switches booleans, all zero or false by default.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public int RequiredPvp1X1BattlesBefore2X2;
		
		[ProtoBuf.ProtoMember(2)]
        public bool AutoStartTutorial;
		
		[ProtoBuf.ProtoMember(3)]
		public int RequiredPvBotsBattlesBefore2X2;
		
		[ProtoBuf.ProtoMember(4)]
		public bool IsPracticeButtonEnabled;

        /// <summary>
        /// Float array, null until set.
        /// </summary>
        [ProtoBuf.ProtoMember(5)]
        public float[] TimestampsToStartPvBotsAutomatically;
	}
}
