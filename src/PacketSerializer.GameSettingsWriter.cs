/*
 * Converts game settings to and from protobuf bytes, working directly with protobuf-net's
 * ProtoReader and ProtoWriter inside a TypeModel subclass. ReadEnemyRobotSpawnSettings reads field
 * headers one after another and either merges them into an instance the caller passes in or builds
 * a new one. It hands its two Int2 fields to ReadATransportObject, each inside its own sub-item.
 * WriteGameSettings goes through the GameSettings properties in ascending field-number order and
 * writes only the values that differ from zero, false or null. It passes nested objects and array
 * elements to the matching Write methods, each wrapped in StartSubItem and EndSubItem.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.NetClient.Models.Data;

    public sealed partial class PacketSerializer : ProtoBuf.Meta.TypeModel
    {
        /// <summary>
        /// Decodes one EnemyRobotSpawnSettings message. If value is non-null, the fields read are
        /// merged into it, and fields absent from the stream keep their current values. If value is
        /// null, an instance is created at the first field, or after the loop if there are no
        /// fields, so the method never returns null. Example: field 1 = 3 and field 6 = 0.25f read
        /// into a null value give a new object with DebugWavesMultiplier 3, WaveMinStrengthPart
        /// 0.25 and every other property at its constructor default.
        /// </summary>
        private static EnemyRobotSpawnSettings ReadEnemyRobotSpawnSettings(EnemyRobotSpawnSettings value, ProtoBuf.ProtoReader reader)
        {
            int writeValue;
            // ReadFieldHeader returns the field number of the next header, and 0 or less once the
            // current message or sub-item is used up. That ends the loop, so the method reads
            // exactly one message's fields and never reads past them.
            while ((writeValue = reader.ReadFieldHeader()) > 0) {
                int num;
                switch (writeValue)
                {
                    // Any field number not handled below still forces the instance to exist.
                    // SkipField then consumes the whole payload according to its wire type, so the
                    // next ReadFieldHeader starts at a real header boundary instead of inside the
                    // skipped data.
                    default:
                        if (value == null)
                        {
                            // Each case repeats this create-and-note block, so the object comes
                            // into being at the first field, whatever its number. NoteObject
                            // registers the new instance with the reader before any property is
                            // set, which protobuf-net needs for tracking objects it has already
                            // seen.
                            var created = new EnemyRobotSpawnSettings();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        reader.SkipField();
                        break;
                    // Field 1 is a varint; ReadInt32 gives a signed 32-bit value, so a sender's
                    // negative int arrives as the same negative number.
                    case 1:
                        if (value == null)
                        {
                            var created = new EnemyRobotSpawnSettings();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        num = reader.ReadInt32();
                        value.DebugWavesMultiplier = num;
                        break;
                    case 2:
                        if (value == null)
                        {
                            var created = new EnemyRobotSpawnSettings();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        // The current property value, possibly null, goes to ReadATransportObject
                        // together with the reader, so the nested read can start from what the
                        // object already holds.
                        var distance = value.DistanceFromPlayerArea;
                        // Field 2 is a length-delimited nested message. StartSubItem limits the
                        // reader to those bytes and returns a token, and EndSubItem must get that
                        // same token back before reading continues at the outer level. Leaving the
                        // pair unbalanced would make every later header read from the wrong
                        // position.
                        var token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        // The cast throws InvalidCastException if ReadATransportObject returns an
                        // object that is not an Int2.
                        var readDistance = (Int2)ReadATransportObject(distance, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        var newDistance = readDistance;
                        // A null result leaves DistanceFromPlayerArea as it was, so a nested read
                        // that yields nothing does not clear a value that was already there.
                        if (newDistance != null)
                        {
                            value.DistanceFromPlayerArea = newDistance;
                        }
                        break;
                    case 3:
                        if (value == null)
                        {
                            var created = new EnemyRobotSpawnSettings();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        // Field 3 uses the same varint read as field 1, reusing num; only the
                        // target property differs.
                        num = reader.ReadInt32();
                        value.MaxWavesCount = num;
                        break;
                    case 4:
                        if (value == null)
                        {
                            var created = new EnemyRobotSpawnSettings();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        // Field 4 is stored exactly as read, with no range check, so any int32,
                        // including negatives or values above 23, ends up in
                        // StartSpawnCalculationHour.
                        num = reader.ReadInt32();
                        value.StartSpawnCalculationHour = num;
                        break;
                    case 5:
                        if (value == null)
                        {
                            var created = new EnemyRobotSpawnSettings();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        var delay = value.WaveMinMaxDelay;
                        // Same sub-item pattern as field 2, reusing the token variable. This is
                        // safe because the earlier pair was already closed before this header was
                        // read.
                        token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        var readDelay = (Int2)ReadATransportObject(delay, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        var newDelay = readDelay;
                        if (newDelay != null)
                        {
                            value.WaveMinMaxDelay = newDelay;
                        }
                        break;
                    case 6:
                        if (value == null)
                        {
                            var created = new EnemyRobotSpawnSettings();
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = created;
                        }
                        // Field 6 is read as a four-byte float, which matches a Fixed32 wire
                        // value.
                        var strengthPart = reader.ReadSingle();
                        value.WaveMinStrengthPart = strengthPart;
                        break;
                }
            }
            // Reached only when no field created the object, for example a zero-length sub-item
            // read with a null value. An empty, noted instance is still returned, so callers
            // always receive a non-null result.
            if (value == null)
            {
                var created = new EnemyRobotSpawnSettings();
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }
            return value;
        }

        /// <summary>
        /// Writes each non-default GameSettings property as one protobuf field. Floats are written
        /// as Fixed32 through WriteSingle, ints and bools as Variant, and strings and nested
        /// objects as String (length-delimited). A property equal to its default is left out
        /// entirely, so a reader finds no field and keeps whatever its target already holds. For
        /// example, TimeMultiplier 0 produces no bytes, while 1.5f produces header 40 with wire
        /// type Fixed32 followed by four payload bytes.
        /// </summary>
        private static void WriteGameSettings(GameSettings value, ProtoBuf.ProtoWriter writer){
            // Only the exact GameSettings type is accepted here. An instance of a derived type is
            // passed to ThrowUnexpectedSubtype along with both types, so properties added by a
            // subclass are not silently dropped by this writer.
            if (value.GetType() != typeof(GameSettings)) {
                ThrowUnexpectedSubtype(typeof(GameSettings), value.GetType());
            }
            var activatingContainerProgressCap = value.ActivatingContainerProgressCap;
            // The != 0 test also skips -0.0f, because negative zero compares equal to zero. NaN
            // compares unequal to zero and is therefore written. The same test governs every float
            // property below.
            if (activatingContainerProgressCap != 0) {
                // The header packs field number and wire type as (1 << 3) | 5 = 13, which fits in
                // one varint byte. The four little-endian bytes of the float follow it.
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.Fixed32, writer);
                ProtoBuf.ProtoWriter.WriteSingle(activatingContainerProgressCap, writer);
            }
            var activatingContainerProgressOnTick = value.ActivatingContainerProgressOnTick;
            if (activatingContainerProgressOnTick != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.Fixed32, writer);
                ProtoBuf.ProtoWriter.WriteSingle(activatingContainerProgressOnTick, writer);
            }
            var activatingContainerRadius = value.ActivatingContainerRadius;
            if (activatingContainerRadius != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, WireType.Fixed32, writer);
                ProtoBuf.ProtoWriter.WriteSingle(activatingContainerRadius, writer);
            }
            var activeAreaExpandMax = value.ActiveAreaExpandMax;
            // A null nested object writes nothing. Otherwise StartSubItem and EndSubItem wrap the
            // body that WriteATransportObject produces, so it goes out with its byte length in
            // front, as the String wire type requires.
            if (activeAreaExpandMax != null) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(activeAreaExpandMax, writer);
                WriteATransportObject(activeAreaExpandMax, writer);
                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
            var activeAreaExpandMin = value.ActiveAreaExpandMin;
            if (activeAreaExpandMin != null) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(activeAreaExpandMin, writer);
                WriteATransportObject(activeAreaExpandMin, writer);
                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
            var buildingMaterialsMaxHp = value.BuildingMaterialsMaxHp;
            if (buildingMaterialsMaxHp != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(6, WireType.Fixed32, writer);
                ProtoBuf.ProtoWriter.WriteSingle(buildingMaterialsMaxHp, writer);
            }
            var buildingMaterialsMinHp = value.BuildingMaterialsMinHp;
            if (buildingMaterialsMinHp != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(7, WireType.Fixed32, writer);
                ProtoBuf.ProtoWriter.WriteSingle(buildingMaterialsMinHp, writer);
            }
            var damageModifierWhenStressed = value.DamageModifierWhenStressed;
            if (damageModifierWhenStressed != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(8, WireType.Fixed32, writer);
                ProtoBuf.ProtoWriter.WriteSingle(damageModifierWhenStressed, writer);
            }
            var debugDelayUnitOrders = value.DebugDelayUnitOrders;
            if (debugDelayUnitOrders != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(9, WireType.Fixed32, writer);
                ProtoBuf.ProtoWriter.WriteSingle(debugDelayUnitOrders, writer);
            }
            var debugDisableEventClustering = value.DebugDisableEventClustering;
            // Booleans are written only when true, as Variant value 1. A false flag leaves the
            // field out, and on reading it stays at the target's default.
            if (debugDisableEventClustering) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(10, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteBoolean(debugDisableEventClustering, writer);
            }
            var debugDisableEventFov = value.DebugDisableEventFov;
            if (debugDisableEventFov) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(11, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteBoolean(debugDisableEventFov, writer);
            }
            var deltaStressOnGetHit = value.DeltaStressOnGetHit;
            if (deltaStressOnGetHit != 0) {
                // Int32 values use plain Variant encoding rather than zigzag. A negative value
                // such as -1 is therefore sign-extended to ten bytes, while 0 is not written at
                // all.
                ProtoBuf.ProtoWriter.WriteFieldHeader(12, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(deltaStressOnGetHit, writer);
            }
            var energyCostOnApplySkill = value.EnergyCostOnApplySkill;
            // Each non-null array element becomes its own occurrence of field 13 with its own
            // header and sub-item, which is how protobuf encodes a repeated field. Null elements
            // are dropped, so [a, null, b] is sent as two entries. An empty array writes nothing,
            // just like a null array.
            if (energyCostOnApplySkill != null) {
                for (int i = 0; i < energyCostOnApplySkill.Length; i++) {
                    var item = energyCostOnApplySkill[i];
                    if (item != null) {
                        ProtoBuf.ProtoWriter.WriteFieldHeader(13, WireType.String, writer);
                        // This token belongs to one element only; each loop pass opens and closes
                        // its own sub-item before the next header is written.
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                        WriteEnergyReduceOnApplySkill(item, writer);
                        ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                    }
                }
            }
            var energyDefaultCostOnApplySkill = value.EnergyDefaultCostOnApplySkill;
            if (energyDefaultCostOnApplySkill != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(14, WireType.Fixed32, writer);
                ProtoBuf.ProtoWriter.WriteSingle(energyDefaultCostOnApplySkill, writer);
            }
            var energyMinMaxCap = value.EnergyMinMaxCap;
            if (energyMinMaxCap != null) {
                // Field 15 follows the same single nested-object pattern as fields 4 and 5, with
                // its body also written by WriteATransportObject.
                ProtoBuf.ProtoWriter.WriteFieldHeader(15, WireType.String, writer);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(energyMinMaxCap, writer);
                WriteATransportObject(energyMinMaxCap, writer);
                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
            var energyModifications = value.EnergyModifications;
            // Repeated field 16 uses the same per-element loop as field 13, with each element body
            // written by WriteEnergyMod and null elements skipped.
            if (energyModifications != null) {
                for (int i = 0; i < energyModifications.Length; i++) {
                    var item = energyModifications[i];
                    if (item != null) {
                        ProtoBuf.ProtoWriter.WriteFieldHeader(16, WireType.String, writer);
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                        WriteEnergyMod(item, writer);
                        ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                    }
                }
            }
            var energyRecoveryAtTick = value.EnergyRecoveryAtTick;
            if (energyRecoveryAtTick != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(17, WireType.Fixed32, writer);
                ProtoBuf.ProtoWriter.WriteSingle(energyRecoveryAtTick, writer);
            }
            // The numbering goes from 17 straight to 19; this method writes nothing under field
            // 18.
            var eventCheckInterval = value.EventCheckInterval;
            if (eventCheckInterval != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(19, WireType.Fixed32, writer);
                ProtoBuf.ProtoWriter.WriteSingle(eventCheckInterval, writer);
            }
            var eventCollapseRadius = value.EventCollapseRadius;
            if (eventCollapseRadius != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(20, WireType.Fixed32, writer);
                ProtoBuf.ProtoWriter.WriteSingle(eventCollapseRadius, writer);
            }
            var getDamageModifierWhenStressed = value.GetDamageModifierWhenStressed;
            if (getDamageModifierWhenStressed != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(21, WireType.Fixed32, writer);
                ProtoBuf.ProtoWriter.WriteSingle(getDamageModifierWhenStressed, writer);
            }
            var humanUnitVisibleRange = value.HumanUnitVisibleRange;
            if (humanUnitVisibleRange != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(22, WireType.Fixed32, writer);
                ProtoBuf.ProtoWriter.WriteSingle(humanUnitVisibleRange, writer);
            }
            // Like the other flags, field 23 goes out only when true.
            var isRobotRotationRequiredToGoTowards = value.IsRobotRotationRequiredToGoTowards;
            if (isRobotRotationRequiredToGoTowards) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(23, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteBoolean(isRobotRotationRequiredToGoTowards, writer);
            }
            var minVelocityToDamageOnPush = value.MinVelocityToDamageOnPush;
            if (minVelocityToDamageOnPush != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(24, WireType.Fixed32, writer);
                ProtoBuf.ProtoWriter.WriteSingle(minVelocityToDamageOnPush, writer);
            }
            var minVelocityToDamageWallOnPush = value.MinVelocityToDamageWallOnPush;
            if (minVelocityToDamageWallOnPush != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(25, WireType.Fixed32, writer);
                ProtoBuf.ProtoWriter.WriteSingle(minVelocityToDamageWallOnPush, writer);
            }
            var overridePlayerStrength = value.OverridePlayerStrength;
            if (overridePlayerStrength != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(26, WireType.Fixed32, writer);
                ProtoBuf.ProtoWriter.WriteSingle(overridePlayerStrength, writer);
            }
            var playerStrengthModifier = value.PlayerStrengthModifier;
            if (playerStrengthModifier != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(27, WireType.Fixed32, writer);
                ProtoBuf.ProtoWriter.WriteSingle(playerStrengthModifier, writer);
            }
            var playerUnitCount = value.PlayerUnitCount;
            if (playerUnitCount != 0) {
                // Field 28's header is (28 << 3) | 0 = 224. Because that is above 127, it takes
                // two varint bytes, as every header for field 16 or higher does.
                ProtoBuf.ProtoWriter.WriteFieldHeader(28, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(playerUnitCount, writer);
            }
            var playtestActivatorContainerVisibleRadius = value.PlaytestActivatorContainerVisibleRadius;
            if (playtestActivatorContainerVisibleRadius != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(29, WireType.Fixed32, writer);
                ProtoBuf.ProtoWriter.WriteSingle(playtestActivatorContainerVisibleRadius, writer);
            }
            var pushingImpulseDeltaModifier = value.PushingImpulseDeltaModifier;
            if (pushingImpulseDeltaModifier != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(30, WireType.Fixed32, writer);
                ProtoBuf.ProtoWriter.WriteSingle(pushingImpulseDeltaModifier, writer);
            }
            var pvpMapSizes = value.PvpMapSizes;
            // Repeated field 31 is written element by element through WriteDynamicMapSize, with
            // nulls skipped as for field 13.
            if (pvpMapSizes != null) {
                for (int i = 0; i < pvpMapSizes.Length; i++) {
                    var item = pvpMapSizes[i];
                    if (item != null) {
                        ProtoBuf.ProtoWriter.WriteFieldHeader(31, WireType.String, writer);
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                        WriteDynamicMapSize(item, writer);
                        ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                    }
                }
            }
            var robotFramesToUpdateCoreTarget = value.RobotFramesToUpdateCoreTarget;
            if (robotFramesToUpdateCoreTarget != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(32, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(robotFramesToUpdateCoreTarget, writer);
            }
            var robotFramesToUpdateUnitTarget = value.RobotFramesToUpdateUnitTarget;
            if (robotFramesToUpdateUnitTarget != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(33, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(robotFramesToUpdateUnitTarget, writer);
            }
            var robotFramesToUpdateUnitTargetWhenAttackAborted = value.RobotFramesToUpdateUnitTargetWhenAttackAborted;
            if (robotFramesToUpdateUnitTargetWhenAttackAborted != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(34, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(robotFramesToUpdateUnitTargetWhenAttackAborted, writer);
            }
            // StartHour and StartMinute are written as they are, with no range check, and a zero
            // value is omitted like any other int.
            var startHour = value.StartHour;
            if (startHour != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(35, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(startHour, writer);
            }
            var startMinute = value.StartMinute;
            if (startMinute != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(36, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(startMinute, writer);
            }
            var stepsToUpdateEnemy = value.StepsToUpdateEnemy;
            if (stepsToUpdateEnemy != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(37, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(stepsToUpdateEnemy, writer);
            }
            var tickCountToUpdateGeometryBuff = value.TickCountToUpdateGeometryBuff;
            if (tickCountToUpdateGeometryBuff != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(38, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(tickCountToUpdateGeometryBuff, writer);
            }
            var tileFloorPlane = value.TileFloorPlane;
            if (tileFloorPlane != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(39, WireType.Fixed32, writer);
                ProtoBuf.ProtoWriter.WriteSingle(tileFloorPlane, writer);
            }
            var timeMultiplier = value.TimeMultiplier;
            if (timeMultiplier != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(40, WireType.Fixed32, writer);
                ProtoBuf.ProtoWriter.WriteSingle(timeMultiplier, writer);
            }
            var viewHeight = value.ViewHeight;
            if (viewHeight != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(41, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(viewHeight, writer);
            }
            var viewWidth = value.ViewWidth;
            if (viewWidth != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(42, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(viewWidth, writer);
            }
            var wallRepairTimeSec = value.WallRepairTimeSec;
            if (wallRepairTimeSec != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(43, WireType.Fixed32, writer);
                ProtoBuf.ProtoWriter.WriteSingle(wallRepairTimeSec, writer);
            }
            // The numbering jumps from 43 to 47, so fields 44 to 46 never appear in this method's
            // output.
            var droneRiseTicks = value.DroneRiseTicks;
            if (droneRiseTicks != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(47, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(droneRiseTicks, writer);
            }
            var droneRiseHeight = value.DroneRiseHeight;
            if (droneRiseHeight != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(48, WireType.Fixed32, writer);
                ProtoBuf.ProtoWriter.WriteSingle(droneRiseHeight, writer);
            }
            var useFixedPointPositionCalculation = value.UseFixedPointPositionCalculation;
            if (useFixedPointPositionCalculation) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(49, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteBoolean(useFixedPointPositionCalculation, writer);
            }
            var isToLogNetworkPackets = value.IsToLogNetworkPackets;
            if (isToLogNetworkPackets) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(50, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteBoolean(isToLogNetworkPackets, writer);
            }
            var isToUseSingleTapToMoveUnits = value.IsToUseSingleTapToMoveUnits;
            if (isToUseSingleTapToMoveUnits) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(51, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteBoolean(isToUseSingleTapToMoveUnits, writer);
            }
            var timeToReloadWeaponAutomatically = value.TimeToReloadWeaponAutomatically;
            if (timeToReloadWeaponAutomatically != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(52, WireType.Fixed32, writer);
                ProtoBuf.ProtoWriter.WriteSingle(timeToReloadWeaponAutomatically, writer);
            }
            var ticksToResurrectUnitOnce = value.TicksToResurrectUnitOnce;
            if (ticksToResurrectUnitOnce != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(53, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(ticksToResurrectUnitOnce, writer);
            }
            var skillGlobalCooldownAfterUse = value.SkillGlobalCooldownAfterUse;
            if (skillGlobalCooldownAfterUse != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(54, WireType.Fixed32, writer);
                ProtoBuf.ProtoWriter.WriteSingle(skillGlobalCooldownAfterUse, writer);
            }
            var delayUnitLoseFovAfterDeath = value.DelayUnitLoseFovAfterDeath;
            if (delayUnitLoseFovAfterDeath != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(55, WireType.Fixed32, writer);
                ProtoBuf.ProtoWriter.WriteSingle(delayUnitLoseFovAfterDeath, writer);
            }
            // The eight score fields, 56 to 63, each go out as a Variant int32 only when non-zero.
            var scoreForWinIn2x2 = value.ScoreForWinIn2x2;
            if (scoreForWinIn2x2 != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(56, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(scoreForWinIn2x2, writer);
            }
            var scoreForWinIn1x1 = value.ScoreForWinIn1x1;
            if (scoreForWinIn1x1 != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(57, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(scoreForWinIn1x1, writer);
            }
            var scoreForDrawIn1x1 = value.ScoreForDrawIn1x1;
            if (scoreForDrawIn1x1 != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(58, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(scoreForDrawIn1x1, writer);
            }
            var scoreForDrawIn2x2 = value.ScoreForDrawIn2x2;
            if (scoreForDrawIn2x2 != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(59, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(scoreForDrawIn2x2, writer);
            }
            var scoreForLiveUnitIn1x1 = value.ScoreForLiveUnitIn1x1;
            if (scoreForLiveUnitIn1x1 != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(60, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(scoreForLiveUnitIn1x1, writer);
            }
            var scoreForLiveUnitIn2x2 = value.ScoreForLiveUnitIn2x2;
            if (scoreForLiveUnitIn2x2 != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(61, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(scoreForLiveUnitIn2x2, writer);
            }
            var scoreForKillUnitIn2x2 = value.ScoreForKillUnitIn2x2;
            if (scoreForKillUnitIn2x2 != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(62, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(scoreForKillUnitIn2x2, writer);
            }
            var scoreForKillUnitIn1x1 = value.ScoreForKillUnitIn1x1;
            if (scoreForKillUnitIn1x1 != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(63, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(scoreForKillUnitIn1x1, writer);
            }
            // The numbering jumps from 63 to 67 here, so no field 64 to 66 is written.
            var averageWaitingTimeInPvp1x1 = value.AverageWaitingTimeInPvp1x1;
            if (averageWaitingTimeInPvp1x1 != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(67, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(averageWaitingTimeInPvp1x1, writer);
            }
            var averageWaitingTimeInPvp2x2 = value.AverageWaitingTimeInPvp2x2;
            if (averageWaitingTimeInPvp2x2 != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(68, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(averageWaitingTimeInPvp2x2, writer);
            }
            var leaderboardId = value.LeaderboardId;
            // Strings are skipped only when null. Any non-null string is written with a length
            // prefix as UTF-8 bytes by WriteString.
            if (leaderboardId != null) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(69, WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(leaderboardId, writer);
            }
            var powerupShowOnStartLightRadius = value.PowerupShowOnStartLightRadius;
            if (powerupShowOnStartLightRadius != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(70, WireType.Fixed32, writer);
                ProtoBuf.ProtoWriter.WriteSingle(powerupShowOnStartLightRadius, writer);
            }
            var localNotifications = value.LocalNotifications;
            // Repeated field 71 uses the same null-skipping loop, with each element body written
            // by WriteNotification.
            if (localNotifications != null) {
                for (int i = 0; i < localNotifications.Length; i++) {
                    var item = localNotifications[i];
                    if (item != null) {
                        ProtoBuf.ProtoWriter.WriteFieldHeader(71, WireType.String, writer);
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(item, writer);
                        WriteNotification(item, writer);
                        ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                    }
                }
            }
            var debugShowLogButtonOnStart = value.DebugShowLogButtonOnStart;
            if (debugShowLogButtonOnStart) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(72, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteBoolean(debugShowLogButtonOnStart, writer);
            }
            var disableWeaponRangeVisualizer = value.DisableWeaponRangeVisualizer;
            if (disableWeaponRangeVisualizer) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(73, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteBoolean(disableWeaponRangeVisualizer, writer);
            }
            // Field 74 is a Variant int32 like the other counts, so a negative tick value would
            // take ten bytes.
            var experimentalShieldTicksOnResurrect = value.ExperimentalShieldTicksOnResurrect;
            if (experimentalShieldTicksOnResurrect != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(74, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(experimentalShieldTicksOnResurrect, writer);
            }
            var experimentalAutoSkillTarget = value.ExperimentalAutoSkillTarget;
            if (experimentalAutoSkillTarget) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(75, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteBoolean(experimentalAutoSkillTarget, writer);
            }
            var experimentalUnitLifeCount = value.ExperimentalUnitLifeCount;
            if (experimentalUnitLifeCount != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(76, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(experimentalUnitLifeCount, writer);
            }
            var experimentalSharedUnitLifePool = value.ExperimentalSharedUnitLifePool;
            if (experimentalSharedUnitLifePool) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(77, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteBoolean(experimentalSharedUnitLifePool, writer);
            }
            var experimentalResurrectPartOfHitpoints = value.ExperimentalResurrectPartOfHitpoints;
            if (experimentalResurrectPartOfHitpoints != 0) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(78, WireType.Fixed32, writer);
                ProtoBuf.ProtoWriter.WriteSingle(experimentalResurrectPartOfHitpoints, writer);
            }
            var testVideoUrl = value.TestVideoUrl;
            // Field 79 uses the same null-only test and length-prefixed string encoding as field
            // 69.
            if (testVideoUrl != null) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(79, WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(testVideoUrl, writer);
            }
            var useSingleClickToApplySkillByDefault = value.UseSingleClickToApplySkillByDefault;
            if (useSingleClickToApplySkillByDefault) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(80, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteBoolean(useSingleClickToApplySkillByDefault, writer);
            }
            // Fields 81 to 86 are plain flags, each written only when true.
            var isAutoCamera = value.IsAutoCamera;
            if (isAutoCamera) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(81, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteBoolean(isAutoCamera, writer);
            }
            var playMusic = value.PlayMusic;
            if (playMusic) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(82, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteBoolean(playMusic, writer);
            }
            var placeAvatarsOnLeft = value.PlaceAvatarsOnLeft;
            if (placeAvatarsOnLeft) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(83, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteBoolean(placeAvatarsOnLeft, writer);
            }
            var showFeedbackButton = value.ShowFeedbackButton;
            if (showFeedbackButton) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(84, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteBoolean(showFeedbackButton, writer);
            }
            var showTutorialButton = value.ShowTutorialButton;
            if (showTutorialButton) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(85, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteBoolean(showTutorialButton, writer);
            }
            // Field 86 is the last one written. Nothing closes the GameSettings message here, so
            // any enclosing length prefix or framing is left to whatever code called this method.
            var openVideoInBrowser = value.OpenVideoInBrowser;
            if (openVideoInBrowser) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(86, WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteBoolean(openVideoInBrowser, writer);
            }
        }
    }
