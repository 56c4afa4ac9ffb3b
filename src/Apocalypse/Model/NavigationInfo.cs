/*
 * Holds the grid resolution and the world area the grid covers; SetNavigationArea derives the grid
 * size from them.
 */
using Apocalypse.Data;
using Apocalypse.Setup.Settings;

namespace Apocalypse.Model
{
    public class NavigationInfo
    {
        public readonly int GridNodesPerUnit;
        public readonly float HalfGridNodeSize;

        public NavigationInfo(NavigationSettings settings)
        {
            GridNodesPerUnit = settings.GridNodesPerUnit;
            // Half of one node's world width, e.g. 0.25 at 2 nodes per unit.
            HalfGridNodeSize = 1f / GridNodesPerUnit / 2;
        }

        public WorldRect WorldRect { get; private set; }
        public IntVector2 GridSize { get; private set; }

        public void SetNavigationArea(WorldRect worldRect)
        {
            WorldRect = worldRect;
            // Each side is rounded up to whole world units and then multiplied, e.g. a width of
            // 10.3 at 2 nodes per unit gives 11 × 2 = 22 nodes.
            var gridSizeX = GridNodesPerUnit * (int) System.Math.Ceiling(WorldRect.SizeX);
            var gridSizeY = GridNodesPerUnit * (int) System.Math.Ceiling(WorldRect.SizeY);
            GridSize = new IntVector2(gridSizeX, gridSizeY);
        }
    }
}
