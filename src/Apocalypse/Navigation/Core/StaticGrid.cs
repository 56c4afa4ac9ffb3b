/*
 * Builds a fixed-size grid of Node objects in a jagged array indexed [x][y], with every node
 * created up front with no flags. The lookups are bounds-checked: GetNodeAt returns null outside
 * the grid, and IsWalkableAt returns false there. Inside the grid a node is walkable when its
 * flags do not match the base grid's filter flags. Reset visits every node, and neighbor search is
 * the base implementation.
 */
using System.Collections.Generic;
using Apocalypse.Data.Spatial;

namespace Apocalypse.Navigation.Core
{
    public class StaticGrid : BaseGrid
    {
        /// <summary>
        /// Outer index is x (column), inner index is y.
        /// </summary>
        private Node[][] _nodes;

        public StaticGrid(int iWidth, int iHeight)
        {
            Width = iWidth;
            Height = iHeight;
            // GridRect uses inclusive maximums, so a width of 10 gives MaxX 9.
            GridRect = new GridRect(0, 0, iWidth - 1, iHeight - 1);

            _nodes = BuildNodes(iWidth, iHeight);
        }

        #region Properties

        public IEnumerable<Node> Nodes
        {
            get
            {
                // Yields nodes column by column: all y for x = 0, then for x = 1, and so on.
                foreach (var nodeRow in _nodes)
                    foreach (var node in nodeRow)
                        yield return node;
            }
        }

        public sealed override int Width { get; protected set; }

        public sealed override int Height { get; protected set; }

        #endregion

        #region Overriden methods
        
        private Node[][] BuildNodes(int iWidth, int iHeight)
        {
            var lResult = new Node[iWidth][];
            for (var x = 0; x < iWidth; x++)
            {
                lResult[x] = new Node[iHeight];
                for (var y = 0; y < iHeight; y++)
                {
                    lResult[x][y] = new Node(x, y, NavPointFlags.None);
                }
            }
            return lResult;
        }
        
        public override Node GetNodeAt(int x, int y)
        {
            // Out-of-range coordinates return null instead of throwing.
            if (x < GridRect.MinX || x > GridRect.MaxX
                                  || y < GridRect.MinY || y > GridRect.MaxY)
                return null;

            return _nodes[x][y];
        }

        public override Node GetNodeAt(GridPos pos)
        {
            return GetNodeAt(pos.X, pos.Y);
        }
        
        public override bool IsWalkableAt(GridPos pos)
        {
            return IsWalkableAt(pos.X, pos.Y);
        }


        public override bool IsWalkableAt(int x, int y)
        {
            // The bounds check runs first and short-circuits, so the array is never indexed
            // outside the grid.
            return IsInside(x, y) && _nodes[x][y].Flags.NotMatch(_filterFlags);
        }


        /// <summary> Проверяет находится ли точка внутри сетки </summary>
        protected bool IsInside(int iX, int iY)
        {
            return iX >= 0 && iX < Width && iY >= 0 && iY < Height;
        }
        protected bool IsInside(GridPos iPos)
        {
            return IsInside(iPos.X, iPos.Y);
        }
        
        /// <summary>
        /// Hard and slow reset for static grid (resets all nodes)
        /// </summary>
        public override void Reset()
        {
            // Touches every node, so the cost grows with Width times Height.
            for (var x = 0; x < Width; x++)
            {
                for (var y = 0; y < Height; y++)
                {
                    _nodes[x][y].Reset();
                }
            }
        }

        public override List<Node> GetNeighbors(Node node, bool crossCorners, bool crossAdjacentPoint)
        {
            // Passes straight to the base implementation with the same arguments.
            var result = base.GetNeighbors(node, crossCorners, crossAdjacentPoint);
            return result;
        }

        #endregion
    }
}
