using System;

namespace Apocalypse.Navigation.Core
{
    /// <summary>
    /// <para>The most important function in the A*. Heuristic function that estimates the cost of the path from node x to y.
    /// Various heuristic functions are available to be used.
    /// It implemented the heuristics that are admissible and consistent in the book
    ///"Artificial Intelligence A Modern Approach" second edition edited by S.J. Russell and P. Norvig.
    /// The book says the Euclidean distance, Manhattan distance and Chebyshev distance are admissible.
    /// The Manhattan distance and Chebyshev distance are also consistent.
    /// However, the Euclidean distance is not consistent. It needs to use the technique called PATHMAX.</para>
    /// </summary>
    public class Heuristic
    {
        public Heuristic()
        {
        }

        /// <summary>
        /// Expects non-negative deltas; the callers must pass absolute values or the sums come out
        /// wrong.
        /// </summary>
        public static float Manhattan(int iDx, int iDy)
        {
            return iDx + iDy;
        }

        /// <summary>
        /// For deltas 3 and 4 this gives 5.
        /// </summary>
        public static float Euclidean(int iDx, int iDy)
        {
            float dx = iDx;
            float dy = iDy;
            return (float) Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Treats a diagonal step as cost 1; for deltas 3 and 4 it gives 4.
        /// </summary>
        public static float Chebyshev(int iDx, int iDy)
        {
            return Math.Max(iDx, iDy);
        }
    }
}
