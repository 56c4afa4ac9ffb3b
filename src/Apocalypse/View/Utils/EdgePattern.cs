/*
 * Edge patterns stored as eight-bit masks, with the binary form shown beside each value. Any is
 * zero, and Cross sets all eight bits.
 */
namespace Apocalypse.View.Utils
{
    internal enum EdgePattern
    {
        Any = 0,

        Cross = 0xFF, // 1111 1111

        /// <summary>
        /// Each inner corner pattern clears exactly one bit.
        /// </summary>
        TopLeftIn     = 0x7F, // 0111 1111
        TopRightIn    = 0xDF, // 1101 1111
        BottomLeftIn  = 0xFB, // 1111 1011
        BottomRightIn = 0xFE, // 1111 1110

        /// <summary>
        /// Each diagonal pattern clears two bits.
        /// </summary>
        DiagAsc       = 0x7E, // 0111 1110
        DiagDesc      = 0xDB, // 1101 1011

        /// <summary>
        /// Each side pattern clears three bits.
        /// </summary>
        Top           = 0xF8, // 1111 1000
        Bottom        = 0x1F, // 0001 1111
        Left          = 0xD6, // 1101 0110
        Right         = 0x6B, // 0110 1011
        
        /// <summary>
        /// Each outer corner pattern sets only three bits.
        /// </summary>
        TopLeft       = 0xD0, // 1101 0000
        TopRight      = 0x68, // 0110 1000
        BottomLeft    = 0x16, // 0001 0110
        BottomRight   = 0x0B, // 0000 1011
    }
}
