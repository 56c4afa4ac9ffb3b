/*
 * Turns skill, weapon and powerup ids into pooled effect views. For each kind of effect, the
 * binding repository maps the id to a resource id, and the matching pool creates the instance from
 * that resource id and the passed data. A null or empty resource id gives null instead of an
 * effect, and so does a failed Has check for powerup and scheduled effects, so callers must handle
 * a null result. The class keeps no state beyond the repository and the five pools given to its
 * constructor.
 */
using System;
using Apocalypse.Services.LevelInit;
using Apocalypse.View.Utils;

namespace Apocalypse.View.Effects
{
    public class EffectFactory
    {
        private readonly ViewEffectBindingRepository _repository;
        private readonly ResourcePool<IShootEffect, ShootData> _shootEffectPool;
        private readonly ResourcePool<ISkillEffect, SkillData> _skillEffectPool;
        private readonly ResourcePool<IHitEffect, HitData> _hitEffectPool;
        private readonly ResourcePool<IPowerupViewEffect, PowerupEffectData> _powerupEffectPool;
        private readonly ResourcePool<IScheduledEffect, ScheduledEffectData> _sheduledEffectPool;

        public EffectFactory(ViewEffectBindingRepository repository,
            ResourcePool<IShootEffect, ShootData> shootEffectPool,
            ResourcePool<ISkillEffect, SkillData> skillEffectPool,
            ResourcePool<IHitEffect, HitData> hitEffectPool,
            ResourcePool<IPowerupViewEffect, PowerupEffectData> powerupEffectPool,
            ResourcePool<IScheduledEffect, ScheduledEffectData> sheduledEffectPool)
        {
            this._repository = repository;
            this._shootEffectPool = shootEffectPool;
            this._skillEffectPool = skillEffectPool;
            this._hitEffectPool = hitEffectPool;
            this._powerupEffectPool = powerupEffectPool;
            this._sheduledEffectPool = sheduledEffectPool;
        }

        public Boolean IsThereEffectForSkill(String skillId)
        {
            return _repository.HasEffectForSkill(skillId);
        }

        /// <summary>
        /// Despite the method name, the key is a weapon id, the same key CreateHitEffectForEntity
        /// looks up.
        /// </summary>
        public Boolean IsThereHitEffectForEntity(string weaponId)
        {
            return _repository.HasHitEffectForWeapon(weaponId);
        }
        
        public ISkillEffect CreateSkillEffect(string skillId, SkillData data)
        {
            var resourceId = _repository.GetSkillEffect(skillId);
            // A skill with no bound resource gives null rather than asking the pool for an empty
            // id.
            return String.IsNullOrEmpty(resourceId) ? null : _skillEffectPool.Create(resourceId, data);
        }


        public IHitEffect CreateHitEffectForEntity(String weaponId, HitData data)
        {
            var resourceId = _repository.GetHitEffectForWeapon(weaponId);
            return String.IsNullOrEmpty(resourceId) ? null : _hitEffectPool.Create(resourceId, data);
        }

        public IShootEffect CreateShootEffect(string weaponId, ShootData data)
        {
            var resourceId = _repository.GetShootEffectForWeapon(weaponId);
            return String.IsNullOrEmpty(resourceId) ? null : _shootEffectPool.Create(resourceId, data);
        }
        
        public IPowerupViewEffect CreatePowerupActivateEffect(string powerupId, PowerupEffectData data)
        {
            // Existence is checked before the lookup, so an unbound powerup never reaches
            // GetActivateEffectForPowerup; a bound but empty id still returns null below.
            if (!_repository.HasActivateEffectForPowerup(powerupId))
            {
                return null;
            }

            var resourceId = _repository.GetActivateEffectForPowerup(powerupId);
            return String.IsNullOrEmpty(resourceId) ? null : _powerupEffectPool.Create(resourceId, data);
        }
        
        public IScheduledEffect CreateScheduledEffectFor(string skillId, Boolean isOwnUnit, ScheduledEffectData data)
        {
            // The binding depends on isOwnUnit as well as the skill id, so one skill can map to
            // different resources, or to none, for each value of the flag.
            if (!_repository.HasScheduledEffectForSkill(skillId, isOwnUnit))
            {
                return null;
            }

            var resourceId = _repository.GetScheduledEffectForSkill(skillId, isOwnUnit);
            return String.IsNullOrEmpty(resourceId) ? null : _sheduledEffectPool.Create(resourceId, data);
        }
    }
}
