namespace Apocalypse.Data
{
    /// <summary>
    /// A 2-D array whose indices wrap around both edges, so a 4x4 array reads [-1, 4] as [3, 0].
    /// </summary>
    public class WrappingArray2D<T>
    {
        private readonly T[,] _data;

        public WrappingArray2D(int width, int height)
        {
            _data = new T[width, height];
        }

        public int Width
        {
            get { return _data.GetLength(0); }
        }

        public int Height
        {
            get { return _data.GetLength(1); }
        }

        public T this[int x, int y]
        {
            get { return _data[Wrap(x, Width), Wrap(y, Height)]; }
            set { _data[Wrap(x, Width), Wrap(y, Height)] = value; }
        }

        private static int Wrap(int index, int size)
        {
            var wrapped = index % size;
            return wrapped < 0 ? wrapped + size : wrapped;
        }
    }
}
