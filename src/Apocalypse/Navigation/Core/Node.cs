using Apocalypse.Data.Spatial;

namespace Apocalypse.Navigation.Core
{
    /// <summary>
    /// A cell of a BaseGrid: its position and the navigation flags that may block it.
    /// </summary>
    public class Node
    {
        public Node(int x, int y, NavPointFlags flags)
        {
            X = x;
            Y = y;
            Flags = flags;
        }

        public int X { get; private set; }

        public int Y { get; private set; }

        public NavPointFlags Flags { get; set; }

        /// <summary>
        /// Clears the flags, leaving the cell walkable for every filter.
        /// </summary>
        public void Reset()
        {
            Flags = 0;
        }
    }
}
