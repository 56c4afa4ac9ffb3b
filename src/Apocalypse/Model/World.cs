/*
 * Holds the live contents of a level as typed reactive collections and answers spatial and
 * ownership queries over them. The constructor subscribes to the add and remove events of every
 * collection except AllResourcePlaces, so a flat entity list mirrors those collections without
 * further calls. Queries read the typed collections directly. The game settings supply the search
 * range for resource lookups, and the player unit manager decides which units and cores belong to
 * the player.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Data;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Spatial;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.NetClient.Utils;
using Apocalypse.Services;
using Apocalypse.Utils;
using UniRx;
using UnityEngine;
using Formatter = Apocalypse.NetClient.Utils.Formatter;
using Unit = Apocalypse.Model.Entity.Unit;

namespace Apocalypse.Model
{
    public class World
    {
        public readonly ReactiveCollection<ActivatableMechanism> ActivatableMechanisms;
        public readonly ReactiveCollection<ActivatorContainer> ActivatorContainers;
        /// <summary>
        /// Not mirrored into the flat entity list by the constructor, so places added only here
        /// never appear in GetObjects.
        /// </summary>
        public readonly ReactiveCollection<IHaveResources> AllResourcePlaces;

        public readonly ReactiveCollection<CoreUnit> CoreUnits;
        public readonly ReactiveCollection<CropContainer> CropContainers;
        /// <summary>
        /// Holds the same element type as RobotUnits but is a separate collection with its own
        /// subscriptions.
        /// </summary>
        public readonly ReactiveCollection<RobotUnit> DroneUnits;
        public readonly GameTime GameTime;
        public readonly ReactiveCollection<HumanUnit> HumanUnits;
        public readonly Level Level;
        public readonly ReactiveCollection<PowerupPlace> PowerupPlaces;
        public readonly ReactiveCollection<ResourceGenerator> ResourceSupplies;
        public readonly ReactiveCollection<RobotUnit> RobotUnits;
        public readonly ReactiveCollection<WarnSign> WarnSigns;
        private readonly GameSettings _gameSettings;
        /// <summary>
        /// Kept in step with the typed collections by the constructor's subscriptions and holds
        /// entities in the order they were added across all mirrored collections.
        /// </summary>
        private readonly List<GameEntity> _objects;
        private readonly PlayerUnitManager _playerUnitManager;

        public World(GameTime gameTime, Level level, GameSettings gameSettings, PlayerUnitManager playerUnitManager)
        {
            GameTime = gameTime;
            Level = level;
            _gameSettings = gameSettings;
            _playerUnitManager = playerUnitManager;

            _objects = new List<GameEntity>();
            RobotUnits = new ReactiveCollection<RobotUnit>(new List<RobotUnit>());
            HumanUnits = new ReactiveCollection<HumanUnit>(new List<HumanUnit>());
            CoreUnits = new ReactiveCollection<CoreUnit>(new List<CoreUnit>());
            DroneUnits = new ReactiveCollection<RobotUnit>(new List<RobotUnit>());
            WarnSigns = new ReactiveCollection<WarnSign>(new List<WarnSign>());
            CropContainers = new ReactiveCollection<CropContainer>(new List<CropContainer>());
            ActivatorContainers = new ReactiveCollection<ActivatorContainer>(new List<ActivatorContainer>());
            ResourceSupplies = new ReactiveCollection<ResourceGenerator>(new List<ResourceGenerator>());
            AllResourcePlaces = new ReactiveCollection<IHaveResources>(new List<IHaveResources>());
            PowerupPlaces = new ReactiveCollection<PowerupPlace>(new List<PowerupPlace>());
            ActivatableMechanisms = new ReactiveCollection<ActivatableMechanism>(new List<ActivatableMechanism>());

            // Each pair of subscriptions copies adds into the flat list and deletes on removes;
            // List.Remove drops only the first matching instance, so an entity added twice needs
            // two removes to disappear.
            RobotUnits.ObserveAdd().ProfiledSubscribe(x => _objects.Add(x.Value), "World.AddRobot");
            RobotUnits.ObserveRemove().ProfiledSubscribe(x => _objects.Remove(x.Value), "World.RemoveRobot");

            HumanUnits.ObserveAdd().ProfiledSubscribe(x => _objects.Add(x.Value), "World.AddHuman");
            HumanUnits.ObserveRemove().ProfiledSubscribe(x => _objects.Remove(x.Value), "World.RemoveHuman");

            CoreUnits.ObserveAdd().ProfiledSubscribe(x => _objects.Add(x.Value), "World.AddCore");
            CoreUnits.ObserveRemove().ProfiledSubscribe(x => _objects.Remove(x.Value), "World.RemoveCore");

            DroneUnits.ObserveAdd().ProfiledSubscribe(x => _objects.Add(x.Value), "World.AddDrone");
            DroneUnits.ObserveRemove().ProfiledSubscribe(x => _objects.Remove(x.Value), "World.RemoveDrone");

            WarnSigns.ObserveAdd().ProfiledSubscribe(x => _objects.Add(x.Value), "World.AddWarnsign");
            WarnSigns.ObserveRemove().ProfiledSubscribe(x => _objects.Remove(x.Value), "World.RemoveWarnsign");

            CropContainers.ObserveAdd().ProfiledSubscribe(x => _objects.Add(x.Value), "World.AddCrop");
            CropContainers.ObserveRemove().ProfiledSubscribe(x => _objects.Remove(x.Value), "World.RemoveCrop");

            ActivatorContainers.ObserveAdd().ProfiledSubscribe(x => _objects.Add(x.Value), "World.AddActivator");
            ActivatorContainers.ObserveRemove().ProfiledSubscribe(x => _objects.Remove(x.Value), "World.RemoveActivator");

            ResourceSupplies.ObserveAdd().ProfiledSubscribe(x => _objects.Add(x.Value), "World.AddResourceSupply");
            ResourceSupplies.ObserveRemove().ProfiledSubscribe(x => _objects.Remove(x.Value), "World.RemoveResourceSupply");

            PowerupPlaces.ObserveAdd().ProfiledSubscribe(x => _objects.Add(x.Value), "World.AddPowerupPlace");
            PowerupPlaces.ObserveRemove().ProfiledSubscribe(x => _objects.Remove(x.Value), "World.RemovePowerupPlace");

            ActivatableMechanisms.ObserveAdd().ProfiledSubscribe(x => _objects.Add(x.Value), "World.AddMechanism");
            ActivatableMechanisms.ObserveRemove().ProfiledSubscribe(x => _objects.Remove(x.Value), "World.RemoveMechanism");
        }

        /// <summary>
        /// Returns the nearest place within the human visible range that has a positive amount of
        /// the requested resource, or null when none qualifies.
        /// </summary>
        public IHaveResources FindResourcePlace(WorldPosition position, ResourceType resourceType)
        {
            // Comparing squared distances avoids a square root per place; with a visible range of
            // 10 the starting limit is 100.
            var maxDistanceSqr = _gameSettings.HumanUnitVisibleRange * _gameSettings.HumanUnitVisibleRange;
            IHaveResources best = null;
            for (int index = 0; index < AllResourcePlaces.Count; index++)
            {
                var found = AllResourcePlaces[index];
                var distance = WorldPosition.DistanceSqr(found.Position.Value, position);

                // Strict greater-than lets a place at exactly the current limit through, so of two
                // qualifying places at equal distance the later one in the collection wins.
                if (distance > maxDistanceSqr)
                {
                    continue;
                }

                // The scan over resources continues after a match, but later matches only set the
                // same distance and place again.
                foreach (var reactiveProperty in found.Resources)
                {
                    var resource = reactiveProperty.Value;
                    if (resource.Resource == resourceType && resource.Amount > 0)
                    {
                        // Tightening the limit to the match makes later places count only if they
                        // are at least as close: with a limit of 100, a match at 49 makes a later
                        // place at 64 be skipped.
                        maxDistanceSqr = distance;
                        best = found;
                    }
                }
            }

            return best;
        }

        /// <summary>
        /// Returns the mirrored list itself rather than a copy, so callers see later adds and
        /// removes, and changes made by callers are not reflected back into the typed collections.
        /// </summary>
        public List<GameEntity> GetObjects()
        {
            return _objects;
        }

        /// <summary>
        /// Collects robots, humans, cores, drones and mechanisms whose circle touches the given
        /// circle; warn signs, crops, activators, supplies and powerup places are never included.
        /// </summary>
        public List<GameEntity> GetDamageableEntitiesAround(WorldPosition worldPosition, float radius)
        {
            var result = new List<GameEntity>();

            for (int index = 0; index < RobotUnits.Count; index++)
            {
                var robot = RobotUnits[index];
                // The test uses true distance against the sum of both radii with a strict
                // comparison: for radius 2 and entity radius 0.5, a distance of 2.4 is included
                // and 2.5 is not.
                if (WorldPosition.Distance(robot.Position.Value, worldPosition) < radius+robot.Radius)
                {
                    result.Add(robot);
                }
            }

            for (int index = 0; index < HumanUnits.Count; index++)
            {
                var human = HumanUnits[index];
                if (WorldPosition.Distance(human.Position.Value, worldPosition) < radius+human.Radius)
                {
                    result.Add(human);
                }
            }

            for (int index = 0; index < CoreUnits.Count; index++)
            {
                var unit = CoreUnits[index];
                if (WorldPosition.Distance(unit.Position.Value, worldPosition) < radius + unit.Radius)
                {
                    result.Add(unit);
                }
            }

            for (int index = 0; index < DroneUnits.Count; index++)
            {
                var unit = DroneUnits[index];
                if (WorldPosition.Distance(unit.Position.Value, worldPosition) < radius + unit.Radius)
                {
                    result.Add(unit);
                }
            }

            for (int index = 0; index < ActivatableMechanisms.Count; index++)
            {
                var mechanism = ActivatableMechanisms[index];
                if (WorldPosition.Distance(mechanism.Position.Value, worldPosition) < radius + mechanism.Radius)
                {
                    result.Add(mechanism);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns player-owned robots followed by player-owned humans; drones and cores are not
        /// considered.
        /// </summary>
        public List<Unit> GetPlayerUnits()
        {
            // The capacity is the largest possible result, so the list never has to grow while
            // filling.
            var result = new List<Unit>(RobotUnits.Count + HumanUnits.Count);

            for (int index = 0; index < RobotUnits.Count; index++)
            {
                var unit = RobotUnits[index];
                if (_playerUnitManager.IsPlayerEntity(unit))
                {
                    result.Add(unit);
                }
            }

            for (int index = 0; index < HumanUnits.Count; index++)
            {
                var unit = HumanUnits[index];
                if (_playerUnitManager.IsPlayerEntity(unit))
                {

                    result.Add(unit);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the first core the player unit manager accepts, so with several player cores the
        /// earliest in the collection is returned.
        /// </summary>
        public CoreUnit GetPlayerCore()
        {
            for (int index = 0; index < CoreUnits.Count; index++)
            {
                var unit = CoreUnits[index];
                if (_playerUnitManager.IsPlayerEntity(unit))
                {
                    return unit;
                }
            }

            // Having no player core is treated as an error rather than a null result, and the
            // message lists the current cores to help trace ownership.
            throw new InvalidOperationException(
                $"Core not found {Formatter.ToString(CoreUnits)} if required to check player has core - see {nameof(PlayerUnitManager)}");
        }

        /// <summary>
        /// Only human units are tested, and a unit counts once its shape overlaps the given shape,
        /// even if it is only partly inside.
        /// </summary>
        public bool HasUnitsInsideShape(IShape worldShape)
        {
            for (int index = 0; index < HumanUnits.Count; index++)
            {
                var unit = HumanUnits[index];
                // Stops at the first overlapping human, so the cost is lowest when a match is near
                // the front of the collection.
                if (worldShape.OveralpsShape(unit.WorldShape))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
