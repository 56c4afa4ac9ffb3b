/*
 * Gathers the game-wide tuning values into one protobuf contract under AKeyValueSettings: each
 * field is a plain public value with its own fixed tag and no logic, so any meaning or range is
 * applied by code that reads it. Tags run from 1 to 86 with some numbers unused, and a new field
 * needs a number not already taken here.
 */
using System;
using Apocalypse.NetClient.Models.Data;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Settings
{
	/// <summary>
	/// protobuf-net omits fields left at 0, false or null when writing and leaves them at those
	/// defaults when reading, so a missing value and an explicit zero look the same.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class GameSettings : AKeyValueSettings
	{
		[ProtoMember(1)]
		public float ActivatingContainerProgressCap;
		[ProtoMember(2)]
		public float ActivatingContainerProgressOnTick;
		[ProtoMember(3)]
		public float ActivatingContainerRadius;
		[ProtoMember(4)]
		public Float2 ActiveAreaExpandMax;
		[ProtoMember(5)]
		public Float2 ActiveAreaExpandMin;
		[ProtoMember(6)]
		public float BuildingMaterialsMaxHp;
		[ProtoMember(7)]
		public float BuildingMaterialsMinHp;
		[ProtoMember(8)]
		public float DamageModifierWhenStressed;
		[ProtoMember(9)]
		public float DebugDelayUnitOrders;
		[ProtoMember(10)]
		public bool DebugDisableEventClustering;
		[ProtoMember(11)]
		public bool DebugDisableEventFov;
		[ProtoMember(12)]
		public int DeltaStressOnGetHit;
		/// <summary>
		/// Arrays follow protobuf-net's repeated-field rules: an empty array writes nothing and
		/// reads back as null, so readers of this and the other array fields should allow null.
		/// </summary>
		[ProtoMember(13)]
		public EnergyReduceOnApplySkill[] EnergyCostOnApplySkill;
		[ProtoMember(14)]
		public float EnergyDefaultCostOnApplySkill;
		/// <summary>
		/// Held as one Int2 pair; this class does not check its parts against each other.
		/// </summary>
		[ProtoMember(15)]
		public Int2 EnergyMinMaxCap;
		[ProtoMember(16)]
		public EnergyMod[] EnergyModifications;
		[ProtoMember(17)]
		public float EnergyRecoveryAtTick;
		[ProtoMember(19)]
		public float EventCheckInterval;
		[ProtoMember(20)]
		public float EventCollapseRadius;
		[ProtoMember(21)]
		public float GetDamageModifierWhenStressed;
		[ProtoMember(22)]
		public float HumanUnitVisibleRange;
		[ProtoMember(23)]
		public bool IsRobotRotationRequiredToGoTowards;
		[ProtoMember(24)]
		public float MinVelocityToDamageOnPush;
		[ProtoMember(25)]
		public float MinVelocityToDamageWallOnPush;
		[ProtoMember(26)]
		public float OverridePlayerStrength;
		[ProtoMember(27)]
		public float PlayerStrengthModifier;
		[ProtoMember(28)]
		public int PlayerUnitCount;
		[ProtoMember(29)]
		public float PlaytestActivatorContainerVisibleRadius;
		[ProtoMember(30)]
		public float PushingImpulseDeltaModifier;
		/// <summary>
		/// Another array field, so the same null-on-empty rule applies after a round trip.
		/// </summary>
		[ProtoMember(31)]
		public DynamicMapSize[] PvpMapSizes;
		[ProtoMember(32)]
		public int RobotFramesToUpdateCoreTarget;
		[ProtoMember(33)]
		public int RobotFramesToUpdateUnitTarget;
		[ProtoMember(34)]
		public int RobotFramesToUpdateUnitTargetWhenAttackAborted;
		/// <summary>
		/// Stored as separate ints with no range checks, so values beyond a clock's range pass
		/// through unchanged.
		/// </summary>
		[ProtoMember(35)]
		public int StartHour;
		[ProtoMember(36)]
		public int StartMinute;
		[ProtoMember(37)]
		public int StepsToUpdateEnemy;
		[ProtoMember(38)]
		public int TickCountToUpdateGeometryBuff;
		[ProtoMember(39)]
		public float TileFloorPlane;
		[ProtoMember(40)]
		public float TimeMultiplier;
		[ProtoMember(41)]
		public int ViewHeight;
		[ProtoMember(42)]
		public int ViewWidth;
		[ProtoMember(43)]
		public float WallRepairTimeSec;
		/// <summary>
		/// Field numbers jump from 43 to 47 here; numbering only has to be unique, not contiguous.
		/// </summary>
		[ProtoMember(47)]
    	public int DroneRiseTicks;
		[ProtoMember(48)]
        public float DroneRiseHeight;
		[ProtoMember(49)]
    	public bool UseFixedPointPositionCalculation;
		[ProtoMember(50)]
    	public bool IsToLogNetworkPackets;
		[ProtoMember(51)]
    	public bool IsToUseSingleTapToMoveUnits;
		[ProtoMember(52)]
    	public float TimeToReloadWeaponAutomatically;
		[ProtoMember(53)]
    	public int TicksToResurrectUnitOnce;
		[ProtoMember(54)]
    	public float SkillGlobalCooldownAfterUse;
		[ProtoMember(55)]
    	public float DelayUnitLoseFovAfterDeath;
		/// <summary>
		/// Each score field is read on its own; nothing here ties the 1x1 and 2x2 values together.
		/// </summary>
		[ProtoMember(56)]
        public int ScoreForWinIn2x2;
		[ProtoMember(57)]
        public int ScoreForWinIn1x1;
		[ProtoMember(58)]
        public int ScoreForDrawIn1x1;
		[ProtoMember(59)]
        public int ScoreForDrawIn2x2;
		[ProtoMember(60)]
        public int ScoreForLiveUnitIn1x1;
		[ProtoMember(61)]
        public int ScoreForLiveUnitIn2x2;
		[ProtoMember(62)]
        public int ScoreForKillUnitIn2x2;
		[ProtoMember(63)]
        public int ScoreForKillUnitIn1x1;
		[ProtoMember(67)]
    	public int AverageWaitingTimeInPvp1x1;
		[ProtoMember(68)]
        public int AverageWaitingTimeInPvp2x2;
		/// <summary>
		/// Strings default to null when the data omits them, so code that uses them should expect
		/// null.
		/// </summary>
		[ProtoMember(69)]
        public string LeaderboardId;
		[ProtoMember(70)]
    	public float PowerupShowOnStartLightRadius;
		[ProtoMember(71)]
    	public Notification[] LocalNotifications;
		[ProtoMember(72)]
    	public bool DebugShowLogButtonOnStart;
		[ProtoMember(73)]
    	public bool DisableWeaponRangeVisualizer;
		[ProtoMember(74)]
    	public int ExperimentalShieldTicksOnResurrect;
		[ProtoMember(75)]
    	public bool ExperimentalAutoSkillTarget;
		[ProtoMember(76)]
    	public int ExperimentalUnitLifeCount;
		[ProtoMember(77)]
        public bool ExperimentalSharedUnitLifePool;
		[ProtoMember(78)]
        public float ExperimentalResurrectPartOfHitpoints;
		[ProtoMember(79)]
    	public string TestVideoUrl;
		[ProtoMember(80)]
        public bool UseSingleClickToApplySkillByDefault;
		[ProtoMember(81)]
        public bool IsAutoCamera;
		[ProtoMember(82)]
        public bool PlayMusic;
		[ProtoMember(83)]
        public bool PlaceAvatarsOnLeft;
		[ProtoMember(84)]
        public bool ShowFeedbackButton;
		[ProtoMember(85)]
        public bool ShowTutorialButton;
		[ProtoMember(86)]
    	public bool OpenVideoInBrowser;
	}
}
