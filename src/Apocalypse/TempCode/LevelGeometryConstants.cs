/*
 * Tile and light-sampling dimensions for level geometry, along with values derived from them.
 */
using UnityEngine;

namespace Apocalypse.TempCode
{
    public class LevelGeometryConstants
    {
        public const float TileHeight = 1f;
        public const float TileSize = 1f;

        public const int LightVerteciesPerMeter = 4;
        /// <summary>
        /// Spacing between light vertices; with 4 vertices per meter it is 0.25.
        /// </summary>
        public const float LightningStep = 1.0f / LightVerteciesPerMeter;
        
        public static float TileSizeHalf => TileSize / 2f;
        /// <summary>
        /// Shifts by minus half a tile on x and z; with TileSize 1 this gives (-0.5, 0, -0.5).
        /// </summary>
        public static Vector3 TileOriginOffset => new Vector3(-TileSizeHalf, 0f, -TileSizeHalf);
    }
}
