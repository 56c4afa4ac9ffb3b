/*
 * Bit flags for what a navigation point blocks; each is a power of two, so several can be combined
 * in one value.
 */
using System;

namespace Apocalypse.Data.Spatial
{
    [Flags]
    public enum NavPointFlags
    {
        MoveBlocker = 1,
        PlacementBlocker = 2,
        BulletBlocker = 4,
        ViewBlocker = 8,
        
        DoorMoveBlocker = 16,
        WallMoveBlocker = 32
    }
}
