/*
 * Keeps the navigation grids for a tick-based game. Two global grids hold obstacles and occupiers:
 * one for human units and one for mobs. A dictionary holds path grids keyed by unit config and
 * target cell, and the field builder builds each of them from the matching global grid. Obstacle
 * edits schedule a delayed rebuild of the path grids, which ClientTick runs on the scheduled tick,
 * while occupier edits are written into every grid at once. Path grids that the unused-grid
 * detector reports go to a pool and are reused by later builds. UpdateNavigationGrid must run
 * before any cell is edited or queried, since the global grids start out null.
 */
using System.Linq;
using System.Collections.Generic;
using Apocalypse.Services;
using Apocalypse.Setup.Settings;
using Apocalypse.Data;
using Apocalypse.Navigation;

namespace Apocalypse.Model
{
    using Game = Apocalypse.Model.Entity;
    using Nav = Apocalypse.Navigation;
    using GridPos = Apocalypse.Navigation.Core.GridPos;

    public class NavigationGridHandler : SynchronizedTickable
    {
        private readonly NavigationFieldBuilder _builder;
        private readonly UnusedNavigationGridDetector _unusedGridDetector;
        private readonly NavigationSettings _settings;
        private readonly GameTime _gameTime;
        /// <summary>
        /// Pool of released path grids; MarkLocalGrid takes from its end, so the most recently
        /// released grid is reused first.
        /// </summary>
        private readonly List<NavigationGrid> _unusedGrids = new List<NavigationGrid>();
        /// <summary>
        /// Path grids keyed by config id and target cell; GridInfo remembers which global grid each
        /// was built from, so a rebuild uses the same one.
        /// </summary>
        private readonly Dictionary<NavigationGridId, GridInfo> _localGrids = new Dictionary<NavigationGridId, GridInfo>();
        /// <summary>
        /// Ids built while a rebuild is pending; RecalculateAllGrids skips them because they
        /// already saw the latest obstacles, then empties the list.
        /// </summary>
        private readonly List<NavigationGridId> _recalculatedGrids = new List<NavigationGridId>();
        private NavigationGrid _globalGridForMobs; 
        private NavigationGrid _globalGridForUnits;
        private NavigationGrid _distanceCalculationGrid;

        /// <summary>
        /// Tick on which the pending rebuild runs; 0 means none is scheduled.
        /// </summary>
        private int _tickToRecalculateGrids;

        public NavigationGridHandler(NavigationFieldBuilder builder, UnusedNavigationGridDetector unusedGridDetector, NavigationSettings settings,
            GameTime gameTime)
        {
            _builder = builder;
            _unusedGridDetector = unusedGridDetector;
            _settings = settings;
            _gameTime = gameTime;
        }

        protected override void ClientTick()
        {
            // Runs only on the exact scheduled tick. Unused grids are dropped first so the rebuild
            // spends no work on them, and then the schedule is reset.
            if (_tickToRecalculateGrids != 0 && _gameTime.Tick == _tickToRecalculateGrids)
            {
                GatherUnusedGrids();
                RecalculateAllGrids();
                _tickToRecalculateGrids = 0;
            }
        }

        public void UpdateNavigationGrid(IntVector2 size)
        {
            var x = size.X;
            var y = size.Y;
            // The first call allocates both global grids at the given size. Later calls keep the
            // existing grids, clear them, and mark every path grid unused so the path grids move
            // to the pool.
            if (_globalGridForMobs == null)
            {
                _globalGridForMobs = new NavigationGrid(x, y);
                _globalGridForUnits = new NavigationGrid(x, y);
            }
            else
            {
                _globalGridForMobs.Clear();
                _globalGridForUnits.Clear();
                _unusedGridDetector.SetAllGridsUnused();
                GatherUnusedGrids();
            }
        }

        public void SetObstacle(int x, int y, INavObstacle obstacle)
        {
            _builder.SetObstacle(_globalGridForMobs, x, y, obstacle);
            _builder.SetObstacleForUnitMovement(_globalGridForUnits, x, y, obstacle);
            // The global grids are already updated above, and a rebuild is scheduled only when
            // path grids exist.
            if (_localGrids.Count > 0)
            {
                MarkRecalculationRequired(_settings.PFRecalculateGridDelayTicksAfterObstacleUpdates);
            }
        }

        public INavObstacle GetObstacle(int x, int y)
        {
            // Cells outside the grid report no obstacle instead of throwing.
            if (!_globalGridForMobs.IsInRange(x, y))
            {
                return null;
            }
            return _globalGridForMobs.GetNodeAt(x, y).Obstacle;
        }

        public void SetOccupier(int x, int y, bool isOccupied, INavOccupier occupier)
        {
            // Out-of-range cells are ignored silently.
            if (x < 0 || x >= _globalGridForMobs.SizeX || y < 0 || y >= _globalGridForMobs.SizeY)
            {
                return;
            }
            // An occupied cell keeps its first occupier, and only that occupier can free it. For
            // example, if unit A holds a cell, unit B's occupy call and unit B's free call both
            // return early.
            if (isOccupied)
            {
                if (_globalGridForMobs.GetNodeAt(x, y).Occupier != null)
                {
                    return;
                }
            }
            else if (_globalGridForMobs.GetNodeAt(x, y).Occupier != occupier)
            {
                return;
            }
            // The change goes to both global grids and, through the builder, to every path grid,
            // so occupancy never needs a rebuild.
            _globalGridForMobs.SetOccupier(x, y, isOccupied, occupier);
            _globalGridForUnits.SetOccupier(x, y, isOccupied, occupier);
            foreach (var pair in _localGrids)
            {
                NavigationGrid localGrid = pair.Value.Grid;
                _builder.MarkOccupier(localGrid, x, y, isOccupied, occupier);
            }
        }

        public float GetOccupierWeightAt(NavigationGrid grid, Game.Unit unit, GridPos unitPos, GridPos node)
        {
            // The builder computes the weight from the unit, its cell and the queried cell; the
            // grid argument is not passed on.
            return _builder.GetOccupierWeightAt(unit, unitPos, node);
        }

        public INavOccupier GetOccupier(int x, int y)
        {
            // No range check here, unlike GetObstacle, so the coordinates must lie inside the
            // grid.
            return _globalGridForMobs.GetNodeAt(x, y).Occupier;
        }

        public void MarkPath(Game.Unit unit, GridPos target)
        {
            // Human and core units build from the unit grid and all others from the mob grid; an
            // existing grid for the same id is replaced.
            var gridId = new NavigationGridId(unit.ConfigId, target);
            _localGrids[gridId] = MarkLocalGrid(unit is Game.HumanUnit || unit is Game.CoreUnit, target);
            // If a rebuild is still pending, this freshly built grid already reflects the latest
            // obstacles, so its id is recorded for RecalculateAllGrids to skip.
            if (_gameTime.Tick < _tickToRecalculateGrids)
            {
                _recalculatedGrids.Add(gridId);
            }
        }

        public PotentialField.Node[,] GetDistances(Game.GameEntity actor, GridPos startPosition, GridPos[] toTargets)
        {
            // Only HumanUnit picks the unit grid here, whereas MarkPath also counts CoreUnit. The
            // targets are not passed to the builder; callers read the targets' cells from the
            // returned array.
            var humanUnit = actor is Game.HumanUnit;
            NavigationGrid grid = humanUnit ? _globalGridForUnits : _globalGridForMobs;
            var nodes = _builder.MarkDistanceNodes(grid, startPosition);
            // In the editor, the sums are copied into a newly allocated grid so that GetDebugGrid
            // index 2 shows the last distance field.
            if (UnityEngine.Application.isEditor)
            {
                _distanceCalculationGrid = new NavigationGrid(grid.SizeX, grid.SizeY);
                NavigationNode[,] distanceNodes = _distanceCalculationGrid.GetNodes();
                for (var x = 0; x < grid.SizeX; x++)
                {
                    for (var y = 0; y < grid.SizeY; y++)
                    {
                        distanceNodes[x, y].Weight = nodes[x, y].Sum;
                    }
                }
            }
            return nodes;
        }

        public void UpdateGridConsumer(Game.Unit unit, GridPos target)
        {
            var gridId = new NavigationGridId(unit.ConfigId, target);
            // The detector records that the unit now uses this id. Gathering right away lets a
            // grid the unit no longer uses be pooled before the next build.
            _unusedGridDetector.UpdateConsumer(gridId, unit);
            GatherUnusedGrids();
        }

        public bool IsThereGridFor(Game.Unit unit, GridPos target)
        {
            var gridId = new NavigationGridId(unit.ConfigId, target);
            return _localGrids.ContainsKey(gridId);
        }

        public NavigationGrid GetGridFor(Game.Unit unit, GridPos target)
        {
            var gridId = new NavigationGridId(unit.ConfigId, target);
            // Throws KeyNotFoundException when no grid exists for the id; check IsThereGridFor
            // first.
            return _localGrids[gridId].Grid;
        }

        public NavigationGrid GetObstacleGrid()
        {
            return _globalGridForMobs;
        }

        public NavigationGrid GetDebugGridFor(Game.Unit unit)
        {
            // Null when the detector reports no grid used by the unit.
            NavigationGridId? gridId = _unusedGridDetector.GetUsedBy(unit);
            return gridId != null ? _localGrids[gridId.Value].Grid : null;
        }

        public NavigationGrid GetDebugGrid(int selectedGridIndex)
        {
            // Index 0 is the mob grid, 1 the unit grid and 2 the last editor distance grid, which
            // is null until one is made. Path grids follow in dictionary order, and an index past
            // the end gives null.
            var allGrids = new[] {_globalGridForMobs, _globalGridForUnits, _distanceCalculationGrid}
                .Concat(_localGrids.Select(x => x.Value.Grid))
                .ToArray();
            return selectedGridIndex >= allGrids.Length ? null : allGrids[selectedGridIndex];
        }

        private void GatherUnusedGrids()
        {
            // Each reported id loses its dictionary entry, and its grid goes to the pool for reuse
            // by MarkLocalGrid.
            List<NavigationGridId> unusedGridIds = _unusedGridDetector.GetUnusedGrids(_localGrids.Keys.ToArray());
            for (int i = 0; i < unusedGridIds.Count; i++)
            {
                NavigationGridId gridId = unusedGridIds[i];
                _unusedGrids.Add(_localGrids[gridId].Grid);
                _localGrids.Remove(gridId);
            }
        }

        private void MarkRecalculationRequired(int delayTicks)
        {
            var currentTick = _gameTime.Tick;
            // A schedule still in the future is kept, so a burst of edits causes one rebuild. At
            // tick 100 with delay 5 the rebuild runs at 105, and an edit at tick 102 does not push
            // it back.
            var isAlreadyScheduled = _tickToRecalculateGrids > currentTick;
            if (isAlreadyScheduled)
            {
                return;
            }
            _tickToRecalculateGrids = currentTick + delayTicks;
        }

        private void RecalculateAllGrids()
        {
            // Keys are copied first because the loop writes into the dictionary, which would
            // invalidate a live key enumeration.
            NavigationGridId[] gridIds = _localGrids.Keys.ToArray();
            foreach (NavigationGridId gridId in gridIds)
            {
                if (!_recalculatedGrids.Contains(gridId))
                {
                    GridInfo gridInfo = _localGrids[gridId];
                    // Each grid is rebuilt from the same kind of global grid and the same target,
                    // with the old grid passed in for reuse.
                    _localGrids[gridId] = MarkLocalGrid(gridInfo.IsForHumanUnit, gridId.Destination, gridInfo.Grid);
                }
            }
            _recalculatedGrids.Clear();
        }

        private GridInfo MarkLocalGrid(bool isForHumanUnit, GridPos target)
        {
            NavigationGrid gridToReuse = null;
            // Takes the last pooled grid, or passes null when the pool is empty.
            if (_unusedGrids.Count > 0)
            {
                gridToReuse = _unusedGrids[_unusedGrids.Count - 1];
                _unusedGrids.RemoveAt(_unusedGrids.Count - 1);
            }
            return MarkLocalGrid(isForHumanUnit, target, gridToReuse);
        }

        private GridInfo MarkLocalGrid(bool isForHumanUnit, GridPos target, NavigationGrid gridToReuse)
        {
            var gridForObstacles = isForHumanUnit ? _globalGridForUnits : _globalGridForMobs;
            // With navigation disabled by the debug flag, the global grid itself is returned, so
            // the path entry shares it instead of holding its own field.
            if (View.Entity.DebugData.DisableNavigation)
            {
                return new GridInfo
                {
                    Grid = gridForObstacles, 
                    IsForHumanUnit = isForHumanUnit
                };
            }
            NavigationGrid resultGrid = _builder.BuildPathGrid(gridForObstacles, target, isForHumanUnit, gridToReuse);
            return new GridInfo {Grid = resultGrid, IsForHumanUnit = isForHumanUnit};
        }

        /// <summary>
        /// Pairs a path grid with the unit kind it was built for, which RecalculateAllGrids needs
        /// to pick the same global grid again.
        /// </summary>
        private class GridInfo
        {
            public NavigationGrid Grid;
            public bool IsForHumanUnit;
        }
    }
}
