/*
 * Maps ruleset ids to placement rules for structures placed around house blocks, falling back to a
 * default rule for a null, empty or unknown id. Each rule's CanPlace tests whether a structure
 * fits, and several of them also move structure.Origin, or its orientation-derived position, while
 * testing. The caller therefore sees the adjusted position even when the result is false. The
 * roadblock and alley rules snap structures against plain house walls. The bus stop rule needs
 * asphalt ahead, and its PostPlaceActions tries to add an ATM beside the placed stop.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Services.LevelInit;
using Logger = Apocalypse.Utils.Logger;

namespace Apocalypse.Services.LevelGen.PlacementRules
{
    public class HouseBlockPlacementRules : IPlacementRuleset
    {
        /// <summary>
        /// Declared above Ruleset so that it is already set when the dictionary initializer reads
        /// it; static fields initialize in textual order.
        /// </summary>
        private static readonly IOuterStructurePlacementRule DefaultRuleset = new DefaultPlacementRule();

        public IOuterStructurePlacementRule GetPlacementRule(string rulesetId)
        {
            if (string.IsNullOrEmpty(rulesetId))
                return DefaultRuleset;
            if (!Ruleset.ContainsKey(rulesetId))
            {
                return DefaultRuleset;
            }

            return Ruleset[rulesetId];
        }

        private static readonly Dictionary<string, IOuterStructurePlacementRule> Ruleset = new Dictionary<string, IOuterStructurePlacementRule>
        {
            {"default", DefaultRuleset},
            {"in alley", new BetweenHousesPlacementRule()},
            {"bus stop", new BusStopPlacementRule()},
            {"roadblock", new RoadblockPlacementRule()}
        };

        /// <summary>
        /// Accepts any position where every cell checked across the level is not house floor, and
        /// tries all directions in random order. Its pre-check and post-place hooks do nothing.
        /// </summary>
        private class DefaultPlacementRule : IOuterStructurePlacementRule
        {
            public virtual bool CanPlace(StructureData structure, WorldPosition position,
                PageData page, LevelData level)
            {
                return StructureUtil.CanFitStructureToWorld(structure, page, level, (cell) => !cell.Floor.IsHouseFloor(), null, false);
            }

            public virtual IEnumerable<Direction> PossibleDirections(StructureData structure, Random random)
            {
                return DirectionExtensions.EnumerateRandom(random);
            }

            public virtual void PreCheckAdjustements(StructureData structure)
            {
            }

            public virtual void PostPlaceActions(StructureData structure, PageData page, StructureRepository structureRepository)
            {
            }
        }

        /// <summary>
        /// Rule for placement against the outside of a house wall. It needs the cell to the right
        /// of the current orientation to be house floor with at least one wall. That cell must have
        /// a wall facing back toward the structure that is neither a door nor a window.
        /// </summary>
        private class RoadblockPlacementRule : DefaultPlacementRule
        {
            public override bool CanPlace(StructureData structure, WorldPosition position, PageData page, LevelData level)
            {
                var oldOrientation = structure.Orientation;
                var posDir = oldOrientation.ToRightNormal();
                var negDir = posDir.ToOpposite();
                var position2d = position.ToIntVector2() + posDir.ToIntVector2();
                var nextCell = page.GetCellSafe(position2d.X, position2d.Y);
                if (nextCell == null || !nextCell.Floor.IsHouseFloor() ||
                    nextCell.Walls == null || nextCell.Walls.Count == 0)
                    return false;

                var ourWall = nextCell.Walls.Find(wall => wall.Direction == negDir && !wall.IsDoor && !wall.IsWindow);
                if (ourWall == null)
                    return false;
                var newOrientation = StructureUtil.MoveStructureCloserToWall(structure, ourWall, posDir, true);
                // After snapping to the wall, the origin is pulled 0.05 back along posDir, away
                // from the wall. Only this page is then checked, not neighbouring pages.
                structure.Origin = newOrientation - WorldPosition.FromDirection(posDir, 0.05f);
                return StructureUtil.CanFitStructureToPage(structure, page, cell => !cell.Floor.IsHouseFloor(), null);
            }
        }

        /// <summary>
        /// Rule for alleys between houses. The cells on both sides of position along the
        /// orientation axis must be house floor with a wall list, and the wall facing the
        /// structure's orientation must be a plain wall. The structure is then pushed toward that
        /// wall.
        /// </summary>
        private class BetweenHousesPlacementRule : DefaultPlacementRule
        {
            public override bool CanPlace(StructureData structure, WorldPosition position,
                PageData page, LevelData level)
            {
                return StructureUtil.CanFitStructureToPage(structure, page,
                    (cell) =>
                    {
                        // Only this house-floor test uses the cell passed in. The neighbour checks
                        // below use the candidate position, so they give the same answer for every
                        // cell tested.
                        if (cell.Floor.IsHouseFloor())
                            return false;
                        //Check if surrounded by house floor on both sides
                        var normal = WorldPosition.FromVector2(structure.Orientation.ToOpposite().ToVector2());
                        var nextCell = page.GetCellAbsolute(position + normal);
                        if (nextCell == null || nextCell.Walls == null || !nextCell.Floor.IsHouseFloor())
                            return false;
                        
                        var prevCell = page.GetCellAbsolute(position - normal);
                        if (prevCell == null || prevCell.Walls == null || !prevCell.Floor.IsHouseFloor())
                            return false;
                        
                        var ourWall = nextCell.Walls.Find(wall => wall.Direction == structure.Orientation);
                        if (ourWall == null || ourWall.IsDoor || ourWall.IsWindow)
                            return false;
                        
                        var newOrientation = StructureUtil.MoveStructureCloserToWall(structure, ourWall,
                            structure.Orientation.ToOpposite(), false);
                        structure.Origin = newOrientation;
                        return true;
                    }, null);
            }
        }
        
        /// <summary>
        /// Rule for bus stops. The tile one step ahead of the origin in the orientation direction
        /// must be asphalt.
        /// </summary>
        private class BusStopPlacementRule : DefaultPlacementRule
        {
            public override bool CanPlace(StructureData structure, WorldPosition position, PageData page, LevelData level)
            {
                //Check for road to the South
                var nextTile = structure.Origin + WorldPosition.FromDirection(structure.Orientation, 1f);
                var pageCell = page.GetCellAbsolute(nextTile);
                // The tile ahead may belong to the neighbouring page, so the level is asked for
                // the page that contains it.
                if (pageCell == null)
                {
                    var nextPage = level.GetPageContains(nextTile);
                    if (nextPage != null)
                    {
                        pageCell = nextPage.GetCellAbsolute(nextTile);
                    }
                }
                if (pageCell == null || !pageCell.Floor.IsAsphalt())
                    return false;

                //Is correct origin
                structure.Origin = StructureUtil.MoveStructureToRectEdge(structure,
                    WorldRect.GetCellRect(structure.Origin, 1).ExpandFromCenter(-.2f,-.2f), structure.Orientation, true, false);
                
                return StructureUtil.CanFitStructureToWorld(
                    structure, page, level, cell => !cell.Floor.IsHouseFloor() && !cell.Floor.IsAsphalt(), null, false);
            }
            
            /// <summary>
            /// Tries to place an ATM on one side of the bus stop's rect and then on the other,
            /// snapped to a 0.25 grid. Each try needs ground cells and no structure other than the
            /// stop itself. If neither side fits, or the repository has no ATM, nothing is added.
            /// </summary>
            public override void PostPlaceActions(StructureData structure, PageData page, StructureRepository structureRepository)
            {
                var atmStructure = structureRepository.GetById("ATM");
                if (atmStructure == null)
                    return;

                var rect = StructureUtil.GetStructureRect(structure);
                
                atmStructure.Orientation = structure.Orientation;
                // True only for South; it swaps which normal is tried first, left for South and
                // right otherwise.
                var isXAxisThicker = structure.Orientation == Direction.South;
                atmStructure.Origin = structure.Origin;
                atmStructure.Origin = StructureUtil.MoveStructureToRectEdge(atmStructure, rect,
                    isXAxisThicker ? structure.Orientation.ToLeftNormal() : structure.Orientation.ToRightNormal(), false, true).ClampToTile(.25f);
                
                if (!StructureUtil.CanFitStructureToPage(atmStructure, page,
                    (cell) => cell.Floor.IsGround(),
                    (otherStructure) => otherStructure.Uid != structure.Uid))
                {
                    atmStructure.Origin = structure.Origin;
                    atmStructure.Origin = StructureUtil.MoveStructureToRectEdge(atmStructure, rect,
                        !isXAxisThicker ? structure.Orientation.ToLeftNormal() : structure.Orientation.ToRightNormal(), false, true).ClampToTile(.25f);
                
                    if (!StructureUtil.CanFitStructureToPage(atmStructure, page,
                        (cell) => cell.Floor.IsGround(),
                        (otherStructure) => otherStructure.Uid != structure.Uid))
                    {
                        return;
                    }
                }
                page.AddStructure(atmStructure);
            }
        }
    }
}
