using System;
using Apocalypse.Model;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Services;

namespace Apocalypse.Data.Spatial
{
	/// <summary>
	/// One wall segment on the edge of a tile. Position is the tile, Direction the tile side it
	/// stands on; a tile covers [x, x + 1] x [y, y + 1]. The segment runs clockwise around its
	/// tile (start to end keeps the tile on the right), so an outside wall's thickness lies inside.
	/// </summary>
	[Serializable]
	public class WallData
	{
		/// <summary>
		/// The four sides a wall can stand on, in the order generators walk them.
		/// </summary>
		public static readonly Direction[] WallDirections = { Direction.North, Direction.East, Direction.South, Direction.West };

		public TileCoordinates Position;
		public Direction Direction;
		public WallType Type;
		public WallSubtype SubType;

		public float Durability;
		public float Hp;
		public float Armor;
		public float Thickness;
		public float Height = 1f;
		public float DamageReduction;
		/// <summary>
		/// How much the wall darkens the lighting grid under it, 0..1; a full shadow by default.
		/// </summary>
		public float ShadowPower = 1f;
		public string DamagedEventId;
		public string DestroyedEventId;
		public NavPointFlags Flags;
		public VisionFlags VisionFlags;
		public GeometryBuffs AttackerBuffs;
		public GeometryBuffs DefenceBuffs;

		/// <summary>
		/// Joint at the start (left) and at the end (right) of the segment.
		/// </summary>
		public ConnectionType LeftConnectionType;
		public ConnectionType RightConnectionType;

		/// <summary>
		/// Walls touching either end; set by WallGeneratorUtil, not serialized.
		/// </summary>
		[NonSerialized]
		public WallData[] ConnectedWalls;

		public bool IsOutside => IsOutsideType(Type);
		public bool IsDoor => Type == WallType.Door || Type == WallType.DoorInner;
		public bool IsWindow => Type == WallType.Window;
		public bool IsViewBlocker => (VisionFlags & VisionFlags.ViewBlocker) == VisionFlags.ViewBlocker;

		/// <summary>
		/// Outer walls, doors and windows stand inside the house border tile.
		/// </summary>
		public static bool IsOutsideType(WallType type)
		{
			return type == WallType.ThickOuter || type == WallType.Door || type == WallType.Window;
		}

		public TileCoordinates GetStartCoordinates()
		{
			return new TileCoordinates(Position.ToIntVector2() + CornerOffset(Direction, true));
		}

		public TileCoordinates GetEndCoordinates()
		{
			return new TileCoordinates(Position.ToIntVector2() + CornerOffset(Direction, false));
		}

		public WorldPosition GetStartPosition()
		{
			return GetStartCoordinates().ToWorldPosition();
		}

		public WorldPosition GetEndPosition()
		{
			return GetEndCoordinates().ToWorldPosition();
		}

		/// <summary>
		/// Corner of the tile where the side facing <paramref name="direction"/> starts or ends.
		/// </summary>
		private static IntVector2 CornerOffset(Direction direction, bool start)
		{
			switch (direction)
			{
				case Direction.North:
					return start ? new IntVector2(0, 1) : new IntVector2(1, 1);
				case Direction.East:
					return start ? new IntVector2(1, 1) : new IntVector2(1, 0);
				case Direction.South:
					return start ? new IntVector2(1, 0) : new IntVector2(0, 0);
				default:
					return start ? new IntVector2(0, 0) : new IntVector2(0, 1);
			}
		}

		public bool MatchPosition(IntVector2 position, Direction direction)
		{
			return Position.ToIntVector2() == position && Direction == direction;
		}

		public bool IsInRange(WorldRange range)
		{
			return range.OverlapsRect(StructureUtil.GetWallRect(this));
		}

		/// <summary>
		/// The connected wall at the start, or null.
		/// </summary>
		public WallData GetWallConnectionLeft()
		{
			return FindConnection(GetStartCoordinates().ToIntVector2());
		}

		/// <summary>
		/// The connected wall at the end, or null.
		/// </summary>
		public WallData GetWallConnectionRight()
		{
			return FindConnection(GetEndCoordinates().ToIntVector2());
		}

		/// <summary>
		/// The connected walls touching the end, or null when connections were never set.
		/// </summary>
		public WallData[] GetConnectionsAtEnd()
		{
			var end = GetEndCoordinates().ToIntVector2();
			return ConnectedWalls == null ? null : Array.FindAll(ConnectedWalls, other =>
				other.GetStartCoordinates().ToIntVector2() == end || other.GetEndCoordinates().ToIntVector2() == end);
		}

		private WallData FindConnection(IntVector2 point)
		{
			if (ConnectedWalls == null)
			{
				return null;
			}

			return Array.Find(ConnectedWalls, other =>
				other.GetStartCoordinates().ToIntVector2() == point || other.GetEndCoordinates().ToIntVector2() == point);
		}

		/// <summary>
		/// A member-wise copy; the copy shares ConnectedWalls and buffs with the source.
		/// </summary>
		public WallData Clone()
		{
			return (WallData)MemberwiseClone();
		}

		public override string ToString()
		{
			return $"[Wall {Type} {SubType} at {Position} {Direction}]";
		}
	}
}
