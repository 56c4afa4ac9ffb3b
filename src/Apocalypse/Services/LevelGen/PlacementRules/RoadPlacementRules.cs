/*
 * Maps ruleset ids to placement rules for roadside structures, falling back to a default rule for
 * a null, empty or unknown id. The default rule places structures on undecorated cells that are
 * neither house floor nor asphalt. The lamp rule fixes the orientation from where the position
 * lies in the page, snaps to a cell edge and allows only that one direction. The bigboard rule
 * reuses the lamp rule but requires asphalt or gravel under its centre and solid ground under both
 * corners.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Services.LevelInit;
using Apocalypse.View.Utils;
using Logger = Apocalypse.Utils.Logger;

namespace Apocalypse.Services.LevelGen.PlacementRules
{
    public class RoadPlacementRules : IPlacementRuleset
    {
        /// <summary>
        /// Must stay above Ruleset because the static dictionary initializer reads it, and static
        /// fields initialize in textual order.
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
            {"lamp", new LampPlacementRule()},
            {"bigboard", new BigboardPlacementRule()}
        };

        private class DefaultPlacementRule : IOuterStructurePlacementRule
        {
            public virtual bool CanPlace(StructureData structure, WorldPosition position, PageData page, LevelData level)
            {
                return StructureUtil.CanFitStructureToWorld(structure, page, level, ValidateCellPredicate, null, false);
            }

            /// <summary>
            /// A cell is rejected if it is house floor, is asphalt, or already has any decoration
            /// other than DecorationType.Default.
            /// </summary>
            private bool ValidateCellPredicate(CellData cellData)
            {
                var surface = cellData.Floor;
                //Check if has house
                if (surface.IsHouseFloor() || surface.IsAsphalt())
                    return false;
                //Check if has decoration
                if (surface.Decor != DecorationType.Default)
                    return false;
                return true;
            }

            public virtual IEnumerable<Direction> PossibleDirections(StructureData structure, Random random)
            {
                return DirectionExtensions.EnumerateRandom(random);
            }

            public virtual void PreCheckAdjustements(StructureData structure)
            {
            }

            public virtual void PostPlaceActions(StructureData structure, PageData page,
                StructureRepository structureRepository)
            {
            }
        }
        
        /// <summary>
        /// Sets the orientation inside CanPlace from FromRectPoint on the page rectangle and
        /// position, so the lamp's facing depends on where it is placed. The accepted cells are
        /// pavement, grass or ground.
        /// </summary>
        private class LampPlacementRule : IOuterStructurePlacementRule
        {
            public virtual bool CanPlace(StructureData structure, WorldPosition position, PageData page, LevelData level)
            {
                structure.Orientation = DirectionExtensions.FromRectPoint(page.WorldRect, position);
                return StructureUtil.CanFitStructureToWorld(structure, page, level,
                    cell => cell.Floor.IsPavement() || cell.Floor.IsGrass() || cell.Floor.IsGround(), null, false);
            }

            public virtual IEnumerable<Direction> PossibleDirections(StructureData structure, Random random)
            {
                // Yields only the current orientation, so just one direction is tried and no
                // random order is used.
                yield return structure.Orientation;
            }

            public virtual void PreCheckAdjustements(StructureData structure)
            {
                // The origin is moved to an edge of its cell shrunk by ExpandFromCenter(-.2f,
                // -.2f), using both the orientation and its right normal.
                var blockRect = WorldRect.GetCellRect(structure.Origin, 1).ExpandFromCenter(-.2f,-.2f);
                structure.Origin = StructureUtil.MoveStructureToRectEdge(structure, blockRect,
                    structure.Orientation, structure.Orientation.ToRightNormal(), true, false);
            }

            public void PostPlaceActions(StructureData structure, PageData page,
                StructureRepository structureRepository)
            {
            }
        }

        /// <summary>
        /// Keeps the orientation set elsewhere, because CanPlace is overridden, and skips the edge
        /// snap. It restores random directions.
        /// </summary>
        private class BigboardPlacementRule : LampPlacementRule
        {
            public override void PreCheckAdjustements(StructureData structure)
            {
            }

            public override bool CanPlace(StructureData structure, WorldPosition position, PageData page, LevelData level)
            {
                // The board must straddle a road: its blocking rect's centre cell must be asphalt
                // or gravel, and both its min and max corners must lie on this page and be neither
                // asphalt nor house floor. The && binds tighter than ||, so the first test rejects
                // a null cell or one that is neither asphalt nor gravel.
                var mainRect = StructureUtil.GetStructureBlockingRect(structure);
                var mainTile = page.GetCellAbsolute(mainRect.Center);
                if (mainTile == null || !mainTile.Floor.IsAsphalt() && !mainTile.Floor.IsGravel())
                    return false;
                
                var minTile = page.GetCellAbsolute(mainRect.Min);
                if (minTile == null || minTile.Floor.IsAsphalt() || minTile.Floor.IsHouseFloor())
                    return false;
                
                var maxTile = page.GetCellAbsolute(mainRect.Max);
                if (maxTile == null || maxTile.Floor.IsAsphalt() || maxTile.Floor.IsHouseFloor())
                    return false;

                // Any structure already inside the blocking rect rejects the spot, because no
                // filter is passed.
                if (StructureUtil.IsStructureInRect(mainRect, page, null))
                    return false;

                return true;
            }

            public override IEnumerable<Direction> PossibleDirections(StructureData structure, Random random)
            {
                return DirectionExtensions.EnumerateRandom(random);
            }
        }
    }
}
