/*
 * A pooled particle effect placed at a skill, hit or powerup point. Each Init overload funnels
 * into InitCommon, which positions the effect, optionally turns it toward the target, plays the
 * particle system and completes after the system's duration plus 0.1s. A skill with FollowCaster
 * and a caster, or any powerup, stores a reactive position that OnUpdate copies into the transform
 * each time it runs. Free clears the particles and drops the followed position so a reused
 * instance starts still and empty.
 */
using System;
using Apocalypse.Data.Geometry;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Utils;
using Apocalypse.View.Entity;
using Apocalypse.View.Profiler;
using Apocalypse.View.UI.Tween;
using Apocalypse.View.Utils;
using UnityEngine;
using UniRx;
using Zenject;

namespace Apocalypse.View.Effects
{
    public class ParticleEffectView : EffectView, ISkillEffect, IHitEffect, IPowerupViewEffect
    {
        [SerializeField]
        protected bool RandomizeRotation = false;

        [SerializeField]
        protected bool RotateTowardsTarget = false;

        [SerializeField]
        protected bool UseCastPoint = false;

        [SerializeField]
        protected ParticleSystem ParticleSystem;

        [SerializeField]
        protected bool FollowCaster;

        /// <summary>
        /// Null means stay put; Init for hits never sets it, and Free resets it.
        /// </summary>
        private ReactiveProperty<WorldPosition> _followedPosition;

        private void Awake()
        {
            if (ParticleSystem == null)
            {
                // Falls back to a child particle system when none is assigned.
                ParticleSystem = GetComponentInChildren<ParticleSystem>();
            }

            transform.localScale = Vector3.one;

            if (RandomizeRotation)
            {
                // A random yaw between 0 and 360 degrees, chosen once per instance at Awake rather
                // than on each Init.
                transform.localRotation = Quaternion.Euler(0, UnityEngine.Random.value * 360, 0);
            }

            Update = OnUpdate;
        }
        
        private void OnUpdate()
        {
            if (_followedPosition != null)
            {
                transform.localPosition = _followedPosition.Value.ToVector3();
            }
        }

        public void Init(string resourceId, SkillData model)
        {
            // The forward direction runs from the cast point to the target point and is only used
            // when RotateTowardsTarget is set. If the two points coincide, this direction is the
            // zero vector.
            InitCommon(resourceId,
                UseCastPoint ? model.CastPoint : model.TargetPoint,
                (model.TargetPoint - model.CastPoint).normalized);

            // A skill effect without a caster stays where it was placed even when FollowCaster is
            // set.
            _followedPosition = FollowCaster && model.Caster != null ? model.Caster.Position : null;
        }

        public void Init(string resourceId, HitData model)
        {
            InitCommon(resourceId, UseCastPoint ? model.AttackerPoint : model.TargetPoint, (model.TargetPoint - model.AttackerPoint).normalized);
        }

        private void InitCommon(string resourceId, Vector3 position, Vector3 forward)
        {
            Init(resourceId, position, true);

            if (RotateTowardsTarget)
            {
                transform.localRotation = Quaternion.LookRotation(forward, Vector3.up);
            }

            ParticleSystem.Play(true);

            // For example, a main duration of 2s completes the effect after 2.1s.
            CompleteAfterTimeout(ParticleSystem.main.duration + 0.1f);
        }

        public void Init(string resourceId, PowerupEffectData model)
        {
            // Vector3.right is only a placeholder direction; it matters just when
            // RotateTowardsTarget is set.
            InitCommon(resourceId, model.ActivatePoint, Vector3.right);

            _followedPosition = model.Activator.Position;
            BindToVisiblity(model.Activator);
        }

        public override void Free()
        {
            base.Free();
            
            // Clear(true) removes live particles, including those in child systems, so the next
            // use does not show leftovers.
            ParticleSystem.Clear(true);
            _followedPosition = null;
        }
    }
}
