/*
 * Provides helper methods for resource amounts in two forms: collections of reactive properties,
 * where several entries may share one type, and plain lists used as bags with at most one entry
 * per type. The reactive versions add up and drain across all matching entries in order. The list
 * versions act only on the first matching entry, and the bag's TakeResource removes an entry once
 * it reaches zero or below.
 */
using UniRx;
using System.Collections.Generic;

namespace Apocalypse.Model.Entity
{
    public static class ResourcesExtensions
    {
        /// <summary>
        /// The total is summed over every entry of the type. For example, Wood 3 and Wood 4 with an
        /// amount of 5 returns true at the second entry. An empty collection returns false even for
        /// an amount of 0.
        /// </summary>
        public static bool HasResource(this ICollection<ReactiveProperty<ResourceAmount>> resources,
            ResourceType resourceType, int amount = 1)
        {
            var total = 0;
            foreach (var res in resources)
            {
                if (res.Value.Resource == resourceType)
                {
                    total += res.Value.Amount;
                }

                // The check runs after every entry, matching or not, so an amount of 0 or less
                // returns true at the first entry.
                if (total >= amount)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Entries of the type are drained in order. For example, taking 5 from Wood 3 and Wood 4
        /// leaves 0 and 2. If the total is too small, everything available is taken and the
        /// shortfall is not reported.
        /// </summary>
        public static void TakeResource(this ICollection<ReactiveProperty<ResourceAmount>> resources,
            ResourceType resourceType, int amount)
        {
            foreach (var resource in resources)
            {
                if (resource.Value.Resource == resourceType && resource.Value.Amount > 0)
                {
                    var item = resource.Value;
                    var diff = item.Amount < amount ? item.Amount : amount;
                    item.Amount -= diff;
                    // The reduced value is written back through Value so the reactive property
                    // holds it, which is what the IsAlive subscriptions react to.
                    resource.Value = item;
                    amount -= diff;
                }
                if (amount <= 0)
                    break;
            }
        }

        /// <summary>
        /// Only the first entry of the type is checked. For example, with Wood 2 in the bag, asking
        /// for 3 returns false, and a missing type returns false.
        /// </summary>
        public static bool HasResource(this IList<ResourceAmount> bag, ResourceType resourceType, int amount = 1)
        {
            for (int i = 0; i < bag.Count; i++)
                if (bag[i].Resource == resourceType)
                    return bag[i].Amount >= amount;
            return false;
        }

        /// <summary>
        /// The amount is added to the first matching entry. If the type has no entry yet, a new one
        /// is appended.
        /// </summary>
        public static void AddResource(this IList<ResourceAmount> bag, ResourceType resourceType, int amount)
        {
            for (int i = 0; i < bag.Count; i++)
                if (bag[i].Resource == resourceType)
                {
                    var item = bag[i];
                    item.Amount += amount;
                    bag[i] = item;
                    return;
                }
            bag.Add(new ResourceAmount { Resource = resourceType, Amount = amount });
        }

        /// <summary>
        /// The amount is subtracted from the first matching entry only. A missing type changes
        /// nothing.
        /// </summary>
        public static void TakeResource(this IList<ResourceAmount> bag, ResourceType resourceType, int amount)
        {
            int removeIndex = -1;
            for (int i = 0; i < bag.Count; i++)
                if (bag[i].Resource == resourceType)
                {
                    ResourceAmount item = bag[i];
                    item.Amount -= amount;
                    // An entry at or below zero is removed instead of being stored. Taking 5 from
                    // 5 removes it, and taking 3 from 5 leaves 2. Removal happens after the loop,
                    // once break has fixed the index.
                    if (item.Amount <= 0)
                    {
                        removeIndex = i;
                    }
                    else
                    {
                        bag[i] = item;
                    }
                    break;
                }
            if (removeIndex > -1)
            {
                bag.RemoveAt(removeIndex);
            }
        }
    }
}
