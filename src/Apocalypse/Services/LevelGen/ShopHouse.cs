namespace Apocalypse.Services.LevelGen
{
	/// <summary>
	/// A 10x8 shop with its back right corner cut off: a double front door between shop windows,
	/// a back door, and a store room along the back behind an inner wall with one passage.
	/// </summary>
	public class ShopHouse : BaseHouse
	{
		public ShopHouse() : base(
			new[] { "1111111100", "1111111100", "1111111111", "1111111111", "1111111111", "1111111111", "1111111111", "1111111111" },
			new[] { "0100000000", "0000000000", "0000000000", "0000000000", "0000000000", "0000000000", "0000000000", "0000330000" },
			new[] { "0000000000", "0000000000", "0000000000", "4000000000", "4000000002", "0000000002", "0000000000", "0330000330" },
			new[] { "0000000000", "0000000000", "1110111100", "0000000000", "0000000000", "0000000000", "0000000000", "0000000000" })
		{
		}
	}
}
