/*
 * Holds a generated house's cell region, walls and a tree of rooms rooted at MainRoom, and
 * converts house-local tiles to world positions by offsetting from WorldRect.Min. IsHousePoint
 * maps a world point to a clamped local tile and tests the Floor bit of Region.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Apocalypse.Model;

namespace Apocalypse.Data.Spatial
{
	[Serializable]
	public class House
	{
		public enum CellFlags
		{
			Nothing = 0,

			/// <summary>
			/// Floor is bit 16 (65536), which IsHousePoint tests through CellRegion.IsFlagSet.
			/// </summary>
			Floor = 1 << 16,
		}

		public WallData[] InnerWalls;

		public CellRegion Region;

		public WallData[] Walls;

		public IntVector2 Origin;
		public Room MainRoom;
		public WorldRect WorldRect;
		public string Name;

		public override string ToString()
		{
			return string.Format("House {0}", Name);
		}

		public WorldPosition LocalToWorld(IntVector2 localPoint)
		{
			return WorldRect.Min + new WorldPosition(localPoint.X, localPoint.Y);
		}

		public WorldPosition LocalToWorld(WorldPosition localPoint)
		{
			return WorldRect.Min + localPoint;
		}

		public void ForEachRoom(Action<Room> action)
		{
			ProcessRoomsRecursive(MainRoom, action);
		}

		/// <summary>
		/// Depth-first: each room is passed to the action before its connected rooms, in list
		/// order.
		/// </summary>
		private void ProcessRoomsRecursive(Room room, Action<Room> action)
		{
			action(room);
			if (room.ConnectedRooms == null) return;

			room.ConnectedRooms.ForEach(childRoom => ProcessRoomsRecursive(childRoom, action));
		}

		public WorldRect GetRoomRect(Room room)
		{
			// A room without a region falls back to the whole house rectangle.
			if (room == null || room.Region == null)
			{
				return WorldRect;
			}
			// Example: a house region origin of (10,4) and a room origin of (13,6) give a local
			// offset of (3,2), which is then shifted by WorldRect.Min.
			return WorldRect.FromCellRegion(room.Region, (room.Region.Origin - Region.Origin)).Offset(WorldRect.Min);
		}

		public bool IsHousePoint(WorldPosition point)
		{
			var tile = WorldToTile(point);
			return Region.IsFlagSet(tile.X, tile.Y, (int)House.CellFlags.Floor);
		}

		public IntVector2 WorldToTile(WorldPosition point)
		{
			return WorldRect.ClampToLocalTile(point);
		}
	}

	public class Room
	{
		/// <summary>
		/// The index of the room
		/// </summary>
		public readonly int Index;

		/// <summary>
		/// The cell region for this room. Can be null
		/// </summary>
		public readonly CellRegion Region;

		/// <summary>
		/// The rooms that this room is connected to.
		/// </summary>
		public readonly List<Room> ConnectedRooms = new List<Room>();

		public Room(int index, CellRegion region)
		{
			Index = index;
			Region = region;
		}
	}
}
