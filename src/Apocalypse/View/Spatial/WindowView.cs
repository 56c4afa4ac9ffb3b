namespace Apocalypse.View.Spatial
{
	/// <summary>
	/// The view of a window wall: a wall view that WallFactory makes for window walls.
	/// </summary>
	public class WindowView : WallView
	{
	}
}
