/*
 * Holds the serializable settings for building a level from a bitmap: the source texture,
 * colour-to-structure bindings, a page size that defaults to 10, and one colour per surface kind.
 * Each colour default is built by BitmapGenerator.ParseIntColor from three integer channels.
 */
using System;
using Apocalypse.Data.Spatial;
using UnityEngine;

namespace Apocalypse.Services.LevelGen.Instance
{
    [Serializable]
    public class BitmapGeneratorSettings
    {
        public Texture2D MapTexture;
        /// <summary>
        /// Each binding pairs one Color with one StructureId string, and no code here checks that
        /// the colours are unique.
        /// </summary>
        public StructureBinding[] Structures;

        public int PageSize = 10;

        public Color AsphaltColor = BitmapGenerator.ParseIntColor(204, 204, 204);
        public Color DoorColor = BitmapGenerator.ParseIntColor(255, 204, 102);
        public Color GrassColor = BitmapGenerator.ParseIntColor(102, 255, 153);
        public Color HouseFloorColor = BitmapGenerator.ParseIntColor(255, 255, 0);
        public Color IndestructibleWallColor = BitmapGenerator.ParseIntColor(254, 122, 122);
        public Color RegularWallColor = BitmapGenerator.ParseIntColor(122, 122, 122);
        public Color WindowColor = BitmapGenerator.ParseIntColor(153, 255, 255);

        [Serializable]
        public class StructureBinding
        {
            public Color Color;
            public string StructureId;
        }
    }
}
