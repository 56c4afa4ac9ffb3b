/*
 * Builds level data by covering a requested world area with fixed-size pages and handing each new
 * page to RegionGenerator to fill. GeneratePagesForArea makes a fresh LevelData on every call,
 * walks a page-aligned grid over the area, and creates only pages that overlap it and are not
 * already present. Page size comes from the injected LevelGeneratorContext.
 */
using System;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Services.LevelGen.Generators;
using Apocalypse.View.Utils;
using UnityEngine;
using Logger = Apocalypse.Utils.Logger;

namespace Apocalypse.Services.LevelGen.Instance
{
    public class InstancePageGenerator : IPageGenerator
    {
        private readonly RegionGenerator _regionGenerator;
        private readonly LevelGeneratorContext _levelGeneratorContext;
        [Zenject.Inject]
        public InstancePageGenerator(RegionGenerator regionGenerator, LevelGeneratorContext levelGeneratorContext)
        {
            _levelGeneratorContext = levelGeneratorContext;
            _regionGenerator = regionGenerator;
        }

        public LevelData GeneratePagesForArea(WorldRect activeArea)
        {
            var levelData = new LevelData();
            
            // Template page at the origin (xMin, xMax, yMin, yMax); every page rect is this
            // shifted by whole page multiples, so pages tile on a grid aligned to 0.
            var zeroRect = new WorldRect(0,
                _levelGeneratorContext.PageWidth, 0, _levelGeneratorContext.PageHeight);

            int countX = (int) Math.Ceiling(activeArea.SizeX / _levelGeneratorContext.PageWidth);
            int countY = (int) Math.Ceiling(activeArea.SizeY / _levelGeneratorContext.PageHeight);

            float width = _levelGeneratorContext.PageWidth;
            float height = _levelGeneratorContext.PageHeight;

            // The loops start at -1 so the page just before activeArea's minimum corner is also
            // tried. Ceiling snaps each sample to the page boundary at or above it. Example with
            // width 10, XMin 5, SizeX 20: countX is 2, samples are -5, 5 and 15, pageX becomes 0,
            // 1 and 2, giving pages at 0, 10 and 20 that span 5..25.
            for (int x = -1; x < countX; x++)
            {
                for (int y = -1; y < countY; y++)
                {
                    var pagePosition = new WorldPosition(x * width + activeArea.XMin, y * height + activeArea.YMin);
                    int pageX = (int)Math.Ceiling(pagePosition.X / width);
                    int pageY = (int) Math.Ceiling(pagePosition.Y / height);

                    var pageRect = zeroRect.Offset(pageX * width, pageY * height);
                    if (!pageRect.OverlapsRect(activeArea))
                        continue;
                    
                    // levelData is new for this call, so this only skips a rect that an earlier
                    // iteration of this same loop already created.
                    var existingPage = levelData.GetPageForRect(pageRect);
                    if(existingPage != null)
                        continue;
                    
                    GenerateNewPageAt(pageRect, levelData);
                }
            }
            
            return levelData;
        }

        /// <summary>
        /// Registers the page in levelData first so that RegionGenerator receives a page already
        /// known to the level.
        /// </summary>
        public void GenerateNewPageAt(WorldRect activeArea, LevelData levelData)
        {
            var page = levelData.CreatePage(activeArea);
            _regionGenerator.GenerateRegion(levelData, page, activeArea);
        }
    }
}
