/*
 * Casts two rays toward the target, one from the attacker's position and one from the bullet
 * launch point, and turns each collider hit into an IBuffProvider through its ObstacleObject. Each
 * side keeps only the providers that UnitBuffStorage lists for that unit, then takes the first one
 * left. The attacker side's AttackerBuffs and the defender side's DefenceBuffs are then added
 * together, field by field, into one GeometryBuffs. UnitBuffStorage is only read here.
 */
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Data;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Spatial;
using Apocalypse.Navigation;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Services;
using UnityEngine;

namespace Apocalypse.Commands.UnitAction
{
    /// <summary>
    /// Works out the cover bonuses from obstacles lying between the attacker and the target.
    /// </summary>
    public class GeometryBuffCalculator
    {
        /// <summary>
        /// Holds, for each unit, the obstacles that count as cover for it. An obstacle crossed by a
        /// ray gives a bonus only if it is listed for that unit.
        /// </summary>
        private readonly UnitBuffStorage _unitBuffStorage;

        public GeometryBuffCalculator(UnitBuffStorage unitBuffStorage)
        {
            _unitBuffStorage = unitBuffStorage;
        }

        public GeometryBuffs GetGeometryBuffs(GameEntity attacker, WorldPosition bulletLaunchPosition, GameEntity target)
        {
            var attackerPosition = attacker.Position.Value;

            // These vectors run from each origin to the target, and their magnitudes are used as
            // the ray lengths, so neither cast looks past the target's position.
            var ab = target.Position.Value - attackerPosition;
            var launchAb = target.Position.Value - bulletLaunchPosition;

            // The attacker's cover is judged from its own position, the defender's cover from the
            // bullet launch point.
            var collidersOnOriginalRay = Raycast(attackerPosition.ToVector3(), ab.ToVector3(), ab.Magnitude);
            var collidersOnBulletLaunchRay = Raycast(bulletLaunchPosition.ToVector3(), launchAb.ToVector3(), launchAb.Magnitude);

            var attackerObstacles = attacker is Unit ? GetObstacles(attacker, collidersOnOriginalRay) : new List<IBuffProvider>();
            // Only Unit entities can take cover bonuses; any other side gets none.
            var defenderObstacles = target is Unit ? GetObstacles(target, collidersOnBulletLaunchRay) : new List<IBuffProvider>(); 
            var mergedBuffs= MergeBuffs(attackerObstacles, defenderObstacles);

            return mergedBuffs;
        }

        /// <summary>
        /// Casts to Unit without checking, so it may only be called for Unit entities;
        /// GetGeometryBuffs checks this with `is Unit` first. The list keeps the ray order, which
        /// the First() calls below depend on.
        /// </summary>
        private List<IBuffProvider> GetObstacles(GameEntity unit, IBuffProvider[] raycasts)
        {
            var unitBuffObstacles = _unitBuffStorage.GetBuffObstacles((Unit) unit);

            var obstacles = new List<IBuffProvider>();
            foreach (var raycast in raycasts)
            {
                if (unitBuffObstacles.Contains(raycast))
                {
                    obstacles.Add(raycast);
                }
            }

            return obstacles;
        }

        private GeometryBuffs GetDefenceBonuses(List<IBuffProvider> defensiveBuffs)
        {
            // With no cover on this side, a fresh GeometryBuffs is returned, so this side adds
            // only that object's default field values to the merge.
            if (defensiveBuffs.Count == 0)
            {
                return new GeometryBuffs();
            }

            // Takes the first provider in raycast hit order. RaycastAll gives no ordering
            // guarantee, so "strongest" is not enforced here.
            var strongestDefensiveBuff = defensiveBuffs.First();
            return strongestDefensiveBuff.DefenceBuffs;
        }

        private GeometryBuffs GetAttackerBonuses(List<IBuffProvider> attackerBuffs)
        {
            if (attackerBuffs.Count == 0)
            {
                return new GeometryBuffs();
            }

            var strongestAttackerBuff = attackerBuffs.First();
            return strongestAttackerBuff.AttackerBuffs;
        }

        private GeometryBuffs MergeBuffs(List<IBuffProvider> attackerBuffs, List<IBuffProvider> defensiveBuffs)
        {
            var attackBuffs = GetAttackerBonuses(attackerBuffs);
            var defenceBuffs = GetDefenceBonuses(defensiveBuffs);

            // Each field is the sum of both sides. DamageMultiplier starts from 1, so the two
            // sides' values act as offsets: attacker 0.2 and defender -0.1 give 1.1.
            return new GeometryBuffs()
            {
                CritChance = attackBuffs.CritChance + defenceBuffs.CritChance,
                CritMultiplier = attackBuffs.CritMultiplier + defenceBuffs.CritMultiplier,
                DamageReduction = attackBuffs.DamageReduction + defenceBuffs.DamageReduction,
                Dodge = attackBuffs.Dodge + defenceBuffs.Dodge,
                Shield = attackBuffs.Shield + defenceBuffs.Shield, 
                DamageMultiplier = 1f + attackBuffs.DamageMultiplier + defenceBuffs.DamageMultiplier
            };
        }
        
        private IBuffProvider[] Raycast(Vector3 startPoint, Vector3 vector, float maxDistance)
        {
            // Uses all default layers, unlike the bullet cast, so cover found here can differ from
            // what the bullet actually hits.
            var result = global::Services.Utils.ProfiledPhysics.RaycastAll3D("GeometryBuffCalculator.Raycast", new Ray(startPoint, vector), maxDistance, Physics.DefaultRaycastLayers);

            // Colliders with no ObstacleObject on them or on any parent are dropped. Several
            // colliders of one obstacle can yield the same provider more than once.
            return result
                .Select((x) => GetBuffProvider(x.transform))
                .Where(x => x != null).ToArray();
        }
        
        private IBuffProvider GetBuffProvider(Transform transform)
        {
            // GetComponentInParent checks this transform first, then its parents. The `if (stuff)`
            // test uses Unity's object bool conversion, which is also false for a destroyed
            // component.
            var stuff = transform.GetComponentInParent<ObstacleObject>();
            if (stuff)
            {
                return stuff.GetBuffProvider();
            }

            return null;
        }

    }
}
