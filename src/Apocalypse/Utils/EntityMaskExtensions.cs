/*
 * Bit tests on EntityMask. IsDefined is true when the mask shares any bit with flag, so a
 * multi-bit flag matches on partial overlap. Both Matches overloads ignore the target and test
 * only the Ground bit.
 */
using Apocalypse.Model.Entity;
using Apocalypse.Model.Spatial;
using Apocalypse.Navigation;
using Apocalypse.NetClient.Models.Config;
using UnityEngine;

namespace Apocalypse.Utils
{
    public static class EntityMaskExtensions
    {
        public static bool Matches(this EntityMask mask, IBulletCollider target)
        {
            return mask.IsDefined(EntityMask.Ground);
        }

        public static bool Matches(this EntityMask mask, IDestroyableGeometry target)
        {
            return mask.IsDefined(EntityMask.Ground);
        }

        public static bool IsDefined(this EntityMask mask, EntityMask flag)
        {
            return (mask & flag) != 0;
        }
    }
}
