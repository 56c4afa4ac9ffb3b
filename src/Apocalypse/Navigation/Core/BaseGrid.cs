/*
 * Abstract grid base that supplies 8-way neighbour lookup for pathfinding, while subclasses
 * provide size, node storage, walkability and reset. GetNeighbors first probes the four side cells
 * and records which are walkable. It then lets that record, together with the corner flags, decide
 * which diagonal cells may even be probed. Traversal filter flags are stored through
 * SetTraverseFlags in a protected field that subclasses can read.
 */
using System.Collections.Generic;
using Apocalypse.Data.Spatial;

namespace Apocalypse.Navigation.Core
{
    /// <summary>
    /// The abstract class of grid
    /// </summary>
    public abstract class BaseGrid
    {
        protected NavPointFlags _filterFlags;
        /// <summary>
        /// Side order is (0,-1), (1,0), (0,1), (-1,0); GetNeighbors indexes matrix by this order,
        /// so reordering breaks the diagonal rules.
        /// </summary>
        private static readonly GridPos[] OffsetsSides =
        {
            new GridPos(0, -1),
            new GridPos(1, 0), 
            new GridPos(0, 1),
            new GridPos(-1, 0), 
        };

        /// <summary>
        /// Diagonal i sits between sides i-1 and i (wrapping, so diagonal 0 sits between sides 3
        /// and 0), which is what the diagMatrix formulas rely on.
        /// </summary>
        private static readonly GridPos[] OffsetsDiag =
        {
            new GridPos(-1, -1),
            new GridPos(1, -1),
            new GridPos(1, 1),
            new GridPos(-1, 1)
        };
        public abstract int Width { get; protected set; }
        public abstract int Height { get; protected set; }

        //Создает пустую сетку 
        protected BaseGrid()
        {
            this.GridRect = new GridRect();
        }

        //Копирует настройки другой сетки. 
        protected BaseGrid(BaseGrid that)
        {
            // Gets its own GridRect built from the source's, not a shared reference.
            this.GridRect = new GridRect(that.GridRect);

            Width = that.Width;
            Height = that.Height;
        }

        public GridRect GridRect { get; protected set; }

        public abstract Node GetNodeAt(int x, int y);

        public abstract Node GetNodeAt(GridPos pos);

        public abstract bool IsWalkableAt(int x, int y);
        public abstract bool IsWalkableAt(GridPos pos);

        public abstract void Reset();

        //Returns [Node] Objects
        public virtual List<Node> GetNeighbors(Node node, bool crossCorners, bool crossAdjacentPoint)
        {
            int x = node.X;
            int y = node.Y;

            var neighbors = new List<Node>();
            // matrix[i] is true when side i was walkable; diagMatrix[i] marks diagonals allowed to
            // be probed.
            var matrix = new bool[OffsetsSides.Length];
            var diagMatrix = new bool[OffsetsDiag.Length];

            // ↑ →↓ ←
            for (var iSide = 0; iSide < OffsetsSides.Length; iSide++)
            {
                var offsetSide = OffsetsSides[iSide];
                var pos = new GridPos(x + offsetSide.X, y + offsetSide.Y);
                if (IsWalkableAt(pos))
                {
                    neighbors.Add(GetNodeAt(pos));
                    matrix[iSide] = true;
                }
            }

            // With both flags set, every diagonal is a candidate even if both flanking sides are
            // blocked; walkability is still checked below.
            if (crossCorners && crossAdjacentPoint) //We have 4 true now 
            {
                for (int i = 0; i < diagMatrix.Length; i++)
                {
                    diagMatrix[i] = true;
                }
            }
            else if (crossCorners) //Корнер
            {
                // At least one flanking side must be open: for node (5,5) with (4,5) walkable and
                // (5,4) blocked, (4,4) is still probed.
                diagMatrix[0] = matrix[3] || matrix[0]; // ↖
                diagMatrix[1] = matrix[0] || matrix[1]; // ↗
                diagMatrix[2] = matrix[1] || matrix[2]; // ↘
                diagMatrix[3] = matrix[2] || matrix[3]; // ↙
            }
            else
            {
                // Both flanking sides must be open, so no corner is cut; crossAdjacentPoint alone
                // without crossCorners also lands here.
                diagMatrix[0] = matrix[3] && matrix[0]; // ↖
                diagMatrix[1] = matrix[0] && matrix[1]; // ↗
                diagMatrix[2] = matrix[1] && matrix[2]; // ↘
                diagMatrix[3] = matrix[2] && matrix[3]; // ↙
            }

            // ↖ ↗ ↘↙
            for (var iDiag = 0; iDiag < OffsetsDiag.Length; iDiag++)
            {
                var offsetDiag = OffsetsDiag[iDiag];
                var pos = new GridPos(x + offsetDiag.X, y + offsetDiag.Y);
                if (diagMatrix[iDiag] && IsWalkableAt(pos))
                {
                    neighbors.Add(GetNodeAt(pos));
                }
            }

            // Fresh list each call: walkable sides first, then allowed diagonals, at most eight
            // nodes.
            return neighbors;
        }

        public void SetTraverseFlags(NavPointFlags filterFlags)
        {
            _filterFlags = filterFlags;
        }
    }
}
