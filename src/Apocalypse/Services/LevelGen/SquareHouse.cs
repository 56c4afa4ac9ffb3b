namespace Apocalypse.Services.LevelGen
{
	/// <summary>
	/// A 5x5 house: front door in the south wall, a window on each other side, and a back room
	/// behind an inner wall with an open passage in the middle.
	/// </summary>
	public class SquareHouse : BaseHouse
	{
		public SquareHouse() : base(
			new[] { "11111", "11111", "11111", "11111", "11111" },
			new[] { "00000", "00000", "00000", "00000", "00300" },
			new[] { "01010", "00000", "40002", "00000", "00000" },
			new[] { "00000", "00000", "11011", "00000", "00000" })
		{
		}
	}
}
