/*
 * Builds the level's catalogue of walls and placeable structures from the structure config
 * registry and the structure prefabs. The constructor first gives each prefab that lacks a config
 * a default one. It then splits the configs: ids in WallIdToWallType become one WallData per wall
 * type, and the rest become StructureData sized from their prefab view config. When weighted,
 * those structures also enter a weighted random list for each category they name. The getters hand
 * out clones, so callers can change what they receive without touching the stored templates.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Data;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Registry;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Settings.Prefabs;
using Zenject;

namespace Apocalypse.Services.LevelInit
{
    public class StructureRepository
    {
        /// <summary>
        /// Structure templates by config id; only non-wall configs that have a view config end up
        /// here.
        /// </summary>
        private readonly Dictionary<string, StructureData> _structures = new Dictionary<string, StructureData>();
        /// <summary>
        /// Weighted pick lists per category key, lowercased and trimmed; one structure can sit in
        /// several lists.
        /// </summary>
        private readonly Dictionary<string, RandomWeightedList<StructureConfig>> _structuresCategorized =
            new Dictionary<string, RandomWeightedList<StructureConfig>>();

        private readonly Dictionary<WallType, WallData> _walls = new Dictionary<WallType, WallData>();

        /// <summary>
        /// Keys as stored, all lowercase; lookups by category match exactly, so callers must pass
        /// these forms.
        /// </summary>
        public static class Category
        {
            public const string Walls = "walls";
            public const string LampPosts = "lamps";
            public const string General = "general";
            public const string NearRoad = "near road";
            public const string HouseBlock = "house block";
            public const string Inner = "inner";
            public const string Kitchen = "kitchen";
            public const string Utility = "utility";
            public const string Garden = "garden";
            public const string Thorn = "thorn";
            public const string Commercial = "commercial";
            public const string BusStop = "bus stop";
            public const string Crossing = "crossing";
        }

        /// <summary>
        /// Config ids that denote walls; matching is exact and case-sensitive, and any other id is
        /// treated as a structure.
        /// </summary>
        private static readonly Dictionary<string, WallType> WallIdToWallType = new Dictionary<string, WallType>
        {
            {"Thick Outer", WallType.ThickOuter},
            {"Thick Inner", WallType.ThickInner},
            {"Thin Inner", WallType.ThinInner},
            {"Door", WallType.Door},
            {"Door Inner", WallType.DoorInner},
            {"Window", WallType.Window}
        };

        [Inject]
        public StructureRepository(StructureConfigRegistry structureConfig, StructurePrefabs structurePrefabs, LevelGeometrySettings geometrySettings)
        {
            _walls.Clear();
            _structures.Clear();
            _structuresCategorized.Clear();

            // Prefabs without a config get one with default hit points and weight, added straight
            // into the injected registry's Data, so later readers of that registry see these
            // entries too; the nonzero weight puts them into their categories below.
            foreach (var prefab in structurePrefabs.GetEnumerator())
                if (!structureConfig.Data.Exists(item => item.Id == prefab.StructureId))
                    structureConfig.Data.Add(new StructureConfig
                        {
                            Id = prefab.StructureId,
                            Hp = 100,
                            Weight = 0.5f
                        }
                    );

            foreach (var config in structureConfig)
            {
                if (WallIdToWallType.ContainsKey(config.Id))
                {
                    var wallType = WallIdToWallType[config.Id];
                    // Wall nav flags always include CanNotSpawnUnitOptimized, plus ViewBlocker for
                    // view blockers, plus UnwalkableArea, MovementBlocker and BigObject for
                    // movement blockers, and NoCollider otherwise; thickness comes from the
                    // geometry settings, depending on whether the type counts as outside.
                    var wall = new WallData()
                    {
                        Type = wallType,
                        Armor = config.ShieldValue,
                        Durability = config.Hp,
                        Hp = config.Hp,
                        Thickness = WallData.IsOutsideType(wallType) ? geometrySettings.OutsideWallThickness : geometrySettings.InsideWallThickness,
                        DamageReduction = config.DamageReduction,
                        DefenceBuffs = config.DefenceBuffs,
                        AttackerBuffs = config.AttackerBuffs,
                        DamagedEventId = config.DamagedEventId,
                        DestroyedEventId = config.DestroyedEventId,
                        Flags = NavPointFlags.CanNotSpawnUnitOptimized
                                                             | ((config.IsViewBlocker) ? NavPointFlags.ViewBlocker : 0)
                                                             | ((config.IsMovementBlocker) ? NavPointFlags.UnwalkableArea | NavPointFlags.MovementBlocker | NavPointFlags.BigObject : NavPointFlags.NoCollider),
                        VisionFlags = config.IsViewBlocker ? VisionFlags.ViewBlocker : VisionFlags.ArtefactBlocker,
                    };

                    // A wall that blocks movement but not sight still gets the ViewBlocker nav
                    // flag while its vision flag stays ArtefactBlocker; e.g. IsMovementBlocker
                    // true and IsViewBlocker false yield CanNotSpawnUnitOptimized | UnwalkableArea
                    // | MovementBlocker | BigObject | ViewBlocker.
                    if (config.IsMovementBlocker && !config.IsViewBlocker)
                    {
                        wall.VisionFlags = VisionFlags.ArtefactBlocker;
                        wall.Flags |= NavPointFlags.ViewBlocker;
                    }

                    _walls[wallType] = wall;
                }
                else
                {
                    var viewConfig = structurePrefabs.GetViewConfig(config.Id);
                    // Without a view config there is no size or skin, so the structure is logged
                    // and left out of both the id map and the category map.
                    if(viewConfig == null)
                    {
                        Debug.LogWarningFormat("Prefab for structure {0} not found!", config.Id);
                        continue;
                    }

                    // Unlike walls, movement blockers get only UnwalkableArea, and no NoCollider
                    // is set otherwise; the ruleset id is normalised to trimmed lowercase, or
                    // empty when absent.
                    var structure = new StructureData
                    {
                        Uid = config.Id,
                        Armor = config.ShieldValue,
                        DamageReduction = config.DamageReduction,
                        Durability = config.Hp,
                        Hp = config.Hp,
                        Flags = (config.IsViewBlocker ? NavPointFlags.ViewBlocker : 0) | (config.IsMovementBlocker ? NavPointFlags.UnwalkableArea : 0) | NavPointFlags.CanNotSpawnUnitOptimized,
                        AttackerBuffs = config.AttackerBuffs,
                        DefenceBuffs = config.DefenceBuffs,
                        SkinId = viewConfig.SkinId,
                        Size = new Vector2(viewConfig.Width, viewConfig.Depth),
                        Offset = new Vector2(viewConfig.OffsetX, viewConfig.OffsetY),
                        BlockSize = new Vector2(viewConfig.BlockWidth, viewConfig.BlockDepth),
                        BlockOffset = new Vector2(viewConfig.BlockOffsetX, viewConfig.BlockOffsetY),
                        RulesetId = string.IsNullOrEmpty(viewConfig.Ruleset) ? string.Empty : viewConfig.Ruleset.Trim().ToLower()
                    };

                    // Add throws ArgumentException on a repeated id, so each non-wall config id
                    // must be unique.
                    _structures.Add(config.Id, structure);

                    // A zero weight keeps the structure reachable by GetById but out of every
                    // category, so random picks never return it. Categories are a comma-separated
                    // list, e.g. "Kitchen, Inner" gives the keys "kitchen" and "inner".
                    if (config.Weight != 0)
                    {
                        var categories = viewConfig.Category.Split(',');
                        foreach (var category in categories)
                        {
                            var key = category.ToLower().Trim();
                            var list = _structuresCategorized.ContainsKey(key) ? _structuresCategorized[key] : null;
                            if (list == null)
                            {
                                list = new RandomWeightedList<StructureConfig>(0.8f);
                                _structuresCategorized.Add(key, list);
                            }

                            list.Add(config, config.Weight, true);
                        }
                    }
                }
            }
            
            // Printed after the defaults were added, so the output includes them.
            RepositoryUtils.PrintConfig(structureConfig);
        }

        /// <summary>
        /// Returns a clone; an unregistered wall type throws KeyNotFoundException.
        /// </summary>
        public WallData GetWallByType(WallType type)
        {
            return _walls[type].Clone();
        }

        public StructureData GetById(string structureId)
        {
            if (_structures.ContainsKey(structureId))
                return _structures[structureId].Clone();
            return null;
        }

        /// <summary>
        /// Returns null for an unknown category or an empty list; the picked config is resolved
        /// through GetById, so the caller gets a clone.
        /// </summary>
        public StructureData GetRandomByCategory(string category, System.Random random)
        {
            if (!_structuresCategorized.ContainsKey(category))
                return null;
            
            var list = _structuresCategorized[category];

            if (list.Count == 0)
                return null;

            var config = list.GetRandom(random);

            return GetById(config.Id);
        }

        /// <summary>
        /// Returns a new list, so changing it leaves the weighted list alone; null for an unknown
        /// category.
        /// </summary>
        public List<StructureConfig> GetAllByCategory(string category)
        {
            if (!_structuresCategorized.ContainsKey(category))
                return null;
            return _structuresCategorized[category].ToList();
        }
        
        public IEnumerable<string> GetAllCategories()
        {
            return _structuresCategorized.Keys;
        }
        
        /// <summary>
        /// Returns the first category whose list holds the uid. For a structure in several
        /// categories, that is whichever one Dictionary enumeration reaches first; null means none,
        /// as with zero-weight structures.
        /// </summary>
        public string GetCategory(string structureUid)
        {
            foreach (var kvp in _structuresCategorized)
            {
                var structuresConfigs = kvp.Value;
                if(structuresConfigs.Exists(config => config.Id == structureUid))
                    return kvp.Key;
            }
            
            return null;
        }
    }
}
