using System;
using Apocalypse.Data;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.Services;
using UnityEngine;

namespace Apocalypse.Model
{
    /// <summary>
    /// A point or offset on the 2-D world plane, one unit per tile. World X and Y lie on Unity's X
    /// and Z axes, with Unity's Y as height: (3, 4) is Vector3 (3, 0, 4).
    /// </summary>
    [Serializable]
    public struct WorldPosition : IEquatable<WorldPosition>
    {
        [SerializeField] private float _x;
        [SerializeField] private float _y;

        public WorldPosition(float x, float y)
        {
            _x = x;
            _y = y;
        }

        public float X
        {
            get { return _x; }
        }

        public float Y
        {
            get { return _y; }
        }

        public static WorldPosition Zero
        {
            get { return new WorldPosition(0, 0); }
        }

        public float Magnitude
        {
            get { return Mathf.Sqrt(SqrMagnitude); }
        }

        public float SqrMagnitude
        {
            get { return X * X + Y * Y; }
        }

        /// <summary>
        /// Unit-length copy; a zero (or nearly zero) vector stays zero.
        /// </summary>
        public WorldPosition Normalized
        {
            get { return GetNormalized(this); }
        }

        public static WorldPosition GetNormalized(WorldPosition value)
        {
            var magnitude = value.Magnitude;
            return magnitude > 1E-05f ? new WorldPosition(value.X / magnitude, value.Y / magnitude) : Zero;
        }

        /// <summary>
        /// Drops the height: Vector3 (x, y, z) gives (x, z).
        /// </summary>
        public static WorldPosition FromVector3(Vector3 vector)
        {
            return new WorldPosition(vector.x, vector.z);
        }

        public static WorldPosition FromVector2(Vector2 vector)
        {
            return new WorldPosition(vector.x, vector.y);
        }

        public static WorldPosition FromIntVector2(IntVector2 vector)
        {
            return new WorldPosition(vector.X, vector.Y);
        }

        /// <summary>
        /// The direction's unit step scaled by length, e.g. East with 2 gives (2, 0).
        /// </summary>
        public static WorldPosition FromDirection(Direction direction, float length)
        {
            return FromVector2(direction.ToVector2() * length);
        }

        public Vector3 ToVector3()
        {
            return new Vector3(X, 0, Y);
        }

        public Vector2 ToVector2()
        {
            return new Vector2(X, Y);
        }

        /// <summary>
        /// Same axes as ToVector3: (x, 0, y).
        /// </summary>
        public Float3 ToFloat3()
        {
            return new Float3(X, 0, Y);
        }

        /// <summary>
        /// The tile holding the point, rounding down: (2.7, -0.3) is tile (2, -1).
        /// </summary>
        public IntVector2 ToIntVector2()
        {
            return new IntVector2(Mathf.FloorToInt(X), Mathf.FloorToInt(Y));
        }

        /// <summary>
        /// The lower-left corner of the cell holding the point, e.g. (2.7, 1.2) with cell 0.5 gives
        /// (2.5, 1).
        /// </summary>
        public WorldPosition ClampToTile(float cellSize)
        {
            return new WorldPosition(Mathf.Floor(X / cellSize) * cellSize, Mathf.Floor(Y / cellSize) * cellSize);
        }

        /// <summary>
        /// The centre of the cell holding the point, e.g. (2.7, 1.2) with cell 1 gives (2.5, 1.5).
        /// </summary>
        public WorldPosition ClampToTileCenter(float cellSize)
        {
            return ClampToTile(cellSize) + new WorldPosition(cellSize / 2, cellSize / 2);
        }

        /// <summary>
        /// Counterclockwise about the origin, as headings turn: (1, 0) by 90 gives (0, 1).
        /// </summary>
        public WorldPosition GetRotated(float deg)
        {
            var rad = deg * Mathf.Deg2Rad;
            var cos = Mathf.Cos(rad);
            var sin = Mathf.Sin(rad);
            return new WorldPosition(X * cos - Y * sin, X * sin + Y * cos);
        }

        public WorldPosition RotateAround(WorldPosition center, float deg)
        {
            return (this - center).GetRotated(deg) + center;
        }

        public static float Distance(WorldPosition a, WorldPosition b)
        {
            return (a - b).Magnitude;
        }

        public static float DistanceSqr(WorldPosition a, WorldPosition b)
        {
            return (a - b).SqrMagnitude;
        }

        /// <summary>
        /// Inclusive: a point exactly range away is in range.
        /// </summary>
        public static bool IsInRange(WorldPosition a, WorldPosition b, float range)
        {
            return DistanceSqr(a, b) <= range * range;
        }

        /// <summary>
        /// Inclusive at both ends: true when the distance is from minRange through maxRange.
        /// </summary>
        public static bool IsInRange(WorldPosition a, WorldPosition b, float minRange, float maxRange)
        {
            var distanceSqr = DistanceSqr(a, b);
            return distanceSqr >= minRange * minRange && distanceSqr <= maxRange * maxRange;
        }

        /// <summary>
        /// Unclamped, so t outside 0..1 extrapolates.
        /// </summary>
        public static WorldPosition Lerp(WorldPosition a, WorldPosition b, float t)
        {
            return new WorldPosition(a.X + (b.X - a.X) * t, a.Y + (b.Y - a.Y) * t);
        }

        public static float Dot(WorldPosition a, WorldPosition b)
        {
            return a.X * b.X + a.Y * b.Y;
        }

        /// <summary>
        /// The part of vector along onNormal; a zero onNormal gives zero.
        /// </summary>
        public static WorldPosition Project(WorldPosition vector, WorldPosition onNormal)
        {
            var sqrMagnitude = onNormal.SqrMagnitude;
            return sqrMagnitude > Mathf.Epsilon ? onNormal * (Dot(vector, onNormal) / sqrMagnitude) : Zero;
        }

        public static WorldPosition operator +(WorldPosition a, WorldPosition b)
        {
            return new WorldPosition(a.X + b.X, a.Y + b.Y);
        }

        public static WorldPosition operator -(WorldPosition a, WorldPosition b)
        {
            return new WorldPosition(a.X - b.X, a.Y - b.Y);
        }

        public static WorldPosition operator *(WorldPosition a, float scale)
        {
            return new WorldPosition(a.X * scale, a.Y * scale);
        }

        public static WorldPosition operator /(WorldPosition a, float divisor)
        {
            return new WorldPosition(a.X / divisor, a.Y / divisor);
        }

        /// <summary>
        /// Exact comparison of both coordinates.
        /// </summary>
        public static bool operator ==(WorldPosition a, WorldPosition b)
        {
            return a.X == b.X && a.Y == b.Y;
        }

        public static bool operator !=(WorldPosition a, WorldPosition b)
        {
            return !(a == b);
        }

        public bool Equals(WorldPosition other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return obj is WorldPosition && Equals((WorldPosition)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return (X.GetHashCode() * 397) ^ Y.GetHashCode();
            }
        }

        public override string ToString()
        {
            return string.Format("({0}, {1})", X, Y);
        }
    }
}
