/*
 * Turns world-space navigation requests into grid operations. Obstacles are stamped onto every
 * cell of their scaled bounding box, and each unit occupies the cell under its position. Each unit
 * step picks the lowest-weight neighbour in the path grid for its destination. The obstacle list
 * is kept here so that SetNavigationArea can re-stamp every obstacle and re-occupy the world's
 * human and robot units after the grids are reset. Path grids come lazily through GetGrid, which
 * registers the unit as a consumer before building.
 */
using System.Collections.Generic;
using Apocalypse.Setup.Settings;
using Apocalypse.Data;
using Apocalypse.Data.Spatial;
using Apocalypse.Navigation;

using WorldPosQueue = System.Collections.Generic.Queue<Apocalypse.Navigation.Core.GridPos>;

namespace Apocalypse.Model
{
    using Game = Apocalypse.Model.Entity;
    using Nav = Apocalypse.Navigation;
    using GridPos = Apocalypse.Navigation.Core.GridPos;

    public class NavigationSystem
    {
        private readonly NavigationGridHandler _gridHandler;
        private readonly NavigationInfo _info;
        private readonly NavigationTools _tools;
        private readonly World _world;
        private readonly IList<INavObstacle> _obstacles = new List<INavObstacle>();
        private readonly bool _debug;
        private readonly NavigationSettings _settings;

        public NavigationSystem(NavigationGridHandler gridHandler, NavigationInfo info, NavigationTools tools,
            World world, NavigationSettings settings)
        {
            _gridHandler = gridHandler;
            _info = info;
            _tools = tools;
            _world = world;
            _settings = settings;
        }

        /// <summary>
        /// Order matters: the area sets GridSize, the handler sizes or clears its grids from it,
        /// and only then can obstacles and occupiers be written back.
        /// </summary>
        public void SetNavigationArea(WorldRect worldRect)
        {
            _info.SetNavigationArea(worldRect);
            _gridHandler.UpdateNavigationGrid(_info.GridSize);
            for (int i = 0; i < _obstacles.Count; i++)
            {
                INavObstacle obstacle = _obstacles[i];
                ForEveryNodeInside(
                    obstacle,
                    (x, y) =>
                    {
                        SetObstacle(x, y, obstacle);
                    });
            }
            for (int i = 0; i < _world.HumanUnits.Count; i++)
            {
                OccupyPoints(_world.HumanUnits[i], true);
            }
            for (int i = 0; i < _world.RobotUnits.Count; i++)
            {
                OccupyPoints(_world.RobotUnits[i], true);
            }
        }

        public void AddObstacle(INavObstacle obstacle)
        {
            // Adding the same obstacle twice changes nothing; its footprint is stamped before the
            // obstacle is listed.
            if (!_obstacles.Contains(obstacle))
            {
                ForEveryNodeInside(obstacle, (x, y) =>
                {
                    SetObstacle(x, y, obstacle);
                });
                _obstacles.Add(obstacle);
            }
            else if (_debug)
            {
                UnityEngine.Debug.LogError("added obstacle second time: " + obstacle);
            }
        }

        public void RemoveObstacle(INavObstacle obstacle)
        {
            if (_obstacles.Contains(obstacle))
            {
                // Every cell in the obstacle's footprint is set to a null obstacle.
                ForEveryNodeInside(obstacle, (x, y) =>
                {
                    SetObstacle(x, y, null);
                });
                _obstacles.Remove(obstacle);
            }
            else if (_debug)
            {
                UnityEngine.Debug.LogError("No such obstacle to remove: " + obstacle);
            }
        }

        public void OccupyPoints(INavOccupier occupier, bool isOccupied)
        {
            // Only the single cell containing the position is affected, and SetOccupier's rules
            // apply, so occupying an already taken cell does nothing.
            GridPos projected = _tools.WorldPositionToGridPos(occupier.Position.Value);
            SetOccupier(projected.X, projected.Y, isOccupied, occupier);
        }

        public WorldPosition GetNextPosition(Game.Unit unit, WorldPosition destination, WorldPosQueue previousPositions)
        {
            var grid = GetGrid(unit, destination);
            GridPos currentGridPos = _tools.WorldPositionToGridPos(unit.Position.Value);
            GridPos destGridPos = _tools.WorldPositionToGridPos(destination);
            // Already in the destination's cell, so the exact destination is returned instead of a
            // cell centre.
            if (currentGridPos == destGridPos)
            {
                return destination;
            }
            
            NavigationNode[] neibors = grid.GetNeibors(currentGridPos.X, currentGridPos.Y);
            
            float minWeight = float.MaxValue;
            NavigationNode nextNode = null;
            for (int i = 0; i < neibors.Length; i++)
            {
                NavigationNode neibor = neibors[i];
                // A neighbour marked as target ends the scan. The unit moves there unless another
                // unit occupies it, in which case the unit stays on its own cell.
                if (neibor.IsTarget)
                {
                    if (neibor.Occupier != null && neibor.Occupier != unit)
                    {
                        nextNode = grid.GetNodeAt(currentGridPos.X, currentGridPos.Y);
                    }
                    else
                    {
                        nextNode = neibor;
                    }
                    break;
                }
                float nodeWeight = neibor.Weight;
                var nodePos = new GridPos(neibor.Pos.X, neibor.Pos.Y);
                // Cells in the recent-position queue cost PFVisitedNodeCost more. For example, a
                // visited neighbour of weight 3 with cost 5 counts as 8, so a fresh neighbour of
                // weight 6 wins.
                if (previousPositions.Contains(nodePos))
                {
                    nodeWeight += _settings.PFVisitedNodeCost;
                }
                // The strict comparison keeps the first of several equally weighted neighbours.
                if (nodeWeight < minWeight)
                {
                    minWeight = nodeWeight;
                    nextNode = neibor;
                }
            }

            // Logs the choice for the unit selected in the debug view.
            if (View.Entity.DebugData.SelectedUnitId == unit.InstanceId)
            {
                UnityEngine.Debug.LogError(
                    "next pos: " + nextNode.Pos +
                    " weight: " + minWeight +
                    " was: " + currentGridPos + 
                    " weight: " + grid.GetNodeAt(currentGridPos.X, currentGridPos.Y).Weight +
                    " should be grid id: " + new NavigationGridId(unit.ConfigId, 
                        _tools.WorldPositionToGridPos(destination)) + " actual grid weight in target " + 
                        grid.GetNodeAt(
                            _tools.WorldPositionToGridPos(destination).X, 
                            _tools.WorldPositionToGridPos(destination).Y)
                    );
            }
            // Returns the centre of the chosen cell.
            return _tools.GridToWorldPosition(nextNode.Pos.X, nextNode.Pos.Y);
        }
        
        public WorldPosition? GetBetterPositionAvoidingObstacles(Game.Unit unit, WorldPosition destination, 
            WorldPosQueue previousPositions)
        {
            var grid = GetGrid(unit, destination);
            GridPos currentGridPos = _tools.WorldPositionToGridPos(unit.Position.Value);
            GridPos destGridPos = _tools.WorldPositionToGridPos(destination);
            if (currentGridPos == destGridPos)
            {
                return destination;
            }

            NavigationNode[] neibors = grid.GetNeibors(currentGridPos.X, currentGridPos.Y);
            NavigationNode curNode = grid.GetNodeAt(currentGridPos.X, currentGridPos.Y);
            // The current cell's weight is the bar to beat, so only neighbours strictly lighter
            // than staying put qualify; if none qualify, the result is null.
            float minWeight = curNode.Weight;
            NavigationNode nextNode = null;
            for (int i = 0; i < neibors.Length; i++)
            {
                NavigationNode neibor = neibors[i];
                // Unlike GetNextPosition, a target neighbour is taken even when another unit
                // occupies it.
                if (neibor.IsTarget)
                {
                    nextNode = neibor;
                    break;
                }
                float nodeWeight = neibor.Weight;
                var nodePos = new GridPos(neibor.Pos.X, neibor.Pos.Y);
                if (previousPositions.Contains(nodePos))
                {
                    nodeWeight += _settings.PFVisitedNodeCost;
                }
                if (nodeWeight < minWeight)
                {
                    // Neighbours holding an active obstacle are skipped, while inactive obstacles
                    // count as none.
                    INavObstacle obstacle = neibor.Obstacle == null || !neibor.Obstacle.Active 
                        ? null 
                        : neibor.Obstacle;
                    if (obstacle != null)
                    {
                        continue;
                    }
                    minWeight = nodeWeight;
                    nextNode = neibor;
                }
            }

            if (View.Entity.DebugData.SelectedUnitId == unit.InstanceId)
            {
                UnityEngine.Debug.LogError(
                    "GetBetterPositionAvoidingObstacles: " + (nextNode == null ? "null" : nextNode.Pos.ToString()) +
                    " weight: " + minWeight +
                    " was: " + currentGridPos +
                    " weight: " + curNode.Weight +
                    " should be grid id: " + new NavigationGridId(unit.ConfigId,
                        _tools.WorldPositionToGridPos(destination)) + " actual grid weight in target " +
                        grid.GetNodeAt(
                            _tools.WorldPositionToGridPos(destination).X,
                            _tools.WorldPositionToGridPos(destination).Y)
                    );
            }

            if (nextNode == null)
            {
                return null;
            }
            return _tools.GridToWorldPosition(nextNode.Pos.X, nextNode.Pos.Y);
        }

        /// <summary>
        /// Returns weight of node without firendly unit field and with obstacles
        /// </summary>
        public float GetWeightWithoutUnitField(Game.Unit unit, WorldPosition destination, GridPos node)
        {
            // Getting the grid may build it. The occupier weight that the builder reports for this
            // unit is subtracted from the cell's stored weight.
            var grid = GetGrid(unit, destination);
            GridPos unitPos = _tools.WorldPositionToGridPos(unit.Position.Value);
            float occupierWeight = _gridHandler.GetOccupierWeightAt(grid, unit, unitPos, node);
            float nodeWeight = grid.GetNodeAt(node.X, node.Y).Weight;
            return nodeWeight - occupierWeight;
        }

        public float[] GetDistances(Game.GameEntity actor, List<Game.GameEntity> targets)
        {
            // One distance field is computed from the actor's cell, and the Sum at each target's
            // cell is read, so the results follow the order of targets.
            GridPos actorGridPos = _tools.WorldPositionToGridPos(actor.Position.Value);
            var destination = new GridPos[targets.Count];
            for (int i = 0; i < targets.Count; i++)
            {
                Game.GameEntity target = targets[i];
                GridPos targetGridPos = _tools.WorldPositionToGridPos(target.Position.Value);
                destination[i] = targetGridPos;
            }
            PotentialField.Node[,] distances = _gridHandler.GetDistances(actor, actorGridPos, destination);
            var distanceValues = new float[destination.Length];
            for (int i = 0; i < destination.Length; i++)
            {
                GridPos dest = destination[i];
                // A target outside the grid makes this index throw.
                PotentialField.Node distanceNode = distances[dest.X, dest.Y];
                distanceValues[i] = distanceNode.Sum;
            }
            return distanceValues;
        }

        public INavObstacle GetObstacle(WorldPosition position)
        {
            GridPos gridPos = _tools.WorldPositionToGridPos(position);
            // Positions outside the grid give null through the handler's range check.
            return _gridHandler.GetObstacle(gridPos.X, gridPos.Y);
        }

        #region Private methods

        private NavigationGrid GetGrid(Game.Unit unit, WorldPosition destination)
        {
            GridPos target = _tools.WorldPositionToGridPos(destination);
            bool pathAlreadyExists = _gridHandler.IsThereGridFor(unit, target);
            // The consumer is registered first, so a grid the unit stops using can be pooled and
            // then reused by MarkPath for the new target.
            if (!pathAlreadyExists)
            {
                _gridHandler.UpdateGridConsumer(unit, target);
                _gridHandler.MarkPath(unit, target);
            }
            return _gridHandler.GetGridFor(unit, target);
        }

        #endregion

        #region Private setters

        private void SetObstacle(int x, int y, INavObstacle obstacle)
        {
            _gridHandler.SetObstacle(x, y, obstacle);
        }

        private void SetOccupier(int x, int y, bool isOccupied, INavOccupier occupier)
        {
            _gridHandler.SetOccupier(x, y, isOccupied, occupier);
        }

        #endregion
        
        private void ForEveryNodeInside(INavObstacle obstacle, System.Action<int, int> action)
        {
            // Door move blockers keep their true outline, while other obstacles are grown by
            // PFScaleWallsOnGrid before their cells are taken.
            bool smallWindow = obstacle.Flags.Match(NavPointFlags.DoorMoveBlocker);
            WorldPosition[] scaledPoints = ScalePolygon(obstacle.GetWorldPoints(), 
                smallWindow ? 1f : _settings.PFScaleWallsOnGrid);
            // The footprint is the bounding rectangle of the scaled points, not the polygon
            // itself, so a diagonal wall covers its whole box.
            WorldRect worldRectState = WorldRect.BoundingPoints(scaledPoints);
            GridPos min = _tools.WorldPositionToGridPos(new WorldPosition(worldRectState.XMin, worldRectState.YMin));
            GridPos max = _tools.WorldPositionToGridPos(new WorldPosition(worldRectState.XMax, worldRectState.YMax));
            
            // The box is clamped to the grid, and both ends are inclusive, so a box from x 3 to 5
            // visits cells 3, 4 and 5.
            int loopFromX = min.X < 0 ? 0 : min.X;
            int loopFromY = min.Y < 0 ? 0 : min.Y;
            int loopUntilX = max.X > _info.GridSize.X - 1 ? _info.GridSize.X - 1 : max.X;
            int loopUntilY = max.Y > _info.GridSize.Y - 1 ? _info.GridSize.Y - 1 : max.Y;

            for (int gridPosX = loopFromX; gridPosX <= loopUntilX; gridPosX++)
            {
                for (int gridPosY = loopFromY;
                    gridPosY <= loopUntilY;
                    gridPosY++)
                {
                    action.Invoke(gridPosX, gridPosY);
                }
            }
        }

        private WorldPosition[] ScalePolygon(WorldPosition[] points, float scale)
        {
            var scaledPoints = new WorldPosition[points.Length];
            WorldRect worldRectState = WorldRect.BoundingPoints(points);
            WorldPosition center = worldRectState.Center;
            for (int i = 0; i < points.Length; i++)
            {
                // Each point moves (scale − 1) world units away from the bounding-box centre along
                // its own direction. The offset is added, not multiplied: scale 1.5 pushes every
                // point 0.5 units outward, and scale 1 leaves it in place.
                scaledPoints[i] = points[i] + (points[i] - center).Normalized * (scale - 1);
            }
            return scaledPoints;
        }
    }
}
