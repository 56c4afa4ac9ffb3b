/*
 * Converts between in-game team actions and network command packets, in both directions. Serialize
 * accepts only a SingleUnitInTeamAction and picks the packet type from the class of its unit
 * sequence, writing the unit's InstanceId plus a target id, skill config id or position as floats.
 * Deserialize matches the packet class, resolves ids against the shared World, and rebuilds the
 * sequence through the injected factory for that kind, wrapped again in a SingleUnitInTeamAction.
 * Only the first entry of each packet's Units array is ever written or read, so every command
 * covers exactly one unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Commands.UnitAction;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.Model.Spatial;
using Apocalypse.NetClient.Network;
using Apocalypse.View.Entity;
using UnityEngine;
using Wall = Apocalypse.Model.Spatial.Wall;

namespace Apocalypse.Services.Network
{
    public class PlayerCommandSerializer
    {
        private readonly Zenject.IFactory<HumanUnit, CropContainer, GotoOpenChestActionSequence> _gotoOpenChestFactory;
        private readonly Zenject.IFactory<Unit, IRepairableGeometry, RepairGeometryActionSequence> _repairWallFactory;
        private readonly PrototypeUnitMoveSequence.Factory _unitMoveFactory;
        private readonly PrototypeUnitHunterSequence.Factory _unitAttackFactory;
        private readonly Zenject.IFactory<Unit, UnitSkill, WorldPosition, UnitSkillAction> _unitSkillActionFactory;
        /// <summary>
        /// The only source for turning ids back into objects: every lookup matches InstanceId
        /// strings against the world's current contents, so a packet can be unpacked only while the
        /// units, walls and containers it names are still present.
        /// </summary>
        private readonly World _world;

        public PlayerCommandSerializer(
            World world,
            UnitSkillAction.Factory unitSkillActionFactory,
            RepairGeometryActionSequence.Factory repairWallFactory,
            GotoOpenChestActionSequence.Factory gotoOpenChestFactory,
            PrototypeUnitMoveSequence.Factory unitMoveFactory,
            PrototypeUnitHunterSequence.Factory unitAttackFactory
            )
        {
            _world = world;
            _unitSkillActionFactory = unitSkillActionFactory;
            _repairWallFactory = repairWallFactory;
            _gotoOpenChestFactory = gotoOpenChestFactory;
            _unitMoveFactory = unitMoveFactory;
            _unitAttackFactory = unitAttackFactory;
        }

        /// <summary>
        /// Tries each supported sequence type with as-casts and returns at the first match. A team
        /// action that is not a SingleUnitInTeamAction, or whose sequence is none of these five
        /// types, reaches the throw, so a new action kind needs a branch here and a matching one in
        /// Deserialize.
        /// </summary>
        public BattlePlayerCommandPacket Serialize(TeamAction teamAction)
        {
            var singleUnitAction = teamAction as SingleUnitInTeamAction;
            if (singleUnitAction != null)
            {
                var unitSequence = singleUnitAction.GetUnitSequence();

                var selfGuardedMoveSequence = unitSequence as PrototypeUnitMoveSequence;
                if (selfGuardedMoveSequence != null)
                    return PackSelfGuardedMoveCommand(selfGuardedMoveSequence);

                var prototypeAttackSequence = unitSequence as PrototypeUnitHunterSequence;
                if (prototypeAttackSequence != null)
                    return PackPrototypeAttackCommand(prototypeAttackSequence);

                var skillActionSequence = unitSequence as UnitSkillAction;
                if (skillActionSequence != null)
                    return PackUnitSkillAction(skillActionSequence);

                var repairWallAction = unitSequence as RepairGeometryActionSequence;
                if (repairWallAction != null)
                    return PackRepairWallAction(repairWallAction);

                var gotoChestActionSequence = unitSequence as GotoOpenChestActionSequence;
                if (gotoChestActionSequence != null)
                    return PackGotoOpenChestAction(gotoChestActionSequence);
            }

            throw new NotImplementedException("No serialization for " + teamAction);
        }
        
        /// <summary>
        /// Mirrors Serialize: each packet class maps back to exactly one sequence type, and an
        /// unrecognised packet throws instead of returning null.
        /// </summary>
        public TeamAction Deserialize(BattlePlayerCommandPacket cmdPacket)
        {
            var prototypeMovePacket = cmdPacket as PrototypeMoveCommandPacket;
            if (prototypeMovePacket != null)
                return UnpackSelfGuardedMoveCommand(prototypeMovePacket);

            var prototypeAttackPacket = cmdPacket as PrototypeUnitAttackCommandPacket;
            if (prototypeAttackPacket != null)
                return UnpackPrototypeAttackCommand(prototypeAttackPacket);

            var skillCommandPacket = cmdPacket as SkillCommandPacket;
            if (skillCommandPacket != null)
                return UnpackUnitSkillAction(skillCommandPacket);

            var repairWallCommandPacket = cmdPacket as RepairWallPacket;
            if (repairWallCommandPacket != null)
                return UnpackRepairWallAction(repairWallCommandPacket);

            var openChestCommandPacket = cmdPacket as GotoOpenChestPacket;
            if (openChestCommandPacket != null)
                return UnpackGotoOpenChestAction(openChestCommandPacket);

            throw new NotImplementedException("No deserialization for " + cmdPacket);
        }

        /// <summary>
        /// The destination travels as the two components of ToVector2, and the receiver rebuilds it
        /// with WorldPosition.FromVector2, so both ends rely on that pair of conversions.
        /// </summary>
        private static PrototypeMoveCommandPacket PackSelfGuardedMoveCommand(PrototypeUnitMoveSequence moveSequence)
        {
            var packet = new PrototypeMoveCommandPacket
            {
                PosX = moveSequence.Destination.ToVector2().x,
                PosY = moveSequence.Destination.ToVector2().y,
                Units = new[]
                {
                    moveSequence.Unit.InstanceId
                }
            };

            return packet;
        }

        private TeamAction UnpackSelfGuardedMoveCommand(PrototypeMoveCommandPacket selfGuardedMove)
        {
            if (DebugData.IsMainThread()){}
            // An empty Units array throws IndexOutOfRangeException here. An id that matches
            // neither a human nor a core unit gives a null unit, which is passed on to the
            // factory.
            var unit = GetUnit(selfGuardedMove.Units[0]);
            var destination = WorldPosition.FromVector2(new UnityEngine.Vector2( selfGuardedMove.PosX, selfGuardedMove.PosY ));
            
            if (DebugData.IsMainThread()){}
            var moveToSequence = _unitMoveFactory.Create(unit, destination);
            if (DebugData.IsMainThread()){}
            var singleUnitMoveSequence = new SingleUnitInTeamAction(moveToSequence);
            if (DebugData.IsMainThread()){}

            return singleUnitMoveSequence;
        }

        private static PrototypeUnitAttackCommandPacket PackPrototypeAttackCommand(PrototypeUnitHunterSequence attackSequence)
        {
            var packet = new PrototypeUnitAttackCommandPacket
            {
                Units = new[]
                {
                    attackSequence.Unit.InstanceId,
                },
                TargetUnitId = attackSequence.Target.InstanceId
            };

            return packet;
        }

        private TeamAction UnpackPrototypeAttackCommand(PrototypeUnitAttackCommandPacket prototypeAttackPacket)
        {
            if (DebugData.IsMainThread()){}
            // Attacker and target both go through GetUnit, so either one may be a human or a core
            // unit.
            var unit = GetUnit(prototypeAttackPacket.Units[0]);
            var target = GetUnit(prototypeAttackPacket.TargetUnitId);
            if (DebugData.IsMainThread()){}
            var hunterSequence = _unitAttackFactory.Create(unit, target);
            if (DebugData.IsMainThread()){}
            var singleUnitHunterSequence = new SingleUnitInTeamAction(hunterSequence);
            if (DebugData.IsMainThread()){}

            return singleUnitHunterSequence;
        }

        /// <summary>
        /// The skill is sent by ConfigId, not as an instance, so the receiver has to find the
        /// matching skill among the unit's own skills.
        /// </summary>
        private static SkillCommandPacket PackUnitSkillAction(UnitSkillAction skillAction)
        {
            var packet = new SkillCommandPacket
            {
                Skill = skillAction.Skill.ConfigId,
                PosX = skillAction.Target.ToVector2().x,
                PosY = skillAction.Target.ToVector2().y,
                Units = new[]
                {
                    skillAction.Unit.InstanceId
                }
            };

            return packet;
        }

        private TeamAction UnpackUnitSkillAction(SkillCommandPacket skillCommandPacket)
        {
            var position = WorldPosition.FromVector2(new UnityEngine.Vector2( skillCommandPacket.PosX, skillCommandPacket.PosY ));
            var unit = GetUnit(skillCommandPacket.Units[0]);
            // Core units expose Skills, and any other unit is cast to HumanUnit for ActiveSkills.
            // If no unit matched the id, the null is cast and then dereferenced, which throws
            // NullReferenceException.
            var unitSkills = unit is CoreUnit ? ((CoreUnit) unit).Skills : ((HumanUnit) unit).ActiveSkills;

            // Returns null when no skill has this ConfigId, and throws when two skills share it.
            var skill = unitSkills.SingleOrDefault(x => x.ConfigId == skillCommandPacket.Skill);
            if (skill == null)
            {
                // A skill that is missing but that some current skill is set to transform into
                // becomes a CancelledTeamAction over an empty unit list instead of an error.
                // Example: the packet asks for X and skill A has SkillToTransform with ConfigId X,
                // so the result is cancelled; if no skill points to X, InvalidOperationException
                // is thrown.
                var isUpgradingNow = unitSkills.Any(x => x.SkillToTransform != null && x.SkillToTransform.ConfigId == skillCommandPacket.Skill);
                if(isUpgradingNow)
                    return new CancelledTeamAction(new List<Unit>());
                
                throw new InvalidOperationException("not found skill " + skillCommandPacket.Skill + " of unit " + unit);
            }

            var unitSkill = _unitSkillActionFactory.Create(unit, skill, position);

            return new SingleUnitInTeamAction(unitSkill);
        }

        private BattlePlayerCommandPacket PackRepairWallAction(RepairGeometryActionSequence repairGeometry)
        {
            var packet = new RepairWallPacket
            {
                Wall = repairGeometry.Geometry.InstanceId,
                Units = new[]
                {
                    repairGeometry.Unit.InstanceId
                }
            };

            return packet;
        }

        private TeamAction UnpackRepairWallAction(RepairWallPacket repairWallPacket)
        {
            // Uses GetHumanUnit, so only human units resolve here; a core unit id logs an error
            // and yields null.
            var humanUnit = GetHumanUnit(repairWallPacket.Units[0]);
            var wallId = repairWallPacket.Wall;

            // Scans the walls of every tile in the level, skipping tiles whose Walls is null.
            // Single throws unless exactly one entry across the whole level has the id, including
            // when the same id appears in the Walls of two tiles.
            var wall = _world.Level
                .GetAllTiles()
                .Where(x => x.Walls != null)
                .SelectMany(x => x.Walls)
                .Single(x => x.InstanceId == wallId);

            return new SingleUnitInTeamAction(_repairWallFactory.Create(humanUnit, wall));
        }

        private BattlePlayerCommandPacket PackGotoOpenChestAction(GotoOpenChestActionSequence openChestAction)
        {
            var packet = new GotoOpenChestPacket
            {
                Container = openChestAction.CropContainer.InstanceId,
                Units = new[]
                {
                    openChestAction.Unit.InstanceId
                }
            };

            return packet;
        }

        private TeamAction UnpackGotoOpenChestAction(GotoOpenChestPacket openChestPacket)
        {
            var humanUnit = GetHumanUnit(openChestPacket.Units[0]);
            var containerId = openChestPacket.Container;
            // Single throws unless exactly one crop container in the world has this id.
            var cropContainer = _world.CropContainers.Single(x => x.InstanceId == containerId);

            return new SingleUnitInTeamAction(_gotoOpenChestFactory.Create(humanUnit, cropContainer));
        }

        /// <summary>
        /// When no human unit matches, logs the requested id together with every known human id and
        /// returns null. SingleOrDefault throws if two human units share the id.
        /// </summary>
        private HumanUnit GetHumanUnit(string index)
        {
            var unit = _world.HumanUnits.SingleOrDefault(x => string.Equals(x.InstanceId, index));
            if (unit == null)
            {
                Debug.LogError("unit not found " + index + ". There are: " + Apocalypse.NetClient.Utils.Formatter.ToString(_world.HumanUnits.Select(x => x.InstanceId)));
            }

            return unit;
        }

        /// <summary>
        /// Counterpart of GetHumanUnit for core units that does not log and returns null when the
        /// id is absent.
        /// </summary>
        private CoreUnit GetCore(string index)
        {
            var unit = _world.CoreUnits.SingleOrDefault(x => string.Equals(x.InstanceId, index));
            
            return unit;
        }
        
        /// <summary>
        /// Human units are searched first and core units second, so an id present in both lists
        /// resolves to the human unit.
        /// </summary>
        private Unit GetUnit(string index)
        {
            var unit =  GetHumanUnit(index) as Unit;

            if (unit == null)
                unit = GetCore(index);

            return unit;
        }
    }
}
