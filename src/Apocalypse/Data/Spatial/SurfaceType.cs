/*
 * Lists the surface kinds used for SurfaceData.Type, with Unknown as the last entry.
 */
namespace Apocalypse.Data.Spatial
{
    public enum SurfaceType
    {
        HouseFloor,
        Ground,
        Grass,
        Gravel,
        Asphalt,
        Pavement,
        Concrete,
        Unknown
    }
}
