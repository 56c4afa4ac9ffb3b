/*
 * Adds a linear search to the non-generic Queue. It returns the first item, in dequeue order, that
 * the predicate accepts, or null if no item does.
 */
using System.Collections;

namespace uPLibrary.Networking.M2Mqtt.Utility
{
    internal static class QueueExtension
    {
        internal delegate bool QueuePredicate(object item);

        internal static object Get(this Queue queue, QueuePredicate predicate)
        {
            foreach (object item in queue)
            {
                if (predicate(item))
                    return item;
            }
            return null;
        }
    }
}
