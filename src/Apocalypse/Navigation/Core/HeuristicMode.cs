/*
 * Selects the distance measure a heuristic uses: Manhattan, Euclidean or Chebyshev.
 */
namespace Apocalypse.Navigation.Core
{
    public enum HeuristicMode
    {
        Manhattan,
        Euclidean,
        Chebyshev
    }
}
