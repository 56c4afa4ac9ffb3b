using System;

namespace Apocalypse.Settings.Prefabs
{
    /// <summary>
    /// View side of a structure: its skin, footprint (Width x Depth), blocking footprint, offsets,
    /// comma-separated generator categories and placement ruleset id.
    /// </summary>
    [Serializable]
    public class StructureViewConfig
    {
        public string StructureId;
        public string SkinId;
        public float Width = 1f;
        public float Depth = 1f;
        public float OffsetX;
        public float OffsetY;
        public float BlockWidth = 1f;
        public float BlockDepth = 1f;
        public float BlockOffsetX;
        public float BlockOffsetY;
        public string Category = string.Empty;
        public string Ruleset = string.Empty;
    }
}
