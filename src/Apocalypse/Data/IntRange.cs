using System;

namespace Apocalypse.Data
{
    /// <summary>
    /// A span of whole numbers from From to To, e.g. a weapon's damage 10 to 15.
    /// </summary>
    [Serializable]
    public struct IntRange
    {
        public int From;
        public int To;

        public IntRange(int value) : this(value, value)
        {
        }

        public IntRange(int from, int to)
        {
            From = from;
            To = to;
        }

        /// <summary>
        /// The average of both ends, not rounded: 10 to 15 gives 12.5.
        /// </summary>
        public float Middle
        {
            get { return (From + To) / 2f; }
        }

        /// <summary>
        /// To minus From: 2 to 6 gives 4.
        /// </summary>
        public int Length
        {
            get { return To - From; }
        }

        public override string ToString()
        {
            return string.Format("[{0}..{1}]", From, To);
        }
    }
}
