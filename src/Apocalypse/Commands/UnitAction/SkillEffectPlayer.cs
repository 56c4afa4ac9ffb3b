/*
 * Starts visual effects for skills through the effect factory: the hit effect, the main skill
 * effect and the cast effect. Each method returns silently when the factory has no effect
 * registered for the id. Skill data from the repository is optional; without it, timeouts fall
 * back to 0 and the main effect is treated as applied on the caster. The main effect is shown only
 * if the caster is visible to the local player or, for area effects, if the player's observers can
 * see the target area.
 */
using Apocalypse.Bootstrap;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services.LevelInit;
using Apocalypse.Signals;
using Apocalypse.View.Effects;
using Zenject;
using UnityEngine;

namespace Apocalypse.Commands.UnitAction
{
    public class SkillEffectPlayer
    {
        private readonly EffectFactory _effectFactory;
        private readonly FovObserverCollection _observerCollection;
        private readonly SkillRepository _skills;

        public SkillEffectPlayer(SkillRepository skills, EffectFactory effectFactory, FovObserverCollection observerCollection)
        {

            _effectFactory = effectFactory;
            _observerCollection = observerCollection;
            _skills = skills;
        }

        /// <summary>
        /// Only checks that an effect exists; unlike the other two methods, it does no visibility
        /// check.
        /// </summary>
        public void PlaySkillHitEffect(Vector3 unitPosition, string skillId, float radius, Vector3 pointHit)
        {
            if (!_effectFactory.IsThereHitEffectForEntity(skillId))
            {
                return;
            }
            _effectFactory.CreateHitEffectForEntity(skillId, new HitData
            {
                AttackerPoint = unitPosition,
                Radius = radius,
                TargetPoint = pointHit
            });

        }

        public void PlaySkillEffect(Unit caster, WorldPosition unitPosition, string skillId, WorldPosition target, float radius, Vector3? pointHit)
        {
            if (!_effectFactory.IsThereEffectForSkill(skillId))
            {
                return;
            }

            var skillData = GetSkillEffect(skillId);
            // With no skill data the effect is treated as applied on the caster, so only the
            // caster's visibility counts.
            var canShowEffect = CanShowEffect(caster, skillData == null || skillData.IsApplyingImmediatelyOnCaster(), target, radius);
            if (!canShowEffect)
            {
                return;
            }
            _effectFactory.CreateSkillEffect(skillId, new SkillData
            {
                Caster = caster,
                CastPoint = unitPosition.ToVector3(),
                TargetPoint = target.ToVector3(),
                Radius = radius,
                HitPoint = pointHit,
                EffectTimeout = skillData != null ? skillData.EffectDelay : 0f,
            });
        }

        public void PlaySkillCastEffect(Unit caster, WorldPosition unitPosition, string skillId, WorldPosition targetPosition, float radius)
        {
            // Cast effects depend only on whether the caster is visible, and this check runs
            // before any lookup.
            if (!caster.IsVisibleForLocalPlayer.Value)
            {
                return;
            }

            // The cast effect is registered under the skill id with "Cast" appended, while timing
            // data is still read from the plain skill id.
            var castSkillId = skillId + "Cast";
            if (!_effectFactory.IsThereEffectForSkill(castSkillId))
            {
                return;
            }
            var skillData = GetSkillEffect(skillId);
            // The timeout adds cast time to the effect delay: a delay of 0.5 s and a cast of 1.5 s
            // give 2 s.
            _effectFactory.CreateSkillEffect(castSkillId, new SkillData
            {
                Caster = caster,
                CastPoint = unitPosition.ToVector3(),
                TargetPoint = targetPosition.ToVector3(),
                Radius = radius,
                EffectTimeout = skillData != null ? skillData.EffectDelay + skillData.CastTimeSeconds : 0f,
            });
        }

        private bool CanShowEffect(Unit caster, bool isApplyingImmediatelyOnCaster, WorldPosition targetPosition, float radius)
        {
            if (isApplyingImmediatelyOnCaster)
            {
                return caster.IsVisibleForLocalPlayer.Value;
            }
            // The area checked is a circle of the given radius around the target, not around the
            // caster.
            var sourceRange = new WorldRange (targetPosition, radius);
            var observers = _observerCollection.GetObserversForPlayer ();
            return FovObserverCollection.IsVisibleForObservers (observers, sourceRange);
        }

        private UnitSkill GetSkillEffect (string skillId)
        {
            // Returns null for an unknown id, so callers can fall back to their defaults.
            return _skills.HasSkillWithId (skillId) ? _skills.GetById (skillId) : null;
        }
    }
}
