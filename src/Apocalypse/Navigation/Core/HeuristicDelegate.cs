/*
 * Signature for a pathfinding heuristic that scores a distance from integer x and y offsets.
 */
namespace Apocalypse.Navigation.Core
{
	public delegate float HeuristicDelegate(int iDx, int iDy);
}
