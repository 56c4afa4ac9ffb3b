using System;

namespace Apocalypse.View.Utils
{
    /// <summary>
    /// The eight neighbours of a cell as bits of its edge variation, TopLeft the highest bit and
    /// BottomRight the lowest, in the bit order of EdgePattern.
    /// </summary>
    [Flags]
    internal enum Neighbours
    {
        None = 0,
        BottomRight = 1 << 0,
        Bottom = 1 << 1,
        BottomLeft = 1 << 2,
        Right = 1 << 3,
        Left = 1 << 4,
        TopRight = 1 << 5,
        Top = 1 << 6,
        TopLeft = 1 << 7
    }
}
