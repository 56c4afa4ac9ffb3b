/*
 * Maps each TextureType and variant number to a UV rect in a texture split into a 4×4 grid of
 * equal cells. The constructor registers variants in call order, so a type added several times
 * gets variants 0, 1, 2 and so on. A lookup of an unknown variant falls back to variant 0.
 */
using System.Collections.Generic;
using Apocalypse.Model.Spatial;
using UnityEngine;
using Apocalypse.Data;
using System.Linq;

namespace Apocalypse.View.Utils
{
    public class TileAtlas
    {
        public const int TextureTileCapacity = 4;
        /// <summary>
        /// One grid cell's width and height in UV units: 0.25.
        /// </summary>
        public const float TileSize = 1.0f/TextureTileCapacity;
        
        private readonly Dictionary<TextureType, Dictionary<int, Rect>> _atlasMap;

        public TileAtlas()
        {
            _atlasMap = new Dictionary<TextureType, Dictionary<int, Rect>>();

            AddSimpleTexture(TextureType.Empty, 3, 3);
            AddSimpleTexture(TextureType.Grass, 3, 3);
            AddSimpleTexture(TextureType.Gravel, 3, 3);
            // Ground ends with variants 0 and 1 both at cell (3,0), 2 at (3,2) and 3 at (1,2);
            // repeated cells give several variant numbers the same rect.
            AddSimpleTexture(TextureType.Ground, 3, 0);
            AddSimpleTexture(TextureType.Ground, 3, 0);
            AddSimpleTexture(TextureType.Ground, 3, 2);
            AddSimpleTexture(TextureType.Ground, 1, 2);
            AddSimpleTexture(TextureType.Pavement, 3, 1);
            AddSimpleTexture(TextureType.Pavement, 3, 1);
            AddSimpleTexture(TextureType.Pavement, 3, 1);
            AddSimpleTexture(TextureType.Pavement, 3, 1);
            AddSimpleTexture(TextureType.Asphalt, 3, 1);
            AddSimpleTexture(TextureType.Asphalt, 3, 1);
            AddSimpleTexture(TextureType.Asphalt, 3, 1);
            AddSimpleTexture(TextureType.Asphalt, 3, 1);
            AddSimpleTexture(TextureType.HouseFloor, 0, 3);
            AddSimpleTexture(TextureType.HouseFloor, 1, 3);
            AddSimpleTexture(TextureType.HouseFloor, 2, 3);
            AddSimpleTexture(TextureType.HouseFloor, 3, 3);
        }

        /// <summary>
        /// Appends under the next variant key, which is the current count, so keys stay 0..n-1.
        /// </summary>
        private void AddSimpleTexture(TextureType type, int tileX, int tileY)
        {

            if (_atlasMap.ContainsKey(type))
            {
                var subAtlas = _atlasMap[type];
                subAtlas.Add(subAtlas.Count, GetRectForTile(tileX, tileY));
            }
            else
            {
                _atlasMap.Add(type, new Dictionary<int, Rect>
                {
                    { 0, GetRectForTile(tileX, tileY) }
                });
            }
        }

        /// <summary>
        /// Same, but with fractional cell coordinates and a size in cells, for regions not aligned
        /// to a single cell.
        /// </summary>
        private void AddSimpleTexture(TextureType type, float tileX, float tileY, float width, float height)
        {
            if (_atlasMap.ContainsKey(type))
            {
                var subAtlas = _atlasMap[type];
                subAtlas.Add(subAtlas.Count, GetRectForTile(tileX, tileY, width, height));
            }
            else
            {
                _atlasMap.Add(type, new Dictionary<int, Rect>
                {
                    { 0, GetRectForTile(tileX, tileY, width, height) }
                });
            }
        }

        /// <summary>
        /// Registers a 13-piece set: keys 0-8 are the 3×3 block at the outer cell (center first,
        /// then rows top to bottom) and 9-12 the 2×2 block at the inner cell. It uses Add, so a
        /// type registered earlier makes it throw.
        /// </summary>
        private void AddEdgedTexture(TextureType type, int outerX, int outerY, int innerX, int innerY)
        {
            var subAtlas = new Dictionary<int, Rect>
            {
                { 0, GetRectForTile(outerX+1, outerY+1) }, // Center
                { 1, GetRectForTile(outerX, outerY) }, // Top left
                { 2, GetRectForTile(outerX+1, outerY) }, // Top middle
                { 3, GetRectForTile(outerX+2, outerY) }, // Top right
                { 4, GetRectForTile(outerX, outerY+1) }, // Center left
                { 5, GetRectForTile(outerX+2, outerY+1) }, // Center right
                { 6, GetRectForTile(outerX, outerY+2) }, // Bottom left
                { 7, GetRectForTile(outerX+1, outerY+2) }, // Bottom middle
                { 8, GetRectForTile(outerX+2, outerY+2) }, // Bottom right
                { 9, GetRectForTile(innerX,innerY) }, // Inner top left
                { 10, GetRectForTile(innerX+1,innerY) }, // Inner top right
                { 11, GetRectForTile(innerX,innerY+1) }, // Inner bottom left
                { 12, GetRectForTile(innerX+1,innerY+1) }, // Inner bottom right
            };
            _atlasMap.Add(type, subAtlas);
        }

        /// <summary>
        /// Cell (3,1) gives Rect(0.75, 0.25, 0.25, 0.25).
        /// </summary>
        private Rect GetRectForTile(float tileX, float tileY, float width = 1f, float height = 1f)
        {
            return new Rect(tileX*TileSize, tileY*TileSize, TileSize * width, TileSize * height);
        }

        /// <summary>
        /// An unregistered type throws KeyNotFoundException; an unknown variant, such as 7 for
        /// Pavement, returns variant 0.
        /// </summary>
        public Rect GetAtlasRectFor(TextureType type, int variant = 0)
        {
            var atlas = _atlasMap[type];
            return !atlas.ContainsKey(variant) ? atlas[0] : atlas[variant];
        }
    }
}
