/*
 * Provides helpers that paint edge-typed floor lines onto a page and split a region into
 * sub-regions separated by road lines. Both public methods reuse the passed SurfaceData, setting
 * its EdgeType before each write, so the value written depends on the order of the writes.
 */
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.View.Utils;
using UnityEngine;
using Logger = Apocalypse.Utils.Logger;

namespace Apocalypse.Services.LevelGen
{
    public static class LevelGenUtil
    {
        /// <summary>
        /// An axis can be split only if the region holds two minimum-size parts plus spacing. For
        /// example, minSizeX 4 and spacing 1 need SizeX of at least 9. If neither axis fits, the
        /// whole region is returned unsplit. The dividing lines are painted across roadRect's
        /// extent, not the region's, and sit at splitFactor of the region, snapped with
        /// ClampToTile(1f).
        /// </summary>
        public static WorldRect[] SplitToRegionsWithRoad(PageData page, WorldRect region, WorldRect roadRect, float minSizeX,
            float minSizeY, float spacing, SurfaceData spacingSurface, float splitFactor = 0.5f)
        {
            bool xSplittable = ((minSizeX * 2) + spacing <= region.SizeX);
            bool ySplittable = ((minSizeY * 2) + spacing <= region.SizeY);
            if (!xSplittable && !ySplittable) return new[] { region };
            var splitPoint = new WorldPosition(region.XMin + (region.SizeX * splitFactor), region.YMin + (region.SizeY * splitFactor)).ClampToTile(1f);
            
            // A split along X only paints a zero-width vertical line at splitPoint.X and returns
            // the two parts from SplitHorizontally.
            if (xSplittable && !ySplittable)
            {
                SetCellFloorRect(page, new WorldRect(splitPoint.X, splitPoint.X, roadRect.YMin, roadRect.YMax),
                    spacingSurface, EdgeType.Vertical);
                return region.SplitHorizontally(splitFactor, spacing);
            }
            else if (!xSplittable)
            {
                SetCellFloorRect(page, new WorldRect(roadRect.XMin, roadRect.XMax, splitPoint.Y, splitPoint.Y),
                    spacingSurface, EdgeType.Horizontal);
                return region.SplitVertically(splitFactor, spacing);
            }

            // When both axes split, both lines are painted and the crossing cell is written last
            // so it carries EdgeType.Cross. The four quadrants are then returned.
            SetCellFloorRect(page, new WorldRect(splitPoint.X, splitPoint.X, roadRect.YMin, roadRect.YMax),
                    spacingSurface, EdgeType.Vertical);
            SetCellFloorRect(page, new WorldRect(roadRect.XMin, roadRect.XMax, splitPoint.Y, splitPoint.Y),
                    spacingSurface, EdgeType.Horizontal);
            SetCellFloorRect(page, new WorldRect(splitPoint.X, splitPoint.X, splitPoint.Y, splitPoint.Y),
                spacingSurface, EdgeType.Cross);
            
            var splits = region.SplitToQuad(new Vector2(splitFactor, splitFactor), spacing);
            return splits;
        }
        
        /// <summary>
        /// Samples the segment about once per world unit: lerp steps by 1/dist, so dist 4 writes at
        /// 0, 0.25, 0.5 and so on. When dist is 0, the step is infinite and the loop runs once. The
        /// endpoints are rewritten afterwards so they carry startType and endType instead of
        /// midType.
        /// </summary>
        public static void SetFloorEdgeLine(PageData page, WorldPosition start, WorldPosition end, SurfaceData surface,
            EdgeType startType, EdgeType midType, EdgeType endType)
        {
            float dist = WorldPosition.Distance(start, end);

            surface.EdgeType = midType;
            for (float lerp = 0; lerp <= 1; lerp += (1/dist))
            {
                var position = WorldPosition.Lerp(start, end, lerp);
                page.SetCellFloorSafe(position, surface);
            }
            surface.EdgeType = startType;
            page.SetCellFloorSafe(start, surface);
            surface.EdgeType = endType;
            page.SetCellFloorSafe(end, surface);
        }
        
        private static void SetCellFloorRect(PageData page, WorldRect rect, SurfaceData surface, EdgeType subType)
        {
            surface.EdgeType = subType;
            page.SetCellFloorRect(rect, surface);
        }
    }
}
