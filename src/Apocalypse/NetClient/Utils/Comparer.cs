/*
 * Static helpers that compare two arrays, lists or dictionaries entry by entry with object.Equals,
 * returning false as soon as the sizes differ or any pair is unequal.
 */
using System.Collections;
using System.Collections.Generic;

namespace Apocalypse.NetClient.Utils
{
    public class Comparer
    {
        public Comparer()
        {
        }

        /// <summary>
        /// Both arrays must be non-null; two empty arrays compare equal.
        /// </summary>
        public static bool AreEqual(object[] a1, object[] a2)
        {
            if (a1.Length == a2.Length)
            {
                for (var i = 0; i < a1.Length; ++i)
                {
                    // The static object.Equals is true for two nulls and otherwise defers to
                    // instance Equals, so nested arrays compare by reference.
                    if (!Equals(a1[i], a2[i]))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        public static bool AreEqual(IList a1, IList a2)
        {
            if (a1.Count == a2.Count)
            {
                for (var i = 0; i < a1.Count; ++i)
                {
                    if (!Equals(a1[i], a2[i]))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Equal counts plus every a1 key present in a2 with an equal value means both dictionaries
        /// hold the same keys, since keys are unique; {a:1, b:2} and {b:2, a:1} compare equal.
        /// </summary>
        public static bool AreEqual(IDictionary a1, IDictionary a2)
        {
            if (a1.Count == a2.Count)
            {
                foreach (var key in a1.Keys)
                {
                    if (!a2.Contains(key) || !Equals(a1[key], a2[key]))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }
    }
}
