using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using UnityEngine;

using Plane = Apocalypse.Services.Plane;

namespace Apocalypse.Data.Spatial
{
	/// <summary>
	/// Cells is indexed [x, y], with x running across Width and y across Height.
	/// </summary>
	[Serializable]
	public class CellRegion
	{
		public CellRegion(IntVector2 origin, IntVector2 size)
		{
			Origin = origin;
			Size = size;
			Cells = new int[size.X, size.Y];
		}

		/// <summary>
		/// Grid of cell values.
		/// </summary>
		public int[,] Cells { get; private set; }

		/// <summary>
		/// Origin point of the crop bounds.
		/// </summary>
		public IntVector2 Origin { get; private set; }

		/// <summary>
		/// Size of the trim zone.
		/// </summary>
		public IntVector2 Size { get; private set; }

		/// <summary>
		/// Width of the trim zone.
		/// </summary>
		public int Width { get { return Size.X; } }

		/// <summary>
		/// Height of the trim zone.
		/// </summary>
		public int Height { get { return Size.Y; } }

		/// <summary>
		/// Get cell given coordinates.
		/// </summary>
		/// <param name="x">X coordinate.</param>
		/// <param name="y">Y coordinate.</param>
		public int GetCell(int x, int y, int def = 0)
		{
			var size = Size;

			// Coordinates outside the grid return def instead of throwing, so neighbour lookups at
			// the edges read def (0 unless given).
			if (x >= 0 && x < size.X && y >= 0 && y < size.Y)
			{
				return Cells[x, y];
			}
			return def;
		}

		public void SetCell(int x, int y, int cellFlags)
		{
			var size = Size;

			// Writes outside the grid are silently ignored.
			if (x >= 0 && x < size.X && y >= 0 && y < size.Y)
			{
				Cells[x, y] = cellFlags;
			}
		}

		/// <summary>
		/// Get the cross neighbours of a cell.
		/// </summary>
		/// <param name="x">X coordinate of cell.</param>
		/// <param name="y">Y coordinate of cell.</param>
		public int[] GetNeighbours(int x, int y)
		{
			// The order is left, right, up, down; callers index the result by position.
			return new int[] {
				GetCell(x - 1, y),
				GetCell(x + 1, y),
				GetCell(x, y - 1),
				GetCell(x, y + 1),
			};
		}

		/// <summary>
		/// Get the diagonal neighbours of a cell.
		/// </summary>
		/// <param name="x">X coordinate of cell.</param>
		/// <param name="y">Y coordinate of cell.</param>
		public int[] GetNeighboursDiagonal(int x, int y)
		{
			return new int[] {
				GetCell(x - 1, y - 1),
				GetCell(x + 1, y - 1),
				GetCell(x - 1, y + 1),
				GetCell(x + 1, y + 1),
			};
		}

		/// <summary>
		/// Get the 2x2 square at given point
		/// </summary>
		/// <param name="x">X coordinate of cell.</param>
		/// <param name="y">Y coordinate of cell.</param>
		public int[] GetSquare(int x, int y)
		{
			return new int[] {
				GetCell(x, y),
				GetCell(x + 1, y),
				GetCell(x, y + 1),
				GetCell(x + 1, y + 1),
			};
		}

		/// <summary>
		/// Check whether a cell flag is set.
		/// </summary>
		/// <param name="x">X coordinate of cell.</param>
		/// <param name="y">Y coordinate of cell.</param>
		/// <param name="flag">The flag mask.</param>
		public bool IsFlagSet(int x, int y, int flag)
		{
			return (GetCell(x, y) & flag) != 0;
		}
		/// <summary>
		/// Check if the cell is empty.
		/// </summary>
		/// <param name="x">X coordinate of cell.</param>
		/// <param name="y">Y coordinate of cell.</param>
		public bool IsEmpty(int x, int y)
		{
			return GetCell(x, y) == 0;
		}

		/// <summary>
		/// Reduce the region bounds to only the contiguous cells in the sticking direction.
		/// </summary>
		/// <param name="mask">Mask to AND the cell against.</param>
		public void Trim(int mask)
		{
			int left = 0;
			int top = 0;

			// calculate leading whitespace.

			// column by column scan from left
			for (int x = 0; x < Width; x++)
			{
				int matches = 0;
				for (int y = 0; y < Height; y++)
				{
					if ((Cells[x, y] & mask) == 0) matches++;
				}

				if (matches == Height)
				{
					left++;
				}
				else
				{
					break;
				}
			}

			// row by row scan from top
			for (int y = 0; y < Height; y++)
			{
				int matches = 0;
				for (int x = 0; x < Width; x++)
				{
					if ((Cells[x, y] & mask) == 0) matches++;
				}

				if (matches == Width)
				{
					top++;
				}
				else
				{
					break;
				}
			}

			// calculate trailing whitespace

			int right = Width - left;
			int bottom = Height - top;

			for (int x = Width - 1; x >= 0; x--)
			{
				int matches = 0;
				for (int y = 0; y < Height; y++)
				{
					if ((Cells[x, y] & mask) == 0) matches++;
				}

				if (matches == Height)
				{
					right--;
				}
				else
				{
					break;
				}
			}

			for (int y = Height - 1; y >= 0; y--)
			{
				int matches = 0;
				for (int x = 0; x < Width; x++)
				{
					if ((Cells[x, y] & mask) == 0) matches++;
				}

				if (matches == Width)
				{
					bottom--;
				}
				else
				{
					break;
				}
			}

			// find new size
			int newWidth = Math.Max(0, right);
			int newHeight = Math.Max(0, bottom);

			// copy into new array

			var newCells = new int[newWidth, newHeight];
			for (int x = 0; x < newWidth; x++)
			{
				for (int y = 0; y < newHeight; y++)
				{
					var cell = Cells[x + left, y + top];
					newCells[x, y] = cell;
				}
			}

			// reassign
			Origin = Origin + new IntVector2(left, top);
			Size = new IntVector2(newWidth, newHeight);
			Cells = newCells;

		}

		/// <summary>
		/// Walks the target's bounds and reads this region at (x + offset). Where the source is out
		/// of range, the target keeps its current value, because that value is passed as the
		/// default.
		/// </summary>
		public void CopyTo(CellRegion target, IntVector2 offset)
		{
			for (int x = 0; x < target.Width; x++)
			{
				for (int y = 0; y < target.Height; y++)
				{
					var oldValue = target.GetCell(x, y);
					var newValue = GetCell(x + offset.X, y + offset.Y, oldValue);
					target.SetCell(x, y, newValue);
				}
			}
		}

		/// <summary>
		/// Get the total "volume" of this region
		/// </summary>
		/// <param name="mask">Cell bit mask.</param>
		public int GetVolume(int mask)
		{
			int sampleCount = 0;

			for (int x = 0; x < Width; x++)
			{
				for (int y = 0; y < Height; y++)
				{
					// Counts the cells whose value shares any bit with mask, not the cells equal
					// to it.
					if ((Cells[x, y] & mask) != 0) sampleCount++;
				}
			}
			return sampleCount;
		}

		/// <summary>
		/// Split this region into two.
		/// </summary>
		/// <param name="fract">Split ratio.</param>
		/// <param name="splitPlane">Split direction</param>
		public CellRegion[] Split(float fract, Plane splitPlane)
		{
			IntVector2 splitSize = new IntVector2(
				                       splitPlane == Plane.Horizontal ? 0 : Mathf.RoundToInt(Width * Mathf.Clamp01(1f - fract)),
				                       splitPlane == Plane.Vertical ? 0 : Mathf.RoundToInt(Height * Mathf.Clamp01(1f - fract)));

			IntVector2 size1 = new IntVector2(splitPlane == Plane.Horizontal ? Width : splitSize.X, splitPlane == Plane.Vertical ? Height : splitSize.Y);
			IntVector2 size2 = new IntVector2(splitPlane == Plane.Horizontal ? Width : Width - size1.X, splitPlane == Plane.Vertical ? Height : Height - size1.Y);

			var result = new CellRegion[] {
				new CellRegion(Origin, size1),
				new CellRegion(Origin + splitSize, size2)
			};

			// copy into new arrays
			CopyTo(result[0], IntVector2.Zero);
			// Offsetting the source read by splitSize makes the second part start where the first
			// ends.
			CopyTo(result[1], splitSize);

			return result;
		}

		/// <summary>
		/// This is evaluated lazily, so it reads Cells as they are at iteration time.
		/// </summary>
		public IEnumerable<IntVector2> EnumerateCells(int mask)
		{
			for (int x = 0; x < Width; x++)
			{
				for (int y = 0; y < Height; y++)
				{
					if ((Cells[x, y] & mask) != 0)
					{
						yield return new IntVector2(x, y);
					}
				}
			}
		}

		public string DebugOutputCells()
		{
			var sb = new StringBuilder();

			for (int y = 0; y < Height; y++)
			{
				sb.Append(string.Format("{0:D2}: ", y));
				for (int x = 0; x < Width; x++)
				{
					// Each cell prints as 8 hex digits so that flag bits line up in columns.
					sb.Append(Cells[x, y].ToString("X8") + " ");
				}
				sb.Append("\n");
			}
			return sb.ToString();
		}

		public override string ToString()
		{
			return string.Format("CellRegion ({0}x{1} {2},{3})", Size.X, Size.Y, Origin.X, Origin.Y);
		}
	}
}
