/*
 * Converts between the four grid directions and their vector, opposite, normal and heading forms,
 * and picks directions from offsets, rectangles and random sources. Fixed lookup tables built in
 * the static constructor answer most conversions. Heading math works through DirectionToHeading,
 * whose order East, North, West, South makes index times 90 degrees a counterclockwise angle from
 * East. Rotation steps through that same array, so its order defines clockwise here.
 */
using System;
using Apocalypse.Model.Entity;
using System.Collections.Generic;
using UnityEngine;
using Apocalypse.Data;
using Apocalypse.Model;

namespace Apocalypse.Services
{
    public static class DirectionExtensions
    {
        /// <summary>
        /// Unit grid steps per direction, with North as +Y and East as +X. Looking up any value
        /// other than the four filled in throws KeyNotFoundException, and this holds for every
        /// table here.
        /// </summary>
        private static readonly Dictionary<Direction, IntVector2> Transform = new Dictionary<Direction, IntVector2>();
        private static readonly Dictionary<Direction, Vector2> TransformFloat = new Dictionary<Direction, Vector2>();
        private static readonly Dictionary<Direction, Direction> Opposite = new Dictionary<Direction, Direction>();
        /// <summary>
        /// Maps each direction to the one 90 degrees counterclockwise from it, matching ToNormal
        /// with leftHandSide true: North (0,1) gives (-1,0), which is West.
        /// </summary>
        private static readonly Dictionary<Direction, Direction> LeftNormal = new Dictionary<Direction, Direction> {
            { Direction.North, Direction.West },
            { Direction.East, Direction.North },
            { Direction.South, Direction.East },
            { Direction.West, Direction.South },
        };

        public static readonly Direction[] Directions = new[] { Direction.North, Direction.South, Direction.West, Direction.East };
        public static readonly Direction[] DirectionToHeading = new[] { Direction.East, Direction.North, Direction.West, Direction.South };
        public const Direction Zero = Direction.East;

        static DirectionExtensions()
        {
            Transform.Add(Direction.North, new IntVector2(0, 1));
            Transform.Add(Direction.East, new IntVector2(1, 0));
            Transform.Add(Direction.South, new IntVector2(0, -1));
            Transform.Add(Direction.West, new IntVector2(-1, 0));

            TransformFloat.Add(Direction.North, new Vector2(0, 1));
            TransformFloat.Add(Direction.East, new Vector2(1, 0));
            TransformFloat.Add(Direction.South, new Vector2(0, -1));
            TransformFloat.Add(Direction.West, new Vector2(-1, 0));

            Opposite.Add(Direction.North, Direction.South);
            Opposite.Add(Direction.East, Direction.West);
            Opposite.Add(Direction.South, Direction.North);
            Opposite.Add(Direction.West, Direction.East);
        }

        public static IntVector2 ToIntVector2(this Direction dir)
        {
            return Transform[dir];
        }

        public static Vector2 ToVector2(this Direction dir)
        {
            return TransformFloat[dir];
        }

        public static Direction ToOpposite(this Direction dir)
        {
            return Opposite[dir];
        }

        public static float ToHeading(this Direction dir)
        {
            // Indexes DirectionToHeading with the enum's integer value, then scales the integer
            // value of the entry found there by 90. The result therefore depends on how Direction
            // numbers its members, and it is always a multiple of 90.
            return ((int)DirectionToHeading[(int)dir]) * 360f / DirectionToHeading.Length;
        }

        public static Direction FromHeading(float heading)
        {
            // Folds any heading into [0, 360): for example -90 becomes 270, and 450 becomes 90.
            heading %= 360f;
            heading = heading < 0f ? 360f + heading : heading;

            // Rounds to the nearest quarter and wraps 4 back to 0. A heading of 100 gives 1.11, so
            // North; 350 gives 3.89, which rounds to 4 and wraps to 0, so East.
            float degForOne = 360f / (DirectionToHeading.Length);
            return DirectionToHeading[Mathf.RoundToInt(heading / degForOne) % DirectionToHeading.Length];
        }

        // produce direction of offset from center
        public static Direction FromCenterOffset(WorldPosition offset)
        {
            // Compares absolute components, so a tie such as (2, -2) falls to the vertical branch
            // and yields South, while (-3, 1) yields West.
            var correctedOffset = new WorldPosition(Mathf.Abs(offset.X), Mathf.Abs(offset.Y));
            var normalized = offset.Normalized;

            return correctedOffset.X > correctedOffset.Y 
                ? normalized.X < 0 ? Direction.West : Direction.East
                : normalized.Y < 0 ? Direction.South : Direction.North;
        }

        // produce direction to position FROM rectangle
        public static Direction FromRectPoint(WorldRect rect, WorldPosition position)
        {
            // Clamping first keeps each axis of the offset within [-0.5, 0.5], and dividing by
            // size makes long and short sides count equally. In a 10 by 2 rect, a point at XMin+7,
            // YMax maps to (0.2, 0.5), which gives North.
            position = rect.ClampPoint(position);

            var offset = new WorldPosition((position.X - rect.XMin) / rect.SizeX - .5f,
                                           (position.Y - rect.YMin) / rect.SizeY - .5f);
            return FromCenterOffset(offset);
        }

        public static IntVector2 ToNormal(this Direction dir, bool leftHandSide = true)
        {
            var result = Transform[dir];
            // Rotates the step vector by 90 degrees, using (-y, x) for the left side and (y, -x)
            // for the right. East (1,0) therefore gives (0,1), North, or (0,-1), South.
            return leftHandSide
                       ? new IntVector2(-result.Y, result.X)
                       : new IntVector2(result.Y, -result.X);
        }

        public static Direction GenerateRandom(System.Random random)
        {
            return Directions[random.Next(0, Directions.Length)];
        }

        public static IEnumerable<Direction> EnumerateRandom(System.Random random)
        {
            var dir = GenerateRandom(random);
            for (var i = 0; i < Directions.Length; i++)
            {
                yield return dir;
                dir = dir.RotateClockwise();
            }
        }

        public static Direction ToLeftNormal(this Direction dir)
        {
            return LeftNormal[dir];
        }

        public static Direction ToRightNormal(this Direction dir)
        {
            return LeftNormal[dir.ToOpposite()];
        }

        public static bool IsParallelTo(this Direction self, Direction dir)
        {
            return self == dir || self.ToOpposite() == dir;
        }

        public static bool IsPerpendecularTo(this Direction self, Direction dir)
        {
            return self.ToLeftNormal() == dir || self.ToOpposite().ToLeftNormal() == dir;
        }

        public static Direction RotateClockwise(this Direction self)
        {
            // Steps one slot back in DirectionToHeading. The length is added before the modulo so
            // that index 0 wraps to 3: East becomes South, and North becomes East.
            var index = ((DirectionToHeading.Length + Array.IndexOf(DirectionToHeading, self) - 1) %
                         DirectionToHeading.Length);
            return DirectionToHeading[index];
        }

        public static Direction Rotate(this Direction self, float deg)
        {
            // Snaps to the nearest of the four directions, so a rotation of less than 45 degrees
            // either way returns the starting direction.
            var heading = self.ToHeading();
            heading += deg;
            return DirectionExtensions.FromHeading(heading);
        }
    }
}
