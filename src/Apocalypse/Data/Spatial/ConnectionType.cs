/*
 * Names how a wall end connects; WallMeshGenerator picks addition meshes and end offsets from it.
 */
namespace Apocalypse.Data.Spatial
{
    public enum ConnectionType
    {
        None,
		JointSmall,
		JointMedium,
		JointLarge,
		Endian1,
		Endian2
    }
}
