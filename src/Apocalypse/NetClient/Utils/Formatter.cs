/*
 * Formats a sequence as its elements' ToString values joined by ", " in parentheses: {1, null, 3}
 * gives "(1, null, 3)", an empty sequence gives "()", and a null one gives an empty string.
 */
using System.Collections.Generic;

namespace Apocalypse.NetClient.Utils
{
    public static class Formatter
    {
        public static string ToString<T>(IEnumerable<T> enumerable)
        {
            if (enumerable == null)
            {
                return "";
            }

            var elements = new List<string>();
            foreach (T elt in enumerable)
            {
                elements.Add(elt != null ? elt.ToString() : "null");
            }

            return string.Format("({0})", string.Join(", ", elements.ToArray()));
        }
    }
}
