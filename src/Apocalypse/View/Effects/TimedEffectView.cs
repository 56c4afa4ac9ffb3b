/*
 * Places an effect at the target point of a skill or hit and completes it after the serialized
 * Timeout, in seconds. Both Init overloads go through the public InitCommon, and the cast or
 * attacker point is never used.
 */
using Apocalypse.Model.Entity;
using Apocalypse.View.Entity;
using Apocalypse.View.Utils;
using UnityEngine;

namespace Apocalypse.View.Effects
{
    public class TimedEffectView : EffectView, ISkillEffect, IHitEffect
    {
        [SerializeField]
        protected float Timeout;

        public void InitCommon(string resourceId, Vector3 point)
        {
            Init(resourceId, point, true);

            CompleteAfterTimeout(Timeout);
        }

        public void Init(string resourceId, SkillData model)
        {
            InitCommon(resourceId, model.TargetPoint);
        }

        public void Init(string resourceId, HitData model)
        {
            InitCommon(resourceId, model.TargetPoint);
        }
    }
}
