/*
 * An integer 2D coordinate stored in two private fields that Unity serializes, with read-only
 * accessors and integer arithmetic. The ==, Equals and GetHashCode members all compare or mix the
 * same two fields, so lookups stay consistent with operator comparisons.
 */
using System;
using UnityEngine;

namespace Apocalypse.Data
{
    /// <summary>
    /// A tile or cell coordinate; equal coordinates hash alike, so it serves as a dictionary key.
    /// </summary>
    [Serializable]
    public struct IntVector2 : IEquatable<IntVector2>
    {
        /// <summary>
        /// SerializeField lets Unity store these private fields while callers read them only
        /// through X and Y.
        /// </summary>
        [SerializeField] private int _x;
        [SerializeField] private int _y;

        public IntVector2(int x, int y)
        {
            _x = x;
            _y = y;
        }

        public int X
        {
            get { return _x; }
        }

        public int Y
        {
            get { return _y; }
        }

        public static IntVector2 Zero
        {
            // Zero builds a fresh value on each read, which costs little for a two-int struct.
            get { return new IntVector2(0, 0); }
        }

        /// <summary>
        /// Squared distance, exact in integers: (0, 0) to (3, 4) gives 25.
        /// </summary>
        public static int DistanceSq(IntVector2 a, IntVector2 b)
        {
            var dx = a.X - b.X;
            var dy = a.Y - b.Y;
            return dx * dx + dy * dy;
        }

        /// <summary>
        /// The coordinate moved by (dx, dy), e.g. (2, 3) offset by (1, -1) gives (3, 2).
        /// </summary>
        public IntVector2 Offset(int dx, int dy)
        {
            return new IntVector2(X + dx, Y + dy);
        }

        public static IntVector2 operator +(IntVector2 a, IntVector2 b)
        {
            return new IntVector2(a.X + b.X, a.Y + b.Y);
        }

        public static IntVector2 operator -(IntVector2 a, IntVector2 b)
        {
            return new IntVector2(a.X - b.X, a.Y - b.Y);
        }

        /// <summary>
        /// Both axes are scaled by the same factor: (2, -3) * 2 gives (4, -6).
        /// </summary>
        public static IntVector2 operator *(IntVector2 a, int scale)
        {
            return new IntVector2(a.X * scale, a.Y * scale);
        }

        public static bool operator ==(IntVector2 a, IntVector2 b)
        {
            return a.X == b.X && a.Y == b.Y;
        }

        public static bool operator !=(IntVector2 a, IntVector2 b)
        {
            return !(a == b);
        }

        public bool Equals(IntVector2 other)
        {
            // Equals delegates to ==, so Equals and the operator always give the same answer.
            return this == other;
        }

        public override bool Equals(object obj)
        {
            // A null object or a boxed value of another type returns false instead of throwing.
            return obj is IntVector2 && Equals((IntVector2)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // X is multiplied by 397 and XORed with Y, so (1, 2) hashes to 397 ^ 2 = 399. The
                // unchecked block lets large coordinates wrap instead of throwing in a checked
                // build.
                return (X * 397) ^ Y;
            }
        }

        public override string ToString()
        {
            // The result is formatted as, for example, "(3, 2)".
            return string.Format("({0}, {1})", X, Y);
        }
    }
}
