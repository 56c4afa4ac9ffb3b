/*
 * Holds an explosion's radius and base damage. It samples the damage at a point, optionally
 * scaling it by a curve over the distance to the center normalized to the radius.
 */
using Apocalypse.Model;
using UnityEngine;

namespace Apocalypse.Commands.Misc
{
    public struct ExplosionData
    {
        public float Radius;
        public float Damage;
        public bool InterpolateDamage;
        public AnimationCurve InterpolationCurve;

        public float SampleDamage(WorldPosition center, WorldPosition point)
        {
            if (!InterpolateDamage || InterpolationCurve == null)
            {
                return Damage;
            }

            var distance = WorldPosition.Distance(center, point);
            // Points at or beyond Radius clamp to 1. For example, distance 6 with Radius 4 samples
            // the curve at 1, and distance 2 samples it at 0.5.
            var normalizedDistance = Mathf.Clamp01(distance / Radius);
            return InterpolationCurve.Evaluate(normalizedDistance) * Damage;
        }
    }
}
