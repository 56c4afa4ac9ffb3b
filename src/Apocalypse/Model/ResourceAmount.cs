/*
 * Pairs a resource type with an amount, and builds complete lists that hold one entry per resource
 * type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.View;

namespace Apocalypse.Model
{
    public class ResourceAmount
    {
        public int Amount;
        public ResourceType Resource;

        public static IEnumerable<ResourceAmount> GetCompletedList(ResourceAmount[] values)
        {
            // ToList is needed because GetEmptySet is lazy and would create fresh zero entries on
            // each enumeration, losing the sums.
            var resourceAmounts = GetEmptySet().ToList();
            foreach (var value in values)
            {
                // Entries of the same type add up, and types not given stay at 0.
                var amount = resourceAmounts.First(x => x.Resource.Equals(value.Resource));
                amount.Amount += value.Amount;
            }
            return resourceAmounts;
        }

        public static IEnumerable<ResourceAmount> GetEmptySet()
        {
            return Enum.GetValues(typeof(ResourceType)).Cast<ResourceType>().Select(type => new ResourceAmount { Amount = 0, Resource = type });
        }

        public override string ToString()
        {
            return string.Format("[{0} x{1}]", Resource, Amount);
        }
    }
}
