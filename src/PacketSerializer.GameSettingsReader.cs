/*
 * Decodes a protobuf-encoded game settings message from a ProtoReader into a GameSettings object,
 * one field at a time, as part of a TypeModel-derived serializer. A single reader method walks the
 * field headers, switches on each field number and writes the decoded value into the matching
 * property. Nested messages are read between StartSubItem and EndSubItem through
 * ReadATransportObject. Repeated fields are read element by element through
 * ReadEnergyReduceOnApplySkill, ReadEnergyMod, ReadDynamicMapSize or ReadNotification, gathered
 * into a list, then appended to any array the object already holds. The target object is created
 * on first need and registered with the reader, so an instance passed in is updated in place
 * rather than replaced.
 */
using System;
using System.Collections.Generic;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.NetClient.Models.Settings;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class PacketSerializer : TypeModel
{
    /// <summary>
    /// Merges the fields found in source into value and returns the result. A non-null value is
    /// mutated and returned, so properties absent from the stream keep whatever the caller had set;
    /// a null value leads to a new GameSettings. The reader must be at the start of this message's
    /// fields, because the loop stops at the first header that ReadFieldHeader reports as zero or
    /// less.
    /// </summary>
    private static GameSettings ReadGameSettings(GameSettings value, ProtoReader source)
    {
        // Holds the number of the field whose header was just consumed; each case reads exactly
        // that field's payload before the loop asks for the next header.
        int fieldNumber;
        // ReadFieldHeader yields a positive field number for each field and zero when the current
        // message or sub-item ends, so the loop stops on the message boundary. A message with no
        // fields skips the loop entirely and goes to the creation step after it.
        while ((fieldNumber = source.ReadFieldHeader()) > 0)
            switch (fieldNumber)
            {
                // Field 1 shows the shape most cases share: make sure the target exists, read one
                // scalar of the property's type, store it, and continue to the next header. If the
                // same field number appears twice, the later value overwrites the earlier one.
                case 1:
                {
                    // This null check sits in every case, including default, because whichever
                    // field arrives first must create the object; once any field has been handled,
                    // value is non-null for the rest of the loop and these blocks do nothing.
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        // NoteObject tells the reader about the new instance right after
                        // construction and before any property is set; every creation point in
                        // this method makes the same call in the same order.
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    // ReadSingle decodes a 32-bit float; floats go straight into their properties
                    // with no range check, so negative or NaN values from the stream are stored as
                    // they are.
                    float num = source.ReadSingle();
                    value.ActivatingContainerProgressCap = num;
                    continue;
                }
                case 2:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    float num = source.ReadSingle();
                    value.ActivatingContainerProgressOnTick = num;
                    continue;
                }
                case 3:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    float num = source.ReadSingle();
                    value.ActivatingContainerRadius = num;
                    continue;
                }
                case 4:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    // Field 4 is a nested Float2 message. The current ActiveAreaExpandMax is
                    // handed to ReadATransportObject as the destination, and the result is cast to
                    // Float2; being an explicit cast, a result of some other type would throw
                    // InvalidCastException here.
                    Float2 destination = value.ActiveAreaExpandMax;
                    // StartSubItem limits reading to the nested message's bytes and returns a
                    // token; EndSubItem with the same token returns the reader to the outer
                    // GameSettings fields. The two calls must stay paired and in this order, with
                    // the nested read between them.
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    Float2 float2 = (Float2) ReadATransportObject(destination, source);
                    ProtoReader.EndSubItem(token, source);
                    Float2 float1 = float2;
                    // A null result leaves the property as it was rather than clearing it; both
                    // branches continue the loop, so the inner continue only skips the assignment.
                    if (float1 != null)
                    {
                        value.ActiveAreaExpandMax = float1;
                        continue;
                    }

                    continue;
                }
                case 5:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    // Field 5 follows the same sub-item pattern as field 4, with
                    // ActiveAreaExpandMin as the destination and assignment only when the result
                    // is non-null.
                    Float2 destination = value.ActiveAreaExpandMin;
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    Float2 float2 = (Float2) ReadATransportObject(destination, source);
                    ProtoReader.EndSubItem(token, source);
                    Float2 float1 = float2;
                    if (float1 != null)
                    {
                        value.ActiveAreaExpandMin = float1;
                        continue;
                    }

                    continue;
                }
                case 6:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    float num = source.ReadSingle();
                    value.BuildingMaterialsMaxHp = num;
                    continue;
                }
                case 7:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    float num = source.ReadSingle();
                    value.BuildingMaterialsMinHp = num;
                    continue;
                }
                case 8:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    float num = source.ReadSingle();
                    // DamageModifierWhenStressed (field 8) and GetDamageModifierWhenStressed
                    // (field 21) are separate floats; the case label, not the property name,
                    // decides which wire field fills each one.
                    value.DamageModifierWhenStressed = num;
                    continue;
                }
                case 9:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    float num = source.ReadSingle();
                    value.DebugDelayUnitOrders = num;
                    continue;
                }
                case 10:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    // ReadBoolean decodes the field as a bool. False is stored as well as true, so
                    // a stream that sends false overrides a true value already set on an instance
                    // passed in.
                    bool flag = source.ReadBoolean();
                    value.DebugDisableEventClustering = flag;
                    continue;
                }
                case 11:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    bool flag = source.ReadBoolean();
                    value.DebugDisableEventFov = flag;
                    continue;
                }
                case 12:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    // ReadInt32 decodes a 32-bit signed integer; the value is not checked, so zero
                    // or negative stress deltas pass through unchanged.
                    int num = source.ReadInt32();
                    value.DeltaStressOnGetHit = num;
                    continue;
                }
                case 13:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    // Field 13 is a repeated EnergyReduceOnApplySkill message. The existing array
                    // is captured first so that entries decoded now are appended after it rather
                    // than replacing it.
                    EnergyReduceOnApplySkill[] destination = value.EnergyCostOnApplySkill;
                    List<EnergyReduceOnApplySkill> energyReduceOnApplySkillList =
                        new List<EnergyReduceOnApplySkill>();
                    // The field number is saved before the loop because TryReadFieldHeader
                    // compares each following header against it; in this case it is always 13.
                    int num = source.FieldNumber;
                    // The do-while reads the element whose header the outer loop already consumed
                    // before testing for more, so each run yields at least one element.
                    do
                    {
                        List<EnergyReduceOnApplySkill> destination1 = energyReduceOnApplySkillList;
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        // Each element is read with a null destination, so no entry of the
                        // existing array is passed in to be updated; new entries are separate from
                        // old ones.
                        EnergyReduceOnApplySkill destination2 = ReadEnergyReduceOnApplySkill((EnergyReduceOnApplySkill) null, source);
                        ProtoReader.EndSubItem(token, source);
                        destination1.Add(destination2);
                    } while (source.TryReadFieldHeader(num));

                    // A null array counts as length zero, so a freshly created GameSettings starts
                    // with nothing to copy.
                    int length = destination == null ? 0 : destination.Length;
                    // The merged array holds the old entries followed by the new ones. Example: an
                    // existing array of 2 and a run of 3 gives length 5, old items at indexes 0
                    // and 1, new items at 2 through 4. Two separate runs of 3 on a fresh object
                    // give 3 and then 6.
                    EnergyReduceOnApplySkill[] merged =
                        new EnergyReduceOnApplySkill[length + energyReduceOnApplySkillList.Count];
                    // The copy is skipped when the old array is null or empty, which also keeps
                    // CopyTo from being called on null.
                    if (length != 0)
                        destination.CopyTo(merged, 0);
                    energyReduceOnApplySkillList.CopyTo(merged, length);
                    // A new array is assigned rather than the old one resized, so any code still
                    // holding the previous array reference keeps seeing the shorter list.
                    value.EnergyCostOnApplySkill = merged;
                    continue;
                }
                case 14:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    float num = source.ReadSingle();
                    value.EnergyDefaultCostOnApplySkill = num;
                    continue;
                }
                case 15:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    // Field 15 is a nested Int2 message read with the same StartSubItem,
                    // ReadATransportObject and EndSubItem sequence as fields 4 and 5; here the
                    // result is cast to Int2.
                    Int2 destination = value.EnergyMinMaxCap;
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    Int2 int2 = (Int2) ReadATransportObject(destination, source);
                    ProtoReader.EndSubItem(token, source);
                    Int2 int1 = int2;
                    // As with Float2, a null result keeps the earlier EnergyMinMaxCap.
                    if (int1 != null)
                    {
                        value.EnergyMinMaxCap = int1;
                        continue;
                    }

                    continue;
                }
                case 16:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    // Field 16 appends EnergyMod entries by the same collect-then-concatenate
                    // steps as field 13, with ReadEnergyMod reading each element inside its own
                    // sub-item.
                    EnergyMod[] destination = value.EnergyModifications;
                    List<EnergyMod> energyModList = new List<EnergyMod>();
                    int num = source.FieldNumber;
                    do
                    {
                        List<EnergyMod> destination1 = energyModList;
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        EnergyMod destination2 = ReadEnergyMod((EnergyMod) null, source);
                        ProtoReader.EndSubItem(token, source);
                        destination1.Add(destination2);
                    } while (source.TryReadFieldHeader(num));

                    int length = destination == null ? 0 : destination.Length;
                    // Size is the old length plus this run's count; with no existing array and a
                    // run of one entry, the result has length 1.
                    EnergyMod[] merged = new EnergyMod[length + energyModList.Count];
                    if (length != 0)
                        destination.CopyTo(merged, 0);
                    energyModList.CopyTo(merged, length);
                    value.EnergyModifications = merged;
                    continue;
                }
                case 17:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    float num = source.ReadSingle();
                    value.EnergyRecoveryAtTick = num;
                    continue;
                }
                // No case handles field 18, so that number reaches the default branch and is
                // skipped like any unknown field.
                case 19:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    float num = source.ReadSingle();
                    value.EventCheckInterval = num;
                    continue;
                }
                case 20:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    float num = source.ReadSingle();
                    value.EventCollapseRadius = num;
                    continue;
                }
                case 21:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    float num = source.ReadSingle();
                    value.GetDamageModifierWhenStressed = num;
                    continue;
                }
                case 22:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    float num = source.ReadSingle();
                    value.HumanUnitVisibleRange = num;
                    continue;
                }
                case 23:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    bool flag = source.ReadBoolean();
                    value.IsRobotRotationRequiredToGoTowards = flag;
                    continue;
                }
                case 24:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    float num = source.ReadSingle();
                    value.MinVelocityToDamageOnPush = num;
                    continue;
                }
                case 25:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    float num = source.ReadSingle();
                    value.MinVelocityToDamageWallOnPush = num;
                    continue;
                }
                case 26:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    float num = source.ReadSingle();
                    // OverridePlayerStrength and PlayerStrengthModifier (fields 26 and 27) are
                    // independent floats; this method relates them in no way and only stores what
                    // the stream holds.
                    value.OverridePlayerStrength = num;
                    continue;
                }
                case 27:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    float num = source.ReadSingle();
                    value.PlayerStrengthModifier = num;
                    continue;
                }
                case 28:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    int num = source.ReadInt32();
                    // PlayerUnitCount is read as a signed int, so a negative count in the stream
                    // is stored without correction.
                    value.PlayerUnitCount = num;
                    continue;
                }
                case 29:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    float num = source.ReadSingle();
                    value.PlaytestActivatorContainerVisibleRadius = num;
                    continue;
                }
                case 30:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    float num = source.ReadSingle();
                    value.PushingImpulseDeltaModifier = num;
                    continue;
                }
                case 31:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    // Field 31 builds PvpMapSizes by the same append logic as field 13, with
                    // ReadDynamicMapSize reading each element.
                    DynamicMapSize[] destination = value.PvpMapSizes;
                    List<DynamicMapSize> dynamicMapSizeList = new List<DynamicMapSize>();
                    int num = source.FieldNumber;
                    do
                    {
                        List<DynamicMapSize> destination1 = dynamicMapSizeList;
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        DynamicMapSize destination2 = ReadDynamicMapSize((DynamicMapSize) null, source);
                        ProtoReader.EndSubItem(token, source);
                        destination1.Add(destination2);
                    } while (source.TryReadFieldHeader(num));

                    int length = destination == null ? 0 : destination.Length;
                    // Each run of field 31 allocates the array once, not once per element, because
                    // the list gathers the whole run first.
                    DynamicMapSize[] merged = new DynamicMapSize[length + dynamicMapSizeList.Count];
                    if (length != 0)
                        destination.CopyTo(merged, 0);
                    dynamicMapSizeList.CopyTo(merged, length);
                    value.PvpMapSizes = merged;
                    continue;
                }
                case 32:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    int num = source.ReadInt32();
                    // Fields 32 to 34 are frame counts read as signed ints; zero or negative
                    // counts are stored as given.
                    value.RobotFramesToUpdateCoreTarget = num;
                    continue;
                }
                case 33:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    int num = source.ReadInt32();
                    value.RobotFramesToUpdateUnitTarget = num;
                    continue;
                }
                case 34:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    int num = source.ReadInt32();
                    value.RobotFramesToUpdateUnitTargetWhenAttackAborted = num;
                    continue;
                }
                case 35:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    int num = source.ReadInt32();
                    // StartHour and StartMinute (fields 35 and 36) are plain ints with no clamping
                    // to clock ranges, so 25 or 70 would be stored as sent.
                    value.StartHour = num;
                    continue;
                }
                case 36:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    int num = source.ReadInt32();
                    value.StartMinute = num;
                    continue;
                }
                case 37:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    int num = source.ReadInt32();
                    value.StepsToUpdateEnemy = num;
                    continue;
                }
                case 38:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    int num = source.ReadInt32();
                    value.TickCountToUpdateGeometryBuff = num;
                    continue;
                }
                case 39:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    float num = source.ReadSingle();
                    value.TileFloorPlane = num;
                    continue;
                }
                case 40:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    float num = source.ReadSingle();
                    // TimeMultiplier is stored as read; zero or negative values are not rejected
                    // here.
                    value.TimeMultiplier = num;
                    continue;
                }
                case 41:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    int num = source.ReadInt32();
                    // ViewHeight and ViewWidth (fields 41 and 42) are separate ints; either may
                    // arrive without the other, leaving the missing one at its previous value.
                    value.ViewHeight = num;
                    continue;
                }
                case 42:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    int num = source.ReadInt32();
                    value.ViewWidth = num;
                    continue;
                }
                case 43:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    float num = source.ReadSingle();
                    value.WallRepairTimeSec = num;
                    continue;
                }
                // Fields 44 through 46 have no case, so they fall to default and their payloads
                // are skipped; field 47 resumes the int pattern.
                case 47:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    int num = source.ReadInt32();
                    value.DroneRiseTicks = num;
                    continue;
                }
                case 48:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    float num = source.ReadSingle();
                    value.DroneRiseHeight = num;
                    continue;
                }
                case 49:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    bool flag = source.ReadBoolean();
                    // Storing UseFixedPointPositionCalculation changes only the property; fields
                    // after it in the stream are decoded in exactly the same way whatever its
                    // value.
                    value.UseFixedPointPositionCalculation = flag;
                    continue;
                }
                case 50:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    bool flag = source.ReadBoolean();
                    value.IsToLogNetworkPackets = flag;
                    continue;
                }
                case 51:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    bool flag = source.ReadBoolean();
                    value.IsToUseSingleTapToMoveUnits = flag;
                    continue;
                }
                case 52:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    float num = source.ReadSingle();
                    value.TimeToReloadWeaponAutomatically = num;
                    continue;
                }
                case 53:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    int num = source.ReadInt32();
                    value.TicksToResurrectUnitOnce = num;
                    continue;
                }
                case 54:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    float num = source.ReadSingle();
                    value.SkillGlobalCooldownAfterUse = num;
                    continue;
                }
                case 55:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    float num = source.ReadSingle();
                    value.DelayUnitLoseFovAfterDeath = num;
                    continue;
                }
                case 56:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    int num = source.ReadInt32();
                    // Fields 56 through 63 are eight independent score ints; their order on the
                    // wire does not matter because each case writes only its own property.
                    value.ScoreForWinIn2x2 = num;
                    continue;
                }
                case 57:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    int num = source.ReadInt32();
                    value.ScoreForWinIn1x1 = num;
                    continue;
                }
                case 58:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    int num = source.ReadInt32();
                    value.ScoreForDrawIn1x1 = num;
                    continue;
                }
                case 59:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    int num = source.ReadInt32();
                    value.ScoreForDrawIn2x2 = num;
                    continue;
                }
                case 60:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    int num = source.ReadInt32();
                    value.ScoreForLiveUnitIn1x1 = num;
                    continue;
                }
                case 61:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    int num = source.ReadInt32();
                    value.ScoreForLiveUnitIn2x2 = num;
                    continue;
                }
                case 62:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    int num = source.ReadInt32();
                    value.ScoreForKillUnitIn2x2 = num;
                    continue;
                }
                case 63:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    int num = source.ReadInt32();
                    value.ScoreForKillUnitIn1x1 = num;
                    continue;
                }
                // No case handles fields 64 through 66, so those numbers are skipped in the
                // default branch.
                case 67:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    int num = source.ReadInt32();
                    value.AverageWaitingTimeInPvp1x1 = num;
                    // AverageWaitingTimeInPvp1x1 and AverageWaitingTimeInPvp2x2 (fields 67 and 68)
                    // are stored as raw ints; nothing here converts or checks them.
                    continue;
                }
                case 68:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    int num = source.ReadInt32();
                    value.AverageWaitingTimeInPvp2x2 = num;
                    continue;
                }
                case 69:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    // Field 69 is a string. The null check means a null result from ReadString
                    // keeps the previous LeaderboardId instead of clearing it.
                    string str = source.ReadString();
                    if (str != null)
                    {
                        value.LeaderboardId = str;
                        continue;
                    }

                    continue;
                }
                case 70:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    float num = source.ReadSingle();
                    value.PowerupShowOnStartLightRadius = num;
                    continue;
                }
                case 71:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    // Field 71 fills LocalNotifications by the same append logic as field 13, each
                    // element read by ReadNotification inside its own sub-item.
                    Notification[] destination = value.LocalNotifications;
                    List<Notification> notificationList = new List<Notification>();
                    int num = source.FieldNumber;
                    do
                    {
                        List<Notification> destination1 = notificationList;
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        Notification destination2 = ReadNotification((Notification) null, source);
                        ProtoReader.EndSubItem(token, source);
                        destination1.Add(destination2);
                    } while (source.TryReadFieldHeader(num));

                    int length = destination == null ? 0 : destination.Length;
                    Notification[] merged = new Notification[length + notificationList.Count];
                    if (length != 0)
                        destination.CopyTo(merged, 0);
                    notificationList.CopyTo(merged, length);
                    // Because entries are appended, decoding into an instance that already holds
                    // notifications grows the array instead of resetting it; to get only the
                    // streamed list, the instance passed in needs a null or empty array.
                    value.LocalNotifications = merged;
                    continue;
                }
                case 72:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    bool flag = source.ReadBoolean();
                    value.DebugShowLogButtonOnStart = flag;
                    continue;
                }
                case 73:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    bool flag = source.ReadBoolean();
                    value.DisableWeaponRangeVisualizer = flag;
                    continue;
                }
                case 74:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    int num = source.ReadInt32();
                    // The Experimental fields 74 to 78 mix ints, bools and a float; each uses the
                    // reader call for its own type, and this switch does no check of the wire type
                    // itself.
                    value.ExperimentalShieldTicksOnResurrect = num;
                    continue;
                }
                case 75:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    bool flag = source.ReadBoolean();
                    value.ExperimentalAutoSkillTarget = flag;
                    continue;
                }
                case 76:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    int num = source.ReadInt32();
                    // ExperimentalUnitLifeCount is a signed int stored as given, zero included.
                    value.ExperimentalUnitLifeCount = num;
                    continue;
                }
                case 77:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    bool flag = source.ReadBoolean();
                    value.ExperimentalSharedUnitLifePool = flag;
                    continue;
                }
                case 78:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    float num = source.ReadSingle();
                    // ExperimentalResurrectPartOfHitpoints is read as a float with no bound and
                    // stored unchanged, whatever its range.
                    value.ExperimentalResurrectPartOfHitpoints = num;
                    continue;
                }
                case 79:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    // Field 79 uses the same null-guarded string read as field 69, so a null
                    // result leaves TestVideoUrl as it was.
                    string str = source.ReadString();
                    if (str != null)
                    {
                        value.TestVideoUrl = str;
                        continue;
                    }

                    continue;
                }
                case 80:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    bool flag = source.ReadBoolean();
                    value.UseSingleClickToApplySkillByDefault = flag;
                    continue;
                }
                case 81:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    bool flag = source.ReadBoolean();
                    value.IsAutoCamera = flag;
                    continue;
                }
                case 82:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    bool flag = source.ReadBoolean();
                    // Fields 80 to 86 are independent flags read one value each; a later copy of
                    // the same field number overwrites the earlier one.
                    value.PlayMusic = flag;
                    continue;
                }
                case 83:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    bool flag = source.ReadBoolean();
                    value.PlaceAvatarsOnLeft = flag;
                    continue;
                }
                case 84:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    bool flag = source.ReadBoolean();
                    value.ShowFeedbackButton = flag;
                    continue;
                }
                case 85:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    bool flag = source.ReadBoolean();
                    value.ShowTutorialButton = flag;
                    continue;
                }
                case 86:
                {
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    bool flag = source.ReadBoolean();
                    value.OpenVideoInBrowser = flag;
                    continue;
                }
                // Every field number without a case lands here, including the gaps at 18, 44 to 46
                // and 64 to 66, and any number above 86.
                default:
                {
                    // The object is still created for an unknown field, so a message made only of
                    // unknown fields returns a new GameSettings rather than null.
                    if (value == null)
                    {
                        GameSettings gameSettings = new GameSettings();
                        ProtoReader.NoteObject((object) gameSettings, source);
                        value = gameSettings;
                    }

                    // SkipField reads past the current field's payload according to its wire type,
                    // keeping the reader aligned on the next header.
                    source.SkipField();
                    continue;
                }
            }

        // Reached with value still null only when the message had no fields and the caller passed
        // null; a new, registered instance is built so no path returns null.
        if (value == null)
        {
            GameSettings gameSettings = new GameSettings();
            ProtoReader.NoteObject((object) gameSettings, source);
            value = gameSettings;
        }

        // The result is either the caller's instance, updated in place, or the instance created
        // inside this method.
        return value;
    }
}
