/*
 * Maps a ruleset id to the placement rule used for a garden structure, falling back to a shared
 * default rule. The lookup table and all rule objects are static and have no fields, so every
 * instance hands out the same rule objects. Each rule judges a spot through StructureUtil's world
 * fit check with its own cell and overlap filters, and offers the directions a caller may try. The
 * pre-check and post-place hooks here do nothing. The pavement rule also sets the structure's
 * orientation inside CanPlace.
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
    public class GardenPlacementRules : IPlacementRuleset
    {
        /// <summary>
        /// Declared above Ruleset because static initializers run in textual order; if moved below,
        /// the "default" entry would hold null.
        /// </summary>
        private static readonly IOuterStructurePlacementRule DefaultRuleset = new DefaultPlacementRule();

        /// <summary>
        /// Null, empty or unknown ids all fall back to the default rule.
        /// </summary>
        public IOuterStructurePlacementRule GetPlacementRule(string rulesetId)
        {
            if (string.IsNullOrEmpty(rulesetId))
                return DefaultRuleset;
            // Keys match case-sensitively under the dictionary's default comparer, so "Thorn
            // Hedge" gets the default rule.
            if (!Ruleset.ContainsKey(rulesetId))
            {
                return DefaultRuleset;
            }

            return Ruleset[rulesetId];
        }

        /// <summary>
        /// The ids are fixed when the type loads. The "default" key maps to the same object as the
        /// fallback, so asking for it or for an unknown id behaves identically.
        /// </summary>
        private static readonly Dictionary<string, IOuterStructurePlacementRule> Ruleset = new Dictionary<string, IOuterStructurePlacementRule>
        {
            {"default", DefaultRuleset},
            {"thorn hedge", new ThornHedgePlacementRule()},
            {"lightbox", new CommericalAtPavementRule()},
        };

        private class DefaultPlacementRule : IOuterStructurePlacementRule
        {
            public virtual bool CanPlace(StructureData structure, WorldPosition position,
                PageData page, LevelData level)
            {
                // Default garden placement accepts any cell and any overlap check the world fit
                // applies.
                return StructureUtil.CanFitStructureToWorld(structure, page, level, null, null, false);
            }

            public virtual IEnumerable<Direction> PossibleDirections(StructureData structure, Random random)
            {
                return DirectionExtensions.EnumerateRandom(random);
            }

            /// <summary>
            /// No adjustment is made before checking, so the structure's origin stays as given.
            /// </summary>
            public virtual void PreCheckAdjustements(StructureData structure)
            {
            }

            public virtual void PostPlaceActions(StructureData structure, PageData page, StructureRepository structureRepository)
            {
            }
        }

        private class ThornHedgePlacementRule : IOuterStructurePlacementRule
        {
            public bool CanPlace(StructureData structure, WorldPosition position, PageData page, LevelData level)
            {
                // Hedges may overlap only themselves, found by matching Uid.
                return StructureUtil.CanFitStructureToWorld(structure, page, level, null, (otherStructure) =>
                    {
                        return otherStructure.Uid == structure.Uid;
                    }, false);
            }

            public IEnumerable<Direction> PossibleDirections(StructureData structure, Random random)
            {
                // Only one random direction is tried, unlike the default rule which tries all.
                yield return DirectionExtensions.GenerateRandom(random);
            }

            public void PreCheckAdjustements(StructureData structure)
            {
            }

            public void PostPlaceActions(StructureData structure, PageData page, StructureRepository structureRepository)
            {
            }
        }

        private class CommericalAtPavementRule : IOuterStructurePlacementRule
        {
            /// <summary>
            /// Accepts only non-concrete cells and faces the sign from the cell edge type: East on
            /// horizontal edges, North otherwise.
            /// </summary>
            public bool CanPlace(StructureData structure, WorldPosition position, PageData page, LevelData level)
            {
                CellData cell = page.GetCellAbsolute(position);
                // A position off this page is rejected.
                if (cell == null || cell.Floor.IsConcrete())
                    return false;
                // The orientation is written before the fit check and stays changed even if the
                // check fails. Example: a cell with a Horizontal edge type yields East.
                structure.Orientation = cell.Floor.EdgeType == EdgeType.Horizontal ? Direction.East : Direction.North;
                return StructureUtil.CanFitStructureToWorld(structure, page, level, null, false);
            }

            public IEnumerable<Direction> PossibleDirections(StructureData structure, Random random)
            {
                // Only North is offered, but CanPlace overwrites the orientation from the cell
                // anyway.
                yield return Direction.North;
            }

            public void PreCheckAdjustements(StructureData structure)
            {
            }

            public void PostPlaceActions(StructureData structure, PageData page, StructureRepository structureRepository)
            {
            }
        }
    }
}
