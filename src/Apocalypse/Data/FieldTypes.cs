namespace Apocalypse.Data
{
    /// <summary>
    /// Cell flags of a CellRegion. They sit from bit 16 up, leaving the low 8 bits of a cell value
    /// for its edge variation, so Exists is the same 65536 that marks a house floor cell.
    /// </summary>
    public static class FieldTypes
    {
        public const int None = 0;
        public const int Exists = 1 << 16;
    }
}
