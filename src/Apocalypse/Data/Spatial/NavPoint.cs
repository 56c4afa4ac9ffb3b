/*
 * Defines bit flags for what a navigation point blocks or is, with helpers that test, set and
 * clear those bits. Callers combine several flags into one mask and test them together.
 */
using System;

namespace Apocalypse.Data.Spatial
{
    [Flags]
    public enum NavPointFlags
    {
        None            = 0,
        MoveBlocker     = 1 << 0,
        PlacementBlocker= 1 << 1,
        ViewBlocker     = 1 << 2,
        BulletBlocker   = 1 << 3,
        FootstepBlocker = 1 << 4,   
        FootstepOverride= 1 << 5,   
        Reserved2       = 1 << 6,
        Reserved3       = 1 << 7,
        LavaFloor       = 1 << 8,
        DoorMoveBlocker = 1 << 9,
        WallMoveBlocker = 1 << 10,
        /// <summary>
        /// These aliases reuse existing bits, so BigObject and WallMoveBlocker, for example, are
        /// the same value and test the same way.
        /// </summary>
        UnwalkableArea = MoveBlocker, MovementBlocker = MoveBlocker, BigObject = WallMoveBlocker, NoCollider = DoorMoveBlocker, CanNotSpawnUnitOptimized = PlacementBlocker,
    }

    public static class NavPointFlagsExt
    {
        public static bool Match(this NavPointFlags flags, NavPointFlags mask)
        {
            // True only when every bit of mask is set; an empty mask (None) always matches.
            // NotMatch instead needs none of the bits set, so it is not the negation of Match for
            // a mask with several bits.
            return (flags & mask) == mask;
        }

        public static bool NotMatch(this NavPointFlags flags, NavPointFlags mask)
        {
            return (flags & mask) == 0;
        }

        public static NavPointFlags Combine(this NavPointFlags flags, NavPointFlags toAdd)
        {
            return flags | toAdd;
        }

        public static NavPointFlags Exclude(this NavPointFlags flags, NavPointFlags toRemove)
        {
            return flags & ~toRemove;
        }
    }
}
