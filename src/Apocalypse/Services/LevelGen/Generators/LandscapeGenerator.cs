/*
 * Gives a ground floor to every region cell that has no cell data yet, then passes the region to
 * the house block generator through the nextGenerator callback, unless the debug settings ask for
 * a minimal level.
 */
using System;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Setup.Settings;
using UnityEngine;
using Zenject;

namespace Apocalypse.Services.LevelGen.Generators 
{
	/// <summary>
	/// fills empty cells with ground as a background, then hands over to the house block generator
	/// </summary>
	public class LandscapeGenerator : IGenerator
    {
	    readonly HouseBlockGenerator _houseBlockGenerator;
	    readonly DebugSettings _debugSettings;

	    [Inject]
	    public LandscapeGenerator(HouseBlockGenerator houseBlockGenerator, [InjectOptional] DebugSettings debugSettings)
	    {
		    _houseBlockGenerator = houseBlockGenerator;
		    _debugSettings = debugSettings;
	    }

        public bool GenerateRegion(LevelData levelData, PageData page, WorldRect region, Action<LevelData, PageData, IGenerator, WorldRect> nextGenerator)
        {
            foreach (var position in region.EnumerateCells())
            {
                var cellCoord = position.ClampToTile(1);
                var cellData = page.GetCellAbsolute(cellCoord);
                // Existing cells are left unchanged; only missing ones get ground.
                if (cellData == null)
                {
					cellData = new CellData{ Floor = SurfaceTypes.Ground };
                    page.SetCellSafe(position, cellData);
                }
            }

	        // DebugSettings is optional and may be null; with minimal generation on, no house
	        // blocks are generated.
	        if (_debugSettings != null && _debugSettings.UseMinimalLevelGen())
		        return true;

	        nextGenerator.Invoke(levelData, page, _houseBlockGenerator, region);
            
            return true;
        }

        public void DecorateRegion(LevelData levelData, PageData page, WorldRect region)
        {
        }

    }
}
