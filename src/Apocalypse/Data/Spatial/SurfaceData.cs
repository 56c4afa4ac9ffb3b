/*
 * Serializable surface description for one cell: its type, speed modifier, texture, edge and
 * decoration, plus a variation index and a facing direction.
 */
using System;
using Apocalypse.Services;
using Apocalypse.View.Utils;

namespace Apocalypse.Data.Spatial
{
    [Serializable]
    public struct SurfaceData
    {
        public SurfaceType Type;
        public float SpeedMod;
        public TextureType Texture;
        public EdgeType EdgeType;
        public DecorationType Decor;
        public int Variation;
        public Direction Orientation;
    }
}
