/*
 * Position of a wall piece within a run: single, start, middle or end.
 */
namespace Apocalypse.Data.Spatial
{
    public enum WallSubtype
    {
        Single = 0,
        Start = 1,
        Middle = 2,
        End = 3
    }
}
