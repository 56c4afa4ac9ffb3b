/*
 * Maps cells in a region to surface types by reading each cell's byte code from Cells.
 * GetSurfaceFor takes coordinates centred on the region, while IsRoad and IsHouse take zero-based
 * grid indices directly.
 */
using System;

namespace Apocalypse.Data.Spatial
{
	/* Region subclasses: these regions store descriptions of the surfaces
	 * within an area, cell by cell (ground, roads, houses).
	 */
	[Serializable]
	public class SurfaceRegion : CellRegion
	{
		/* Accessors
		 * ==================================================================
		 */
		public SurfaceData GetSurfaceFor(int x, int y)
		{
			// Shifts centred coordinates to grid indices: with Size.X of 10, x of -5 becomes 0 and
			// x of 4 becomes 9.
			x += (Size.X / 2);
			y += (Size.Y / 2);

			byte cellSurfaceType;
			if (x >= 0 && x < Size.X && y >= 0 && y < Size.Y)
			{
				cellSurfaceType = Cells[x, y].GetSurfaceType();
				if (cellSurfaceType == CellSurfaces.Road)
				{
					return SurfaceTypes.Asphalt;
				}
			}

			// Ground is returned for out-of-range coordinates and for every non-road cell, houses
			// included.
			return SurfaceTypes.Ground;
		}

		public bool IsRoad(int x, int y)
		{
			// These indices are not shifted or bounds-checked, so they must lie within Size.
			return Cells[x, y].GetSurfaceType() == CellSurfaces.Road;
		}

		public bool IsHouse(int x, int y)
		{
			return Cells[x, y].GetSurfaceType() == CellSurfaces.House;
		}

		public class CellSurfaces
		{
			public const byte Ground = 0;
			public const byte Road = 1;
			public const byte House = 2;
		}

		public class CellSubTypes
		{
			public const byte SmallHouse = 1;
			public const byte LargeHouse = 2;
			public const byte TallHouse = 3;
			public const byte WideHouse = 4;
		}
		public SurfaceRegion(IntVector2 origin, IntVector2 size) : base(origin, size) { } // ctor
	}
}
