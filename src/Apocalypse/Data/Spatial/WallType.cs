/*
 * Kinds of wall; for connection pieces WallMeshGenerator substitutes door and window types with
 * thick or thin walls.
 */
namespace Apocalypse.Data.Spatial
{
    public enum WallType
    {
        Default,
        ThickOuter,
        ThickInner,
        ThinInner,
        Window,
        Door,
        DoorInner
    }
}
