/*
 * A navigation grid cell whose equality and hashing use the same X and Y fields. Unlike
 * IntVector2, its fields are public and writable.
 */
using System;

namespace Apocalypse.Navigation.Core
{
    /// <summary>
    /// A cell of the navigation grid; equal cells hash alike, so it serves as a dictionary key.
    /// </summary>
    public struct GridPos : IEquatable<GridPos>
    {
        /// <summary>
        /// These fields are public and mutable, but copies stored as dictionary keys are not
        /// affected by changes to the caller's copy.
        /// </summary>
        public int X;
        public int Y;

        public GridPos(int x, int y)
        {
            X = x;
            Y = y;
        }

        public static bool operator ==(GridPos a, GridPos b)
        {
            return a.X == b.X && a.Y == b.Y;
        }

        public static bool operator !=(GridPos a, GridPos b)
        {
            return !(a == b);
        }

        public bool Equals(GridPos other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return obj is GridPos && Equals((GridPos)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // X is multiplied by 397 and XORed with Y, so cell [1, 2] hashes to 399.
                return (X * 397) ^ Y;
            }
        }

        public override string ToString()
        {
            // The result is formatted as, for example, "[3, 2]".
            return string.Format("[{0}, {1}]", X, Y);
        }
    }
}
