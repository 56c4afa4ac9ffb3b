/*
 * Stores an integer tile position in two Unity-serialized fields. It converts the position to a
 * WorldPosition with the same X and Y, or to an IntVector2.
 */
using UnityEngine;

namespace Apocalypse.Model
{
	[System.Serializable]
	public struct TileCoordinates
	{
		[SerializeField] private int _x;

		[SerializeField] private int _y;

		public TileCoordinates(Data.IntVector2 vect) : this() {
			_x = vect.X;
			_y = vect.Y;
		}

		/// <summary>
		/// The integer constructor routes through the IntVector2 constructor, so both constructors
		/// assign the fields in one place.
		/// </summary>
		public TileCoordinates(int x, int y) : this(new Data.IntVector2(x, y)) {
		}

		public WorldPosition ToWorldPosition()
		{
			return new WorldPosition(_x, _y);
		}
		
		public Data.IntVector2 ToIntVector2()
		{
			return new Data.IntVector2(_x, _y);
		}

		public override string ToString()
		{
			return $"tile_coord({_x}:{_y})";
		}
	}
}
