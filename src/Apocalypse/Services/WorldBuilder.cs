/*
 * Produces a level grid for a world rectangle. It chooses a page generator from the context's seed
 * type, lets it fill the area, then adds powerup spots into the same grid before returning it.
 */
using Apocalypse.Services.LevelGen;
using Apocalypse.Services.LevelGen.CustomChunks;
using Apocalypse.Services.LevelGen.Generators;
using Apocalypse.Model;
using UnityEngine;
using Apocalypse.Data.Spatial;
using Zenject;

namespace Apocalypse.Services
{
    public class WorldBuilder
    {
        private readonly LevelGeneratorContext _levelGeneratorContext;
        private readonly RandomPageGenerator _randomPageGenerator;
        private readonly SinglePageGenerator _singlePageGenerator;
        private readonly PowerupGenerator _powerupGenerator;

        public WorldBuilder(LevelGeneratorContext levelGeneratorContext, RandomPageGenerator randomPageGenerator, SinglePageGenerator singlePageGenerator, PowerupGenerator powerupGenerator)
        {
            _levelGeneratorContext = levelGeneratorContext;
            _randomPageGenerator = randomPageGenerator;
            _singlePageGenerator = singlePageGenerator;
            _powerupGenerator = powerupGenerator;
        }

        private IPageGenerator GetPageGenerator()
        {
            // Random seeds use the random generator, and TestChunk and Instance share the
            // single-page one. Any other value returns null, which GenerateWorld calls into
            // without checking.
            switch (_levelGeneratorContext.SeedType)
            {
                case WorldGeneratorType.Random:
                    return _randomPageGenerator;
                case WorldGeneratorType.TestChunk:
                case WorldGeneratorType.Instance:
                    return _singlePageGenerator;
            }
            return null;
        }

        public LevelData GenerateWorld(WorldRect activeArea)
        {
            IPageGenerator pageGenerator = GetPageGenerator();
            LevelData grid = pageGenerator.GeneratePagesForArea(activeArea);

            // Runs after page generation because it places spots into the grid just produced.
            _powerupGenerator.GenerateSpotsForLevel(grid, activeArea);

            return grid;
        }
    }

}
