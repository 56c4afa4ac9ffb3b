/*
 * Holds a level as a reactive collection of pages, built from LevelData through the page factory,
 * and answers spatial queries by scanning the pages in list order. Lookups by tile or world
 * position return the first page containing the point, or null. Range and rectangle queries walk
 * the overlapping pages and delegate to each page's own wall and structure enumeration.
 * RemoveGeometryNear uses that path to damage nearby walls and structures by the hp in their data.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using Apocalypse.Data;
using Apocalypse.Data.Spatial;
using Apocalypse.Model.Entity;

namespace Apocalypse.Model.Spatial
{
    public class Level
    {
        private readonly Page.Factory _pageFactory;
        public readonly ReactiveCollection<Page> Pages;

        public Level(Page.Factory pageFactory)
        {
            _pageFactory = pageFactory;
            Pages = new ReactiveCollection<Page>();
        }

        public LevelData LevelData { get; private set; }

        /// <summary>
        /// Pages are appended to whatever Pages already holds; nothing is cleared first.
        /// </summary>
        public void Init(LevelData levelData)
        {
            LevelData = levelData;
            CreatePages();
        }

        private void CreatePages()
        {
            for (var i = 0; i < LevelData.Pages.Count; i++)
            {
                var pageData = LevelData.Pages[i];
                var page = _pageFactory.Create(pageData);
                Pages.Add(page);
            }
        }

        /// <summary>
        /// This is a linear scan, so if pages overlapped, the earlier page in the list would win.
        /// </summary>
        public Page GetPageContains(IntVector2 position)
        {
            for (var i = 0; i < Pages.Count; i++)
            {
                var page = Pages[i];
                if (page.ContainsTile(position)) return page;
            }

            return null;
        }

        public Page GetPageContains(WorldPosition position)
        {
            for (var i = 0; i < Pages.Count; i++)
            {
                var page = Pages[i];
                if (page.WorldRect.ContainsPoint(position)) return page;
            }

            return null;
        }

        public bool PageExists(IntVector2 position)
        {
            var page = GetPageContains(position);
            return page != null;
        }

        /// <summary>
        /// Returns null when no page holds the position; otherwise the page indexes its tile array
        /// by the offset from its own origin.
        /// </summary>
        public Tile GetTileAbsolute(IntVector2 position)
        {
            var page = GetPageContains(position);
            return page?.GetTileAbsolute(position);
        }

        /// <summary>
        /// The five entries are always in this order: centre, +X, -X, +Y, -Y. Any entry that falls
        /// outside every page is null, so callers must check each one.
        /// </summary>
        public Tile[] GetTileCrossAt(WorldPosition worldPosition)
        {
            var result = new Tile[5];
            var integerPosition = worldPosition.ToIntVector2();
            result[0] = GetTileAbsolute(integerPosition);
            result[1] = GetTileAbsolute(new IntVector2(integerPosition.X + 1, integerPosition.Y));
            result[2] = GetTileAbsolute(new IntVector2(integerPosition.X - 1, integerPosition.Y));
            result[3] = GetTileAbsolute(new IntVector2(integerPosition.X, integerPosition.Y + 1));
            result[4] = GetTileAbsolute(new IntVector2(integerPosition.X, integerPosition.Y - 1));
            return result;
        }

        /// <summary>
        /// Lazily yields every tile of every page, page by page with x as the outer loop and y as
        /// the inner one. Null pages are skipped.
        /// </summary>
        public IEnumerable<Tile> GetAllTiles()
        {
            for (var p = 0; p < Pages.Count; ++p)
            {
                var page = Pages[p];
                if (page == null) continue;
                var tiles = page.Tiles;

                var tilesX = tiles.GetLength(0);
                var tilesY = tiles.GetLength(1);

                for (var x = 0; x < tilesX; x++)
                for (var y = 0; y < tilesY; y++)
                {
                    var tile = tiles[x, y];
                    yield return tile;
                }
            }
        }

        /// <summary>
        /// Only the first overlapping page is returned, whereas EnumeratePagesForRect yields all of
        /// them.
        /// </summary>
        public Page GetPageForRect(WorldRect rect)
        {
            for (var i = 0; i < Pages.Count; i++)
            {
                var page = Pages[i];
                if (page.WorldRect.OverlapsRect(rect)) return page;
            }

            return null;
        }

#region Structures

        /// <summary>
        /// Compares the Uid on each page's raw StructureData rather than on Structure models, so
        /// one id can yield entries from several pages.
        /// </summary>
        public IEnumerable<StructureData> EnumerateStructures(string id)
        {
            foreach (var page in Pages)
            foreach (var structure in page.PageData.Structures)
                if (structure.Uid == id)
                    yield return structure;
        }

#endregion

#region Range
        

        public IEnumerable<Page> EnumeratePagesForRect(WorldRect rect)
        {
            for (var i = 0; i < Pages.Count; i++)
            {
                var page = Pages[i];
                if (page.WorldRect.OverlapsRect(rect)) yield return page;
            }
        }

        /// <summary>
        /// When filter is null, every page that overlaps the range is yielded.
        /// </summary>
        public IEnumerable<Page> EnumeratePagesForRange(WorldRange range, System.Predicate<Page> filter = null)
        {
            for (var i = 0; i < Pages.Count; i++)
            {
                var page = Pages[i];
                if (!page.WorldRect.OverlapsRange(range)) continue;
                if (filter != null && !filter(page)) continue;
                yield return page;
            }
        }

        public IEnumerable<Wall> EnumerateWallsInRange(WorldRange range)
        {
            var pages = EnumeratePagesForRange(range);

            foreach (var page in pages)
            foreach (var wall in page.EnumerateWallsInRange(range))
                yield return wall;
        }

        public IEnumerable<PowerupPlace> EnumeratePowerupsInRange(WorldRange range)
        {
            var pages = EnumeratePagesForRange(range);

            // Pages are first chosen by overlap with the range, then each powerup is checked
            // against its own range.
            foreach (var page in pages)
            foreach (var powerup in page.Powerups.Where(powerup => range.OverlapsRange(powerup.Range)))
                yield return powerup;
        }
        #endregion

        public void RemoveGeometryNear(WorldPosition position, float radius)
        {
            // The extra 0.1 widens the search so that geometry lying right at the radius edge is
            // still caught.
            var range = new WorldRange(position, radius + 0.1f);
            var pages = EnumeratePagesForRange(range);
            foreach (var page in pages)
            {
                foreach (var wall in page.EnumerateWallsInRange(range))
                {
                    UnityEngine.Debug.Log("Remove wall " + wall);
                    // The damage equals the hp in the wall's data. ApplyDamage on a destroyed
                    // object returns 0, so repeated calls cause no further change.
                    wall.Destroyable.ApplyDamage(wall.Data.Hp);
                }

                foreach (var structure in page.EnumerateStructuresInRange(range))
                {
                    UnityEngine.Debug.Log("Remove structure " + structure);
                    structure.Destroyable.ApplyDamage(structure.Data.Hp);
                }
            }
        }
    }
}
