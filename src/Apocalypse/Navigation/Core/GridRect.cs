namespace Apocalypse.Navigation.Core
{
    /// <summary>
    /// Inclusive cell bounds of a grid: a 10x5 grid is MinX 0, MaxX 9, MinY 0, MaxY 4.
    /// </summary>
    public class GridRect
    {
        public int MinX;
        public int MinY;
        public int MaxX;
        public int MaxY;

        public GridRect()
        {
        }

        public GridRect(int minX, int minY, int maxX, int maxY)
        {
            MinX = minX;
            MinY = minY;
            MaxX = maxX;
            MaxY = maxY;
        }

        public GridRect(GridRect that) : this(that.MinX, that.MinY, that.MaxX, that.MaxY)
        {
        }
    }
}
