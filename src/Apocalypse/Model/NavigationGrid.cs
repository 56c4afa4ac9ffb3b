/*
 * Holds a rectangular array of NavigationNode objects, with cells addressed by x and y, together
 * with the operations used to edit and query it. Obstacles are collected per node in a
 * deduplicated list, and the node's active obstacle is chosen from that list by cost. Occupiers,
 * the target flag and weights are written straight onto nodes. Neighbor lookup returns the
 * in-bounds cells among the eight surrounding ones. GetTransportData flattens the grid into a
 * one-dimensional array of node data.
 */
using Apocalypse.Navigation;
using Apocalypse.Services.Network;

namespace Apocalypse.Model
{
    public class NavigationGrid
    {
        private readonly NavigationNode[,] _nodes;
        /// <summary>
        /// Eight offsets, one for each surrounding cell; the center cell is not included.
        /// </summary>
        private readonly Navigation.Core.GridPos[] _nodeNeibors = new Navigation.Core.GridPos[]
            {new Navigation.Core.GridPos(-1, 0), new Navigation.Core.GridPos(1, 0), new Navigation.Core.GridPos(-1, -1), new Navigation.Core.GridPos(0, -1), new Navigation.Core.GridPos(1, -1), new Navigation.Core.GridPos(-1, 1), new Navigation.Core.GridPos(0, 1), new Navigation.Core.GridPos(1, 1)};
        public readonly int SizeX;
        public readonly int SizeY;

        public NavigationGrid(int sizeX, int sizeY)
        {
            SizeX = sizeX;
            SizeY = sizeY;
            // Every cell gets its own node, which knows its own coordinates.
            _nodes = new NavigationNode[sizeX, sizeY];
            for (var x = 0; x < sizeX; x++)
            {
                for (var y = 0; y < sizeY; y++)
                {
                    _nodes[x, y] = new NavigationNode(x, y);
                }
            }
        }

        public bool IsInRange(int x, int y)
        {
            return x >= 0 && x < SizeX && y >= 0 && y < SizeY;
        }

        public void Clear()
        {
            for (var x = 0; x < SizeX; x++)
            {
                for (var y = 0; y < SizeY; y++)
                {
                    _nodes[x, y].Clear();
                }
            }
        }

        public NavigationNode GetNodeAt(int x, int y)
        {
            return _nodes[x, y];
        }

        /// <summary>
        /// Returns the internal array itself, so writes through it change this grid.
        /// </summary>
        public NavigationNode[,] GetNodes()
        {
            return _nodes;
        }

        public void SetObstacle(int x, int y, INavObstacle obstacle)
        {
            _nodes[x, y].Obstacle = obstacle;
        }

        public void AddObstacleInList(int x, int y, INavObstacle obstacle)
        {
            var node = _nodes[x, y];
            // The same obstacle instance is added only once per node, however often it is
            // reported.
            if (!node.ObstacleList.Contains(obstacle))
                node.ObstacleList.Add(obstacle);
        }

        /// <summary>
        /// Returns the active obstacle with the highest positive cost. If there is none, it returns
        /// the first inactive obstacle in the list, or null for an empty list. For example,
        /// [inactive A, active B with cost 0] gives A, and [inactive A, active B with cost 3] gives
        /// B.
        /// </summary>
        public INavObstacle GetMostExpensiveObstacle(int x, int y)
        {
            var node = _nodes[x, y];
            var mostExpensiveWeight = 0f;
            INavObstacle mostExpensiveObstacle = null;
            for (var i = 0; i < node.ObstacleList.Count; i++)
            {
                var obstacle = node.ObstacleList[i];
                if (obstacle.Active)
                {
                    if (obstacle.Cost.Value > mostExpensiveWeight)
                    {
                        mostExpensiveWeight = obstacle.Cost.Value;
                        mostExpensiveObstacle = obstacle;
                    }
                }
                else if (mostExpensiveObstacle == null)
                    mostExpensiveObstacle = obstacle;
            }

            return mostExpensiveObstacle;
        }
        
        public void SetOccupier(int x, int y, bool isOccupied, INavOccupier occupier)
        {
            // Passing isOccupied false clears the cell whatever occupier is given.
            _nodes[x, y].Occupier = isOccupied ? occupier : null;
        }

        public void SetTarget(int x, int y)
        {
            _nodes[x, y].IsTarget = true;
        }

        public void SetWeight(int x, int y, float weight)
        {
            _nodes[x, y].Weight = weight;
        }

        public NavigationNode[] GetNeibors(int x, int y)
        {
            // The first pass only counts in-bounds neighbors, so the result array can be sized
            // exactly; a corner cell such as (0,0) gets 3.
            var counter = 0;
            for (int i = 0; i < _nodeNeibors.Length; i++)
            {
                var neiborDelta = _nodeNeibors[i];
                var neiborX = x + neiborDelta.X;
                var neiborY = y + neiborDelta.Y;
                if (GetNeibor(neiborX, neiborY) != null)
                    counter++;
            }

            var neibors = new NavigationNode[counter];
            for (int i = 0; i < _nodeNeibors.Length; i++)
            {
                var neiborDelta = _nodeNeibors[i];
                var neiborX = x + neiborDelta.X;
                var neiborY = y + neiborDelta.Y;
                var neibor = GetNeibor(neiborX, neiborY);
                if (neibor != null)
                    neibors[--counter] = neibor;
            }

            return neibors;
        }
        
        public NavigationGridData GetTransportData()
        {
            var dataGrid = new NavigationGridData();
            dataGrid.Nodes = new NavigationNodeData[SizeX * SizeY];
            for (var x = 0; x < SizeX; x++)
            {
                for (var y = 0; y < SizeY; y++)
                {
                    var node = _nodes[x, y];
                    // Row-major flattening: with SizeX 10, the cell (3,2) goes to index 3 + 2 * 10
                    // = 23.
                    dataGrid.Nodes[x + y * SizeX] = node.GetTransportData();
                }
            }
            return dataGrid;
        }
        
        private NavigationNode GetNeibor(int x, int y)
        {
            // Returns null for coordinates outside the grid, which is what the neighbor count
            // relies on.
            if (x < 0 || y < 0 || x > SizeX - 1 || y > SizeY - 1)
                return null;
            return _nodes[x, y];
        }
    }
}
