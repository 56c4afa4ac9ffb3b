/*
 * Placement rule for an outer structure on a page. PreCheckAdjustements adjusts the structure
 * before it is checked, and PossibleDirections yields candidate directions drawn with a
 * System.Random. CanPlace tests a world position against page and level, and PostPlaceActions acts
 * once the structure is placed, using the structure repository.
 */
using Apocalypse.Data;
using Apocalypse.Data.Spatial;
using Apocalypse.Services.LevelInit;
using Apocalypse.Model;
using System;
using System.Collections.Generic;

namespace Apocalypse.Services.LevelGen.PlacementRules
{
    public interface IOuterStructurePlacementRule
    {
        bool CanPlace(StructureData structure, WorldPosition position, PageData page, LevelData level);
        IEnumerable<Direction> PossibleDirections(StructureData structure, Random random);
        void PreCheckAdjustements(StructureData structure);
        void PostPlaceActions(StructureData structure, PageData page, StructureRepository structureRepository);
    }
}
