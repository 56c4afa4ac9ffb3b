/*
 * Builds the runtime model of one level page from its PageData. It creates a grid of tiles through
 * the tile factory, creates the structures listed in the data, and gathers every wall obstacle and
 * structure obstacle into one Obstacles collection. Tile change events are forwarded through
 * TileChanged, and those subscriptions are kept for disposal. Absolute tile positions are offset
 * by the page's minimum corner. Dispose announces removal, disposes obstacles and structures, and
 * unregisters from the world the powerups this page created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Data;
using Apocalypse.Data.Spatial;
using Apocalypse.Model.Entity;
using Apocalypse.TempCode;
using Apocalypse.Utils;
using JetBrains.Annotations;
using UniRx;
using Zenject;

namespace Apocalypse.Model.Spatial
{
    public class Page : IDisposable
    {
        private readonly CompositeDisposable _disposables;
        private readonly World _world;
        private readonly PowerupPlace.Factory _powerupPlaceFactory;

        public readonly Tile[,] Tiles;
        public readonly ReactiveCollection<ObstacleData> Obstacles = new ReactiveCollection<ObstacleData>();
        public readonly ReactiveCollection<PowerupPlace> Powerups = new ReactiveCollection<PowerupPlace>();
        public readonly Subject<Page> Removed = new Subject<Page>();
        public readonly ReactiveCollection<Structure> Structures = new ReactiveCollection<Structure>();
        public readonly Subject<Tile> TileChanged = new Subject<Tile>();

        [UsedImplicitly]
        [Inject]
        public Page(PageData pageData, Tile.Factory tileFactory,
            Structure.Factory structureFactory,
            PowerupPlace.Factory powerupPlaceFactory,
            World world)
        {
            _powerupPlaceFactory = powerupPlaceFactory;
            _world = world;
            PageData = pageData;
            _disposables = new CompositeDisposable();
            WorldRect = pageData.WorldRect;
            // Array cell [x, y] is the absolute tile at Position plus (x, y). A page at (32, 16)
            // stores tile (35, 18) at [3, 2].
            Position = new WorldPosition(WorldRect.XMin, WorldRect.YMin);

            var sizeX = pageData.Size.X;
            var sizeY = pageData.Size.Y;
            Tiles = new Tile[sizeX, sizeY];
            for (var x = 0; x < sizeX; x++)
            for (var y = 0; y < sizeY; y++)
            {
                var tile = tileFactory.Create(new TileCoordinates((int) Position.X + x, (int) Position.Y + y),
                    pageData.Cells[x, y]);
                tile.Changed.ProfiledSubscribe(_ => TileChanged.OnNext(_), "Page.Tile.Changed")
                    .AddTo(_disposables);
                // Only tiles that carry obstacle info add their wall obstacles to Obstacles.
                if (tile.HasObstacleInfo)
                    for (var w = 0; w < tile.Walls.Count; w++)
                        Obstacles.Add(tile.Walls[w].Obstacle);

                Tiles[x, y] = tile;
            }

            for (var i = 0; i < pageData.Structures.Count; i++)
            {
                var structureData = pageData.Structures[i];
                var structure = structureFactory.Create(structureData);
                Structures.Add(structure);
                Obstacles.Add(structure.Obstacle);
            }
        }

        public PageData PageData { get; private set; }
        public WorldRect WorldRect { get; private set; }

        public WorldPosition Position { get; private set; }

        public float SizeX => PageData.Size.X;

        public float SizeY => PageData.Size.Y;

        public void Dispose()
        {
            // Removed fires before anything is torn down, so listeners still see the page's
            // contents.
            Removed.OnNext(this);
            // Obstacles also holds the structure obstacles added in the constructor, so those are
            // disposed here before their structures are.
            for (var i = 0; i < Obstacles.Count; i++) Obstacles[i].Dispose();
            Obstacles.Clear();
            for (var i = 0; i < Structures.Count; i++)
            {
                var structure = Structures[i];
                structure.Dispose();
            }

            Structures.Clear();
            for (var i = 0; i < Powerups.Count; i++)
            {
                var powerup = Powerups[i];
                _world.PowerupPlaces.Remove(powerup);
            }
            Powerups.Clear();

            // Clearing the CompositeDisposable disposes the tile Changed subscriptions.
            _disposables.Clear();
        }

        private void AddReactiveObstacle(ObstacleData obstacle)
        {
            Obstacles.Add(obstacle);
        }

        public Tile GetTileRelative(int x, int y)
        {
            return Tiles[x, y];
        }

        public Tile GetTileAbsolute(TileCoordinates point)
        {
            return GetTileAbsolute(point.ToIntVector2());
        }

        /// <summary>
        /// There is no bounds check, and a point outside the page throws. Level calls this only
        /// after ContainsTile has matched.
        /// </summary>
        public Tile GetTileAbsolute(IntVector2 point)
        {
            var firstTilePos = Position.ToIntVector2();
            return Tiles[point.X - firstTilePos.X, point.Y - firstTilePos.Y];
        }

        public bool ContainsTile(IntVector2 tilePoint)
        {
            var firstTilePos = Position.ToIntVector2();
            var relative = tilePoint - firstTilePos;
            return relative.X >= 0 && relative.X < PageData.Size.X
                                   && relative.Y >= 0 && relative.Y < PageData.Size.Y;
        }

        public override string ToString()
        {
            return "Page: " + WorldRect;
        }

        /// <summary>
        /// The distance is padded by half a tile and compared as a squared distance between integer
        /// tile positions. Every tile of the page is checked.
        /// </summary>
        public Tile[] GetTilesInRange(TileCoordinates from, float distance)
        {
            distance += LevelGeometryConstants.TileSizeHalf;
            var tilesInRange = new List<Tile>();
            for (var x = 0; x < PageData.Size.X; x++)
            for (var y = 0; y < PageData.Size.Y; y++)
            {
                var tile = Tiles[x, y];
                if (IntVector2.DistanceSq(tile.Position.ToIntVector2(), from.ToIntVector2()) > distance * distance)
                    continue;
                tilesInRange.Add(tile);
            }

            return tilesInRange.ToArray();
        }

#region Enumerate

        public IEnumerable<Wall> EnumerateWallsInRange(WorldRange range)
        {
            var size = PageData.Size;
            for (var x = 0; x < size.X; x++)
            for (var y = 0; y < size.Y; y++)
            {
                var tile = Tiles[x, y];
                var walls = tile.Walls;
                // Tiles without walls may have a null list.
                if (walls == null) continue;
                for (var w = 0; w < walls.Count; w++)
                {
                    var wall = walls[w];
                    if (!range.OverlapsRect(wall.Rect)) continue;
                    yield return wall;
                }
            }
        }

        public IEnumerable<Structure> EnumerateStructuresInRange(WorldRange range)
        {
            foreach (var structure in Structures)
                if (structure.IsInRange(range))
                    yield return structure;
        }

#endregion Enumerate

        /// <summary>
        /// The powerup goes into both the world and this page, so that Dispose can later remove it
        /// from the world.
        /// </summary>
        public void CreatePowerup(PowerupData powerup, bool fixedPoint)
        {
            var powerupEntity = _powerupPlaceFactory.Create(powerup.PowerupId, powerup.Position);
            powerupEntity.IsFixedPoint = fixedPoint;
            _world.PowerupPlaces.Add(powerupEntity);
            Powerups.Add(powerupEntity);
        }

        public class Factory : Zenject.Factory<PageData, Page>
        {
        }
    }
}
