/*
 * Fills a level region with a hand-made chunk: a seeded random picks a registered chunk that fits
 * the region in some heading, and the chunk's page is built, rotated to that heading, centered and
 * copied into the target page. When no chunk fits, control passes to the landscape generator and
 * false is returned. DecorateRegion does nothing.
 */
using System;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Services.LevelGen.Generators;
using Apocalypse.Services.LevelInit;
using Apocalypse.Setup.Registry;
using UnityEngine;
using UnityEngine.Assertions;
using ILogger = Apocalypse.Utils.ILogger;

namespace Apocalypse.Services.LevelGen.CustomChunks
{
    public class CustomChunkGenerator : IGenerator
    {
        private readonly CustomChunkRegistry _chunkRegistry;
        private readonly LandscapeGenerator _landscapeGenerator;
        private readonly LevelGeneratorContext _levelGeneratorContext;
        private readonly StructureRepository _structureRepository;
        private readonly ILogger _logger;


        public CustomChunkGenerator(CustomChunkRegistry chunkRegistry, LevelGeneratorContext levelGeneratorContext, LandscapeGenerator landscapeGenerator, StructureRepository structureRepository,
            ILogger logger)
        {
            this._chunkRegistry = chunkRegistry;
            this._levelGeneratorContext = levelGeneratorContext;
            this._landscapeGenerator = landscapeGenerator;
            this._structureRepository = structureRepository;
            this._logger = logger;
        }


        public bool GenerateRegion(LevelData levelData, PageData page, WorldRect region, Action<LevelData, PageData, IGenerator, WorldRect> nextGenerator)
        {
            // Seeded from the context seed plus the page hash, so each page gets its own sequence.
            var random = new System.Random(_levelGeneratorContext.IntSeed + page.GetHashCode());
            var zeroBasedRegion = new WorldRect(0, region.SizeX, 0, region.SizeY);

            // A chunk passes if any of the four headings, tried in random order, makes its
            // zero-based rect fit inside the region with at most MaxCustomChunkWhitespace spare on
            // each axis. E.g. region 10x8, chunk 6x8 and limit 4: unrotated it leaves 4 and 0, so
            // it passes.
            CustomChunkData chunk = _chunkRegistry.GenerateRandomChunk(random, chunkData =>
             {
                 foreach (Direction heading in DirectionExtensions.EnumerateRandom(random))
                 {
                     float headingDeg = DirectionExtensions.ToHeading(heading);
                     WorldRect rotatedChunk = chunkData.WorldRect.Rotate(headingDeg).ToZeroBased();
                     if (zeroBasedRegion.ContainsRect(rotatedChunk))
                     {
                         if (zeroBasedRegion.SizeX - rotatedChunk.Size.X <= _levelGeneratorContext.MaxCustomChunkWhitespace && zeroBasedRegion.SizeY - rotatedChunk.Size.Y <=
                             _levelGeneratorContext.MaxCustomChunkWhitespace)
                         {
                             return true;
                         }
                     }
                 }
                 return false;
             });
            if (chunk == null)
            {
                nextGenerator(levelData, page, this._landscapeGenerator, region);
                return false;
            }

            // Headings are drawn again from the advanced random, so the chosen one can differ from
            // the one that passed the filter; East stays only if none fits.
            var selectedHeading = Direction.East;
            foreach (Direction heading in DirectionExtensions.EnumerateRandom(random))
            {
                float headingDeg = DirectionExtensions.ToHeading(heading);
                WorldRect rotatedChunk = chunk.WorldRect.Rotate(headingDeg).ToZeroBased();
                if (zeroBasedRegion.ContainsRect(rotatedChunk))
                {
                    if (zeroBasedRegion.SizeX - rotatedChunk.Size.X <= _levelGeneratorContext.MaxCustomChunkWhitespace && zeroBasedRegion.SizeY - rotatedChunk.Size.Y <= _levelGeneratorContext.MaxCustomChunkWhitespace)
                    {
                        selectedHeading = heading;
                        break;
                    }
                }
            }

            var deg = DirectionExtensions.ToHeading(selectedHeading);
            WorldRect chunkRect = chunk.WorldRect.Rotate(deg).ToZeroBased();

            this._logger.Info(string.Format("CustomChunkGenerator > genertating {0} for {1}, chunk rect: {2}, rotated by {3}: {4}", chunk.name, region, chunk.WorldRect.ToZeroBased(), deg, chunkRect));

            PageData chunkPage = chunk.GetPageData( this._structureRepository );
            // Starts as the region's offset inside the page, then moves by half the spare space
            // rounded down so the chunk is centered; e.g. a region 10 wide and a chunk 7 wide add
            // 1.
            var regionOrigin = region.Min - page.WorldRect.Min;

            WorldPosition whitespace = region.Size - chunkRect.Size;
            regionOrigin += new WorldPosition(Mathf.FloorToInt(whitespace.X / 2), Mathf.FloorToInt(whitespace.Y / 2));
            WorldRect oldRect = chunkPage.WorldRect.ToZeroBased();

            // Positions are turned about the unrotated chunk center and moved to the rotated
            // rect's center; directions turn by the same angle.
            page.CopyPageData(chunkPage, regionOrigin, position => (position - oldRect.Center).GetRotated(deg) + chunkRect.Center, direction => direction.Rotate(deg));

            // Every house on the page gets the chunk's asset name, including any it held before.
            page.Houses.ForEach(house => house.Name = chunk.name);
            return true;
        }


        public void DecorateRegion(LevelData levelData, PageData page, WorldRect region) {}
    }
}
