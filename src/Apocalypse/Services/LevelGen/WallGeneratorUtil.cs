using System.Collections.Generic;
using System.Linq;
using Apocalypse.Data;
using Apocalypse.Data.Spatial;

namespace Apocalypse.Services.LevelGen
{
	/// <summary>
	/// Joins the walls of a house after generation: which walls touch at each end and the joint
	/// type there, the place of each segment in its run, and the ends of inner walls at the outer
	/// walls. The joint types decide how far WallMeshGenerator stretches or shortens each end.
	/// </summary>
	public static class WallGeneratorUtil
	{
		/// <summary>
		/// Sets ConnectedWalls and the left (start) and right (end) connection types of every wall,
		/// against the other walls of the same array only.
		/// </summary>
		public static void ProcessWallConnections(WallData[] walls)
		{
			if (walls == null)
			{
				return;
			}

			var byPoint = BuildPointIndex(walls);
			foreach (var wall in walls)
			{
				var start = wall.GetStartCoordinates().ToIntVector2();
				var end = wall.GetEndCoordinates().ToIntVector2();
				wall.ConnectedWalls = byPoint[start].Concat(byPoint[end]).Where(other => other != wall).Distinct().ToArray();
				wall.LeftConnectionType = wall.IsOutside
					? GetOutsideConnection(wall, byPoint[start], true)
					: GetInsideConnection(wall, start, byPoint[start]);
				wall.RightConnectionType = wall.IsOutside
					? GetOutsideConnection(wall, byPoint[end], false)
					: GetInsideConnection(wall, end, byPoint[end]);
			}
		}

		/// <summary>
		/// A run is a line of walls of one type and direction, end to start: its first segment
		/// is Start, its last End, the others Middle; a segment alone is Single.
		/// </summary>
		public static void ProcessWallSubTypes(WallData[] walls)
		{
			if (walls == null)
			{
				return;
			}

			var byPoint = BuildPointIndex(walls);
			foreach (var wall in walls)
			{
				var start = wall.GetStartCoordinates().ToIntVector2();
				var end = wall.GetEndCoordinates().ToIntVector2();
				var hasPrev = byPoint[start].Any(other => other != wall && IsSameRun(wall, other) &&
					other.GetEndCoordinates().ToIntVector2() == start);
				var hasNext = byPoint[end].Any(other => other != wall && IsSameRun(wall, other) &&
					other.GetStartCoordinates().ToIntVector2() == end);
				wall.SubType = hasPrev
					? (hasNext ? WallSubtype.Middle : WallSubtype.End)
					: (hasNext ? WallSubtype.Start : WallSubtype.Single);
			}
		}

		/// <summary>
		/// An inner wall end with no inner joint that meets the outer walls becomes an endian:
		/// Endian2 where the outer wall there is a door or window, else Endian1. The outer walls
		/// met are added to its connections.
		/// </summary>
		public static void ProcessWallEndians(WallData[] innerWalls, WallData[] outerWalls)
		{
			if (innerWalls == null || outerWalls == null)
			{
				return;
			}

			var outerByPoint = BuildPointIndex(outerWalls);
			foreach (var wall in innerWalls)
			{
				var start = wall.GetStartCoordinates().ToIntVector2();
				var end = wall.GetEndCoordinates().ToIntVector2();
				List<WallData> atStart, atEnd;
				outerByPoint.TryGetValue(start, out atStart);
				outerByPoint.TryGetValue(end, out atEnd);

				if (atStart != null && wall.LeftConnectionType == ConnectionType.None)
				{
					wall.LeftConnectionType = GetEndian(atStart);
				}

				if (atEnd != null && wall.RightConnectionType == ConnectionType.None)
				{
					wall.RightConnectionType = GetEndian(atEnd);
				}

				if (atStart != null || atEnd != null)
				{
					var connected = wall.ConnectedWalls ?? new WallData[0];
					wall.ConnectedWalls = connected.Concat(atStart ?? Enumerable.Empty<WallData>())
						.Concat(atEnd ?? Enumerable.Empty<WallData>()).Distinct().ToArray();
				}
			}
		}

		private static ConnectionType GetEndian(List<WallData> outerWalls)
		{
			return outerWalls.Exists(outer => outer.IsDoor || outer.IsWindow) ? ConnectionType.Endian2 : ConnectionType.Endian1;
		}

		private static Dictionary<IntVector2, List<WallData>> BuildPointIndex(WallData[] walls)
		{
			var byPoint = new Dictionary<IntVector2, List<WallData>>();
			foreach (var wall in walls)
			{
				AddToIndex(byPoint, wall.GetStartCoordinates().ToIntVector2(), wall);
				AddToIndex(byPoint, wall.GetEndCoordinates().ToIntVector2(), wall);
			}

			return byPoint;
		}

		private static void AddToIndex(Dictionary<IntVector2, List<WallData>> byPoint, IntVector2 point, WallData wall)
		{
			List<WallData> list;
			if (!byPoint.TryGetValue(point, out list))
			{
				list = new List<WallData>();
				byPoint.Add(point, list);
			}

			list.Add(wall);
		}

		private static bool IsSameRun(WallData wall, WallData other)
		{
			return other.Direction == wall.Direction && other.Type == wall.Type;
		}

		/// <summary>
		/// Outer walls run clockwise with their thickness inside. A straight run or a convex
		/// corner meets flush (JointSmall); at a concave corner the wall ending there is stretched
		/// over the corner (JointLarge) and the next one starts at it (JointMedium); a free end is
		/// shortened (None).
		/// </summary>
		private static ConnectionType GetOutsideConnection(WallData wall, List<WallData> atPoint, bool isStart)
		{
			var point = isStart ? wall.GetStartCoordinates().ToIntVector2() : wall.GetEndCoordinates().ToIntVector2();
			var others = atPoint.Where(other => other != wall).ToList();
			if (others.Count == 0)
			{
				return ConnectionType.None;
			}

			// the wall before this one ends at its start, the wall after it starts at its end
			var neighbour = others.FirstOrDefault(other => isStart
				? other.GetEndCoordinates().ToIntVector2() == point
				: other.GetStartCoordinates().ToIntVector2() == point);
			if (neighbour == null || neighbour.Direction == wall.Direction)
			{
				return ConnectionType.JointSmall;
			}

			var first = isStart ? neighbour : wall;
			var second = isStart ? wall : neighbour;
			if (first.Direction.RotateClockwise() == second.Direction)
			{
				return ConnectionType.JointSmall;
			}

			return isStart ? ConnectionType.JointMedium : ConnectionType.JointLarge;
		}

		/// <summary>
		/// Inner walls are centred on the tile edge. Of two walls in line the lower one is
		/// stretched by half a thickness (JointMedium) and the upper one shortened by as much
		/// (JointSmall); a wall ending at a wall that goes through is shortened; at a corner the
		/// horizontal wall is stretched and the vertical one shortened; a free end is None.
		/// </summary>
		private static ConnectionType GetInsideConnection(WallData wall, IntVector2 point, List<WallData> atPoint)
		{
			var other = GetOtherEnd(wall, point);
			var others = atPoint.Where(o => o != wall && !IsSameEdge(o, wall)).ToList();
			if (others.Count == 0)
			{
				return ConnectionType.None;
			}

			var horizontal = wall.Direction == Direction.North || wall.Direction == Direction.South;
			if (others.Exists(o => o.Direction.IsParallelTo(wall.Direction)))
			{
				var before = horizontal ? other.X < point.X : other.Y < point.Y;
				return before ? ConnectionType.JointMedium : ConnectionType.JointSmall;
			}

			var sides = others.Select(o => GetOtherEnd(o, point)).Select(p => horizontal ? p.Y.CompareTo(point.Y) : p.X.CompareTo(point.X)).Distinct().Count();
			if (sides > 1)
			{
				return ConnectionType.JointSmall;
			}

			return horizontal ? ConnectionType.JointMedium : ConnectionType.JointSmall;
		}

		private static IntVector2 GetOtherEnd(WallData wall, IntVector2 point)
		{
			var start = wall.GetStartCoordinates().ToIntVector2();
			return start == point ? wall.GetEndCoordinates().ToIntVector2() : start;
		}

		private static bool IsSameEdge(WallData a, WallData b)
		{
			var aStart = a.GetStartCoordinates().ToIntVector2();
			var aEnd = a.GetEndCoordinates().ToIntVector2();
			var bStart = b.GetStartCoordinates().ToIntVector2();
			var bEnd = b.GetEndCoordinates().ToIntVector2();
			return (aStart == bStart && aEnd == bEnd) || (aStart == bEnd && aEnd == bStart);
		}
	}
}
