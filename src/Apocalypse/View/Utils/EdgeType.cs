namespace Apocalypse.View.Utils
{
    /// <summary>
    /// How a floor tile meets its neighbours, chosen from the texture set of its type. Values fit
    /// the low 8 bits of a CellRegion cell (EdgedTexturesUtil.VariationMask); 0 is None.
    /// </summary>
    public enum EdgeType
    {
        None = 0,
        /// <summary>
        /// Kept as set: edge detection leaves these tiles alone.
        /// </summary>
        Uniform,
        Cross,
        Horizontal,
        Vertical,
        Top,
        Bottom,
        Left,
        Right,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        TopLeftIn,
        TopRightIn,
        BottomLeftIn,
        BottomRightIn,
    }
}
