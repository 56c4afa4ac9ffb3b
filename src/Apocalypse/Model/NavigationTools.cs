/*
 * Converts between world positions and grid cells using the area origin and resolution held by
 * NavigationInfo.
 */
using Apocalypse.Services;
using Apocalypse.Data;
using Apocalypse.Navigation;

namespace Apocalypse.Model
{
    public class NavigationTools
    {
        private readonly NavigationInfo _info;

        public NavigationTools(NavigationInfo info)
        {
            _info = info;
        }

        public Navigation.Core.GridPos WorldPositionToGridPos(WorldPosition worldPosition)
        {
            // The offset from the area's minimum corner is scaled and then truncated. With XMin 0
            // and 2 nodes per unit, X 3.7 gives 7.4 and cell 7; because truncation goes toward
            // zero, a point slightly below the minimum also maps to cell 0.
            var gridPosX = (int) ((worldPosition.X - _info.WorldRect.XMin) * _info.GridNodesPerUnit);
            var gridPosY = (int) ((worldPosition.Y - _info.WorldRect.YMin) * _info.GridNodesPerUnit);
            return new Navigation.Core.GridPos(gridPosX, gridPosY);
        }

        public WorldPosition GridToWorldPosition(int x, int y)
        {
            // Gives the cell centre: cell 7 at 2 nodes per unit gives 3.5 + 0.25 = 3.75.
            return new WorldPosition(
                x / (float) _info.GridNodesPerUnit + _info.WorldRect.XMin + _info.HalfGridNodeSize,
                y / (float) _info.GridNodesPerUnit + _info.WorldRect.YMin + _info.HalfGridNodeSize);
        }

        public WorldPosition GridEdgeToWorldPosition(int x, int y)
        {
            // Gives the cell's minimum corner instead of its centre, e.g. 3.5 for cell 7.
            return new WorldPosition(
                x / (float) _info.GridNodesPerUnit + _info.WorldRect.XMin,
                y / (float) _info.GridNodesPerUnit + _info.WorldRect.YMin);
        }

        public WorldPosition ClampPosition(WorldPosition value)
        {
            // Snaps a position to the centre of its cell.
            Navigation.Core.GridPos gridPos = WorldPositionToGridPos(value);
            return GridToWorldPosition(gridPos.X, gridPos.Y);
        }
    }
}
