/*
 * Stores a hand-made level chunk as a Unity asset: a row-major grid of floor surfaces,
 * serializable wall records, structures, powerups and per-player spawn points, plus flags for
 * instance maps and for joining random generation. Editing calls and the generator share a lazily
 * built PageData: GetPageData builds it from the stored fields, walls and structures are then
 * added or removed through both the page and the lists, and reshaping steps (serialization,
 * Resize, Rotate, Close) drop the cached page so the next GetPageData rebuilds it. Building the
 * page also prunes out-of-bounds walls and structures from the stored lists and converts legacy
 * wall records into the newer Wall form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Data;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Services.LevelInit;
using Apocalypse.TempCode;
using Apocalypse.Utils;
using Apocalypse.View.Utils;
using UnityEngine;

namespace Apocalypse.Services.LevelGen.CustomChunks
{
    /// <summary>
    /// Cells live in _cells at index y * _sizeX + x, so on a 6x6 chunk cell (2,3) sits at 3 * 6 + 2
    /// = 20. After Resync the array length equals _sizeX * _sizeY, and PageData is a cache that is
    /// cleared around serialization.
    /// </summary>
    [Serializable]
    [CreateAssetMenu(fileName = "CustomChunk", menuName = "Prefabs/Custom Chunk")]
    public class CustomChunkData : ScriptableObject, ISerializationCallbackReceiver
    {
        public WorldPosition Size => new WorldPosition(this._sizeX, this._sizeY);
        public string SizeString => this._sizeX + "x" + this._sizeY;

        public bool IsInstanceMap { get { return _isInstanceMap; } }

        /// <summary>
        /// Zero-based rectangle covering the whole grid; it is both the page bounds on rebuild and
        /// the frame that Rotate turns.
        /// </summary>
        public WorldRect WorldRect
        {
            get { return new WorldRect(0, this._sizeX, 0, this._sizeY); }
        }

        /// <summary>
        /// Reads the walls of the cached page, so it needs GetPageData to have run; the stored wall
        /// records are in _wallData.
        /// </summary>
        public IEnumerable<WallData> Walls { get { return PageData.Walls; } }
        public List<PowerupData> Powerups { get { return this._powerups; } }

        /// <summary>
        /// A new array is built on each call, so callers can't grow or shrink the stored list
        /// through it.
        /// </summary>
        public StructureData[] Structures
        {
            get { return this._structures.ToArray(); }
        }

        public bool IncludeInGenerator { get { return this._includeInGenerator; } }

        /// <summary>
        /// Row-major floor grid; its length must equal _sizeX * _sizeY, which Resync restores when
        /// it doesn't.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private SurfaceData[] _cells;
        [SerializeField]
        internal bool _includeInGenerator = true;
        [SerializeField]
        private bool _isInstanceMap;
        /// <summary>
        /// True while walls are held as WallData in _walls; set to false once walls move into
        /// _wallData through CopyPageData or a legacy page build.
        /// </summary>
        [SerializeField]
        private bool _isLegacy = true;
        [SerializeField]
        private List<PlayerPosition> _playerPositions = new List<PlayerPosition>();
        [SerializeField]
        private List<PowerupData> _powerups = new List<PowerupData>();
        [SerializeField]
        private int _sizeX = 6;
        [SerializeField]
        private int _sizeY = 6;
        [SerializeField]
        private List<StructureData> _structures = new List<StructureData>();
        /// <summary>
        /// Wall records with hp as a fraction; the form used by non-legacy chunks.
        /// </summary>
        [SerializeField]
        private List<Wall> _wallData = new List<Wall>();
        /// <summary>
        /// Legacy wall list, read only while _isLegacy is true.
        /// </summary>
        [SerializeField]
        private List<WallData> _walls = new List<WallData>();

        /// <summary>
        /// Builds the default 6x6 ground grid so a newly created asset has cells before any data is
        /// loaded.
        /// </summary>
        private CustomChunkData()
        {
            this.Resync();
        }

        public PageData PageData { get; private set; }


        /// <summary>
        /// The cached page is discarded around serialization so the next GetPageData builds it from
        /// the fields just written or loaded.
        /// </summary>
        public void OnBeforeSerialize()
        {
            PageData = null;
        }

        public void OnAfterDeserialize()
        {
            // Loaded sizes may not match the loaded cell array; Resync then replaces the grid with
            // ground.
            this.Resync();
            PageData = null;
        }

        public WorldPosition[] GetPlayerPositionForAlliance(int allianceIdx, int playerIdx)
        {
            // Returns the stored spawn array itself, not a copy, or null when this alliance/player
            // pair has no entry.
            var position = this._playerPositions.Find(data => data.AllianceIdx == allianceIdx && data.PlayerIdx == playerIdx);
            return position == null ? null : position.SpawnPoints;
        }

        /// <summary>
        /// Changes the grid size while keeping each old cell at the same x,y where it still fits.
        /// </summary>
        public void Resize(int width, int height)
        {
            var old = this._cells;
            var oldsizex = this._sizeX;
            var oldsizey = this._sizeY;
            this._sizeX = width;
            this._sizeY = height;
            this.Resync();
            // Old cells are decoded with the old width; SetCellSafe drops those beyond the new
            // bounds and new area keeps ground. E.g. 6x6 to 4x8: old index 14 is (2,2) and lands
            // at 2 * 4 + 2 = 10, while columns 4 and 5 are lost.
            for (var i = 0; i < oldsizex * oldsizey; i++)
            {
                var x = (i % oldsizex);
                var y = (i / oldsizex);
                this.SetCellSafe(x, y, old[i]);
            }

            // The cached page still has the old size, so it is dropped.
            PageData = null;
        }

        /// <summary>
        /// Replaces the grid with all Ground, discarding any earlier cells, and drops the page
        /// cache.
        /// </summary>
        private void InitChunk()
        {
            this._cells = new SurfaceData[this._sizeX * this._sizeY];

            for (var x = 0; x < this._sizeX; x++)
            {
                for (var y = 0; y < this._sizeY; y++)
                {
                    this._cells[y * this._sizeX + x] = SurfaceTypes.Ground;
                }
            }

            PageData = null;
        }

        /// <summary>
        /// Out-of-range coordinates are ignored rather than throwing; when a page is cached its
        /// floor is updated too, so both stay in step without a rebuild.
        /// </summary>
        public void SetCellSafe(int x, int y, SurfaceData surface)
        {
            if (x < 0 || x >= this._sizeX || y < 0 || y >= this._sizeY)
            {
                return;
            }

            this._cells[y * this._sizeX + x] = surface;
            if (PageData != null) { PageData.SetCellFloorSafe(x, y, surface); }

        }

        private void Resync()
        {
            // A missing grid or one whose length no longer matches the size is rebuilt as ground;
            // a matching grid is kept as is.
            if (this._cells == null || this._cells.Length != this._sizeX * this._sizeY)
            {
                this.InitChunk();
            }
        }

        /// <summary>
        /// PageData must have been built first; with it null the call throws before the wall is
        /// recorded. The wall goes into the page at zero offset and is stored as a Wall record
        /// whose hp is a fraction.
        /// </summary>
        public void AddWall(WallData wall)
        {
            PageData.AddWall(wall, IntVector2.Zero);
            _wallData.Add(Wall.FromWallData(wall));
        }

        /// <summary>
        /// Same precondition as AddWall: the page must be cached, since it is updated before the
        /// list.
        /// </summary>
        public void AddStructure(StructureData structure)
        {
            PageData.AddStructure(structure);
            _structures.Add(structure);
        }

        /// <summary>
        /// Matches stored Wall records by position and direction and removes only the first match,
        /// from both the page and _wallData; nothing happens when none matches.
        /// </summary>
        public void RemoveWall(WallData wallToRemove)
        {
            for (var i = 0; i < this._wallData.Count; i++)
            {
                var wall = this._wallData[i];
                if (wallToRemove.MatchPosition(wall.Position.ToIntVector2(), wall.Direction))
                {
                    PageData.RemoveWall(wallToRemove);
                    this._wallData.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Relies on the structure's equality; the page is touched only when the list held the
        /// structure.
        /// </summary>
        public void RemoveStructure(StructureData structure)
        {
            if (this._structures.Contains(structure))
            {
                this._structures.Remove(structure);
                PageData.RemoveStructure(structure);
            }
        }


        /// <summary>
        /// Rebuilds the page's house from scratch: existing houses are removed, every wall's
        /// connection state is reset, then outside and inside walls are linked separately and inner
        /// wall ends are fitted against the outer ones.
        /// </summary>
        private void RefreshWalls(PageData page)
        {
            page.Houses.Clear();

            // A page with no walls ends with no house at all.
            if (page.Walls.Count == 0)
            {
                return;
            }

            page.Walls.ForEach(wall =>
            {
                // Links and subtypes are cleared first so nothing from before this rebuild carries
                // into the new connections.
                wall.ConnectedWalls = null;
                wall.SubType = WallSubtype.Single;
                wall.LeftConnectionType = ConnectionType.None;
                wall.RightConnectionType = ConnectionType.None;
            });

            var outerWalls = page.Walls.Where(wall => wall.IsOutside).ToArray();
            var innerWalls = page.Walls.Where(wall => !wall.IsOutside).ToArray();

            WallGeneratorUtil.ProcessWallConnections(outerWalls);
            WallGeneratorUtil.ProcessWallSubTypes(outerWalls);
            WallGeneratorUtil.ProcessWallConnections(innerWalls);
            WallGeneratorUtil.ProcessWallEndians(innerWalls, outerWalls);
            // One house with one room spans the entire page.
            var region = new CellRegion(IntVector2.Zero, new IntVector2(page.Width, page.Height));

            var house = new House()
            {
                MainRoom = new Room(0, region),
                Walls = outerWalls,
                InnerWalls = innerWalls,
                WorldRect = page.WorldRect,
                Region = region
            };
            page.Houses.Add(house);
        }

        /// <summary>
        /// Keeps size, flags, powerups and spawn points; only the grid, walls and structures are
        /// reset.
        /// </summary>
        public void Clear()
        {
            this.PageData = null;
            this.InitChunk();
            this._walls.Clear();
            this._structures.Clear();
            this._wallData.Clear();
        }

        /// <summary>
        /// Takes settings and spawn data from another chunk; the lists are new list objects but the
        /// PlayerPosition entries are shared. Wall records and structures come only from the other
        /// chunk's cached page, so if that page hasn't been built they stay empty.
        /// </summary>
        public void Copy(CustomChunkData chunk)
        {
            this._sizeX = chunk._sizeX;
            this._sizeY = chunk._sizeY;
            this._includeInGenerator = chunk._includeInGenerator;
            this._isInstanceMap = chunk._isInstanceMap;
            this._isLegacy = chunk._isLegacy;
            
            this._powerups = new List<PowerupData>(chunk._powerups);
            this._playerPositions = new List<PlayerPosition>(chunk._playerPositions);
            this._wallData.Clear();
            this._structures.Clear();
            this.InitChunk();

            if (chunk.PageData != null)
            {
                CopyPageData(chunk.PageData, true);
            }
        }


        /// <summary>
        /// Fills this chunk's grid, wall records and structures from a page. With resetOrigin the
        /// page's WorldRect.Min becomes the chunk's zero; otherwise chunk coordinates are read as
        /// the page's own coordinates. Grid cells the page can't supply keep their current surface.
        /// </summary>
        public void CopyPageData(PageData page, bool resetOrigin)
        {
            var pageOrigin = resetOrigin ? page.WorldRect.Min : WorldPosition.Zero;

            for (var i = 0; i < this._sizeX; i++)
            {
                for (var j = 0; j < this._sizeY; j++)
                {
                    // Chunk cell (i, j) reads page cell (i - Origin.X + pageOrigin.X, j - Origin.Y
                    // + pageOrigin.Y); e.g. with resetOrigin false and page Origin (10, 0), chunk
                    // cell (12, 3) reads page cell (2, 3).
                    var cell = page.GetCellSafe(i - (page.Origin.X - (int) pageOrigin.X), j - (page.Origin.Y - (int) pageOrigin.Y));

                    if (cell == null)
                    {
                        continue;
                    }
                    this._cells[j * this._sizeX + i] = cell.Floor;

                    if (cell.Walls == null)
                    {
                        continue;
                    }
                    
                    // Walls are stored in chunk coordinates by subtracting pageOrigin and rounding
                    // to whole tiles.
                    cell.Walls.ForEach(wall =>
                    {
                        var pos = wall.Position.ToIntVector2();
                        wall.Position = new TileCoordinates(Mathf.RoundToInt(pos.X - pageOrigin.X), Mathf.RoundToInt(pos.Y - pageOrigin.Y));
                        _wallData.Add(Wall.FromWallData(wall));
                    });

            }
        }

            // Walls now live in _wallData, so later page builds take the non-legacy path.
            _isLegacy = false;

            page.Structures.ForEach(structure =>
            {
                // Each structure is copied before it is shifted, so the page keeps its own.
                var copy = structure.Clone();
                copy.Origin = structure.Origin - pageOrigin;
                this._structures.Add(copy);
            });
        }

        /// <summary>
        /// Rotates the grid, walls and structures by deg about the chunk center and refits the
        /// size; a zero angle returns false and changes nothing. E.g. a 6x4 chunk turned by 90
        /// becomes 4x6, since newRect is the rotated rect moved back to zero.
        /// </summary>
        public bool Rotate(float deg)
        {
            if (Mathf.Approximately(deg, 0f))
            {
                return false;
            }
            var oldRect = WorldRect;
            var newRect = WorldRect.Rotate(deg).ToZeroBased();
            var tileOffset = WorldPosition.FromVector3(LevelGeometryConstants.TileOriginOffset);

            var oldSize = WorldRect.Size.ToIntVector2();
            var newSize = newRect.Size.ToIntVector2();

            this._sizeX = newSize.X;
            this._sizeY = newSize.Y;

            var newCells = new SurfaceData[this._sizeX * this._sizeY];
            // Each index becomes a tile position shifted by TileOriginOffset, is turned about the
            // old center and placed about the new center, then converted back to an index using
            // the new row width.
            for (var i = 0; i < this._cells.Length; i++)
            {
                var oldWp = new WorldPosition(i % oldSize.X, Mathf.FloorToInt(i / (float) oldSize.X)) - tileOffset;
                var newWp = (oldWp - oldRect.Center).GetRotated(deg) + newRect.Center;
                var newIdx = newWp.ToIntVector2();
                var surface = this._cells[i];
                // The floor's own facing turns with the chunk so oriented tiles keep their
                // direction relative to it.
                surface.Orientation =  surface.Orientation.Rotate(deg);
                newCells[(newIdx.Y * newSize.X) + newIdx.X] = surface;
                UnityEngine.Debug.LogFormat("Tile transpose: {0} => {1} x,y {2},{3} => {4},{5}", oldWp, newWp, this._sizeX, i%oldSize.X, Mathf.FloorToInt(i / (float) oldSize.X), newIdx.X, newIdx.Y);

            }
            // Legacy chunks turn the walls of the cached page; others turn the stored Wall
            // records, which are what the next rebuild reads.
            if (this._isLegacy)
            {
                foreach (var wall in this.Walls)
                {
                    var wp = wall.Position.ToWorldPosition() - tileOffset;
                    var h = wall.Direction;

                    wp = (wp - oldRect.Center).GetRotated(deg) + newRect.Center;
                    h = h.Rotate(deg);
                    wall.Position = new TileCoordinates(wp.ToIntVector2());
                    wall.Direction = h;
                }
            }
            else
            {
                foreach (var wall in this._wallData)
                {
                    var wp = wall.Position.ToWorldPosition() - tileOffset;
                    var h = wall.Direction;

                    wp = (wp - oldRect.Center).GetRotated(deg) + newRect.Center;
                    h = h.Rotate(deg);
                    wall.Position = new TileCoordinates(wp.ToIntVector2());
                    wall.Direction = h;
                }
            }
            // Structure origins are turned without the tile offset that cells and walls use.
            foreach (var structure in this.Structures)
            {
                var wp = structure.Origin;
                var h = structure.Orientation;

                wp = (wp - oldRect.Center).GetRotated(deg) + newRect.Center;
                h = h.Rotate(deg);
                structure.Origin = wp;
                structure.Orientation = h;
            }


            // The cell loop reads the old grid throughout, so the new one is swapped in only at
            // the end.
            this._cells = newCells;

            // The cached page no longer matches the rotated data; GetPageData rebuilds it.
            PageData = null;

            return true;
        }

        /// <summary>
        /// Builds the page at most once until something drops the cache; a repository passed while
        /// a page is cached is ignored.
        /// </summary>
        public PageData GetPageData(StructureRepository structureRepository)
        {
            if(this.PageData == null)
                this.PageData = RebuildPageWithSync(structureRepository);
            return this.PageData;
        }

        public void Close()
        {
            this.PageData = null;
        }

        /// <summary>
        /// Builds a page from the stored fields and syncs the stored lists back from it: walls and
        /// structures outside the chunk are deleted from the chunk for good, and _structures is
        /// replaced by the page's own structure list.
        /// </summary>
        private PageData RebuildPageWithSync(StructureRepository structureRepository)
        {
            var rect = this.WorldRect;
            var page = new PageData(rect);
            for (var cx = 0; cx < page.Width; cx++)
            {
                for (var cy = 0; cy < page.Height; cy++)
                {
                    page.Cells[cx, cy] = new CellData()
                    {
                        Floor = this._cells[cy * this._sizeX + cx]
                    };
                }
            }

            if (this._isLegacy)
            {
                ParseLegacyWalls(page, _walls, structureRepository);
            }
            else
            {
                ParseWalls(page, _wallData, structureRepository);

            }


            var outliers = new List<StructureData>();
            var pageWorldRect = page.WorldRect;
            foreach (var structure in this._structures)
            {
                if (pageWorldRect.OverlapsRect(StructureUtil.GetStructureRect(structure)))
                {
                    // Without a repository the stored structure itself goes into the page; with
                    // one, the repository entry for its Uid gets the stored placement and is added
                    // instead.
                    if (structureRepository == null)
                    {
                        page.AddStructure(structure);
                    }
                    else
                    {
                        var data = structureRepository.GetById(structure.Uid);
                        data.Origin = structure.Origin;
                        data.Orientation = structure.Orientation;
                        page.AddStructure(data);
                    }
                }
                else
                {
                    outliers.Add(structure);
                }
            }

            if (outliers.Count > 0)
            {
                UnityEngine.Debug.LogWarning(string.Format("Some structures are out of bounds, removing {0} structures", outliers.Count));
            }
            // Outliers are removed after the loop because changing _structures inside its own
            // foreach would throw.
            foreach (var structure in outliers)
            {
                this._structures.Remove(structure);
            }
            // From here the stored list holds whatever structure objects the page accepted.
            this._structures = new List<StructureData>(page.Structures);

            // Walls are linked into a house only after all walls and structures are on the page.
            RefreshWalls(page);

            return page;
        }

        /// <summary>
        /// Without a repository no walls are added, since each Wall record needs the repository
        /// template to become WallData.
        /// </summary>
        private void ParseWalls(PageData page, List<Wall> walls, StructureRepository structureRepository)
        {
            if (structureRepository == null)
                return;

            var outliers = new List<Wall>();
            // Clamped to tiles and shrunk by one on the max side, so the accepted area is one unit
            // short of the page there.
            var chunkRect = page.WorldRect.ClampToTiles(1).ExpandMax(-1f, -1f);

            foreach (var wall in walls)
            {

                if (chunkRect.ContainsPoint(wall.Position.ToWorldPosition()))
                {
                    var wallData = wall.ToWallData(structureRepository);
                    page.AddWall(wallData, IntVector2.Zero);
                }
                else
                {
                    outliers.Add(wall);
                }
            }

            if (outliers.Count > 0)
            {
                UnityEngine.Debug.LogWarning(string.Format("Some walls are out of bounds, removing {0} walls", outliers.Count));
            }

            // walls is _wallData itself when called from the rebuild, so removal waits until the
            // loop has finished.
            foreach (var wall in outliers)
            {
                this._wallData.Remove(wall);
            }
        }

        /// <summary>
        /// Moves legacy WallData into the page and, with a repository, into Wall records built from
        /// repository templates; the chunk is marked non-legacy afterwards in both cases.
        /// </summary>
        private void ParseLegacyWalls(PageData page, List<WallData> walls, StructureRepository structureRepository)
        {
            var outliers = new List<WallData>();

            //convert  wall data to Wall, we only use one walldata stuff
            this._wallData.Clear();

            foreach (var wall in walls)
            {

                if (page.WorldRect.ContainsPoint(wall.Position.ToWorldPosition()))
                {
                    if (structureRepository == null)
                    {
                        page.AddWall(wall, IntVector2.Zero);
                    }
                    else
                    {
                        // The repository template supplies the type's stats; placement and subtype
                        // come from the legacy record.
                        var fwd = structureRepository.GetWallByType(wall.Type);
                        fwd.Direction = wall.Direction;
                        fwd.Position = wall.Position;
                        fwd.SubType = wall.SubType;
                        page.AddWall(fwd, IntVector2.Zero);
                        this._wallData.Add(Wall.FromWallData(fwd));
                    }
                }
                else
                {
                    outliers.Add(wall);
                }

            }

            this._isLegacy = false;

            if (outliers.Count > 0)
            {
                UnityEngine.Debug.LogWarning(string.Format("Some walls are out of bounds, removing {0} walls", outliers.Count));
            }

            // Out-of-bounds legacy walls are dropped from _walls after the loop, for the same
            // reason as in ParseWalls.
            foreach (var wall in outliers)
            {
                this._walls.Remove(wall);
            }
        }

        /// <summary>
        /// Calls action with alliance, player, spawn index and position for every stored point, in
        /// list order.
        /// </summary>
        public void EnumerateAllSpawnPoints(Action<int, int, int, WorldPosition> action)
        {
            for (var j = 0; j < _playerPositions.Count; j++)
            {
                var data = _playerPositions[j];
                for (var i = 0; i < data.SpawnPoints.Length; i++)
                {
                    action(data.AllianceIdx, data.PlayerIdx, i, data.SpawnPoints[i]);
                }
            }
        }

        /// <summary>
        /// Zero when the pair has no entry.
        /// </summary>
        public int GetTotalSpawnPoints(int allianceIdx, int playerIdx)
        {
            var playerData = this._playerPositions.Find(data => data.AllianceIdx == allianceIdx && data.PlayerIdx == playerIdx);
            return playerData == null ? 0 : playerData.SpawnPoints.Length;
        }

        /// <summary>
        /// Overwrites an existing index or appends exactly at the end; a gap returns false. E.g.
        /// with 2 points, index 2 grows the array to 3 while index 3 returns false. A missing
        /// player entry is created first, even when the call then fails.
        /// </summary>
        public bool SetSpawnPoint(int allianceIdx, int playerIdx, int spawnPointIdx, WorldPosition position)
        {
            var playerData = this._playerPositions.Find(data => data.AllianceIdx == allianceIdx && data.PlayerIdx == playerIdx);

            if (playerData == null)
            {
                playerData = new PlayerPosition()
                {
                    AllianceIdx = allianceIdx,
                    PlayerIdx = playerIdx,
                    SpawnPoints = new WorldPosition[0]
                };
                this._playerPositions.Add(playerData);
            }

            if (playerData.SpawnPoints.Length > spawnPointIdx)
            {
                playerData.SpawnPoints[spawnPointIdx] = position;
            }
            else
            {
                if (spawnPointIdx - playerData.SpawnPoints.Length >= 1)
                {
                    return false;
                }
                // Array.Resize takes the array by ref, which works here because SpawnPoints is a
                // field.
                Array.Resize(ref playerData.SpawnPoints, playerData.SpawnPoints.Length + 1);
                playerData.SpawnPoints[spawnPointIdx] = position;
            }
            return true;
        }

        /// <summary>
        /// Removes the whole entry for the pair, with all its spawn points; an unknown pair is
        /// ignored.
        /// </summary>
        public void RemoveSpawnPoints(int allianceIdx, int playerIdx)
        {
            var playerData = this._playerPositions.Find(data => data.AllianceIdx == allianceIdx && data.PlayerIdx == playerIdx);
            if (playerData == null)
            {
                return;
            }
            this._playerPositions.Remove(playerData);
        }

        /// <summary>
        /// Serializable wall record; hp is kept as a fraction of durability so ToWallData can
        /// rescale it to the template's current durability.
        /// </summary>
        [Serializable]
        public class Wall
        {
            public Direction Direction;
            public float HpPercent;
            public TileCoordinates Position;
            public WallSubtype SubType;
            public WallType Type;

            public static Wall FromWallData(WallData wall)
            {
                var spawnData = new Wall()
                {
                    Position = wall.Position,
                    Direction = wall.Direction,
                    Type = wall.Type,
                    SubType = wall.SubType,
                    HpPercent = wall.Hp/wall.Durability
                };

                return spawnData;
            }

            /// <summary>
            /// Starts from the repository template for the type and applies placement; e.g.
            /// Durability 200 and HpPercent 0.25 give Hp 50.
            /// </summary>
            public WallData ToWallData(StructureRepository structureRepository)
            {
                var wallData = structureRepository.GetWallByType(this.Type);
                wallData.Direction = this.Direction;
                wallData.Position = this.Position;
                wallData.SubType = this.SubType;
                wallData.Hp = wallData.Durability * this.HpPercent;
                return wallData;
            }
        }

        [Serializable]
        public class Structure
        {
            public Direction Orientation;
            public WorldPosition Position;
            public string Uid;
        }

        /// <summary>
        /// One entry per alliance/player pair, found by matching both indices.
        /// </summary>
        [Serializable]
        public class PlayerPosition
        {
            public int AllianceIdx = 0;
            public int PlayerIdx = 0;
            public WorldPosition[] SpawnPoints;
        }

        /// <summary>
        /// Lowers the stored wall's fraction by damagePercent and sets the given wall's Hp from it;
        /// e.g. a fraction of 1 and damage 0.3 leave 0.7, so durability 100 gives Hp 70. Walls with
        /// no matching record are ignored.
        /// </summary>
        public void DamageWall(WallData targetWall, float damagePercent)
        {
            var idx = _wallData.FindIndex(w => targetWall.MatchPosition(w.Position.ToIntVector2(), w.Direction));
            if (idx < 0)
            {
                return;
            }

            var wall = _wallData[idx];
            wall.HpPercent -= damagePercent;
            if (wall.HpPercent < 0)
            {
                wall.HpPercent = 1;
            }
            targetWall.Hp = targetWall.Durability * wall.HpPercent;
        }


        /// <summary>
        /// Sizes the chunk to the rect and lays each page over a fresh ground grid in turn; only
        /// the rect's size is used, and with resetOrigin false chunk cells read each page in its
        /// own coordinates, so a later page overwrites cells an earlier one also covered.
        /// </summary>
        public void CopyLevelData(LevelData levelData, WorldRect worldRect)
        {
            this._sizeX = (int) worldRect.SizeX;
            this._sizeY = (int) worldRect.SizeY;

            this.InitChunk();
            levelData.Pages.ForEach(page => CopyPageData(page, false));
        }
    }
}
