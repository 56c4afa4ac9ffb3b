using System;
using Apocalypse.View.Utils;
using UnityEngine;

namespace Apocalypse.Model.Config
{
    /// <summary>
    /// Tile textures of one texture type and decoration: per edge type, the atlas variations to
    /// pick from.
    /// </summary>
    [Serializable]
    public class TileTextureConfig
    {
        public TextureType Type;
        public DecorationType Decor;
        public EdgeConfig[] Edges = new EdgeConfig[0];

        public override string ToString()
        {
            return $"{Type}/{Decor}";
        }

        [Serializable]
        public class EdgeConfig
        {
            public EdgeType Edge;
            /// <summary>
            /// Rotation added when the textures of another edge of the same group are reused.
            /// </summary>
            public float Rotation;
            /// <summary>
            /// Rotation of the source art itself.
            /// </summary>
            public float SourceRotation;
            public TextureData[] Textures = new TextureData[0];

            public override string ToString()
            {
                return Edge.ToString();
            }
        }

        [Serializable]
        public class TextureData
        {
            public int AtlasIndex;
            public Rect AtlasRect;
        }
    }
}
