/*
 * Covers every empty cell of the page with grass, using cross edges and a random orientation per
 * cell, and leaves existing cells untouched. It works on the whole page whatever the region, never
 * calls nextGenerator and always reports success.
 */
using System;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Services.LevelGen.Generators;

namespace Apocalypse.Services.LevelGen.CustomChunks
{
    public class GrassGenerator : IGenerator
    {
        public GrassGenerator()
        {
            
        }

        public bool GenerateRegion(LevelData levelData, PageData page, WorldRect region, Action<LevelData, PageData, IGenerator, WorldRect> nextGenerator)
        {
            // Seeded only from the page hash, so the orientations don't depend on the level seed.
            var random = new System.Random(page.GetHashCode());
            float pw = page.Cells.GetLength(0);
            float ph = page.Cells.GetLength(1);
            var surface = SurfaceTypes.Grass;
            surface.EdgeType = View.Utils.EdgeType.Cross;
            for (var x = 0; x < pw; x++)
            {
                for( var y = 0; y < ph; y++)
                {
                    var cell = page.Cells[x,y];

                    // Only cells no earlier generator filled are set, so this can run after others
                    // without overwriting them.
                    if( cell == null ) {

                        surface.Orientation = DirectionExtensions.GenerateRandom( random );
                        page.Cells[x,y] = new CellData() {
                            Floor = surface
                        };

                    }
                }
            }
            return true;
        }

        public void DecorateRegion(LevelData levelData, PageData page, WorldRect region )
        {

        }
    }
}
