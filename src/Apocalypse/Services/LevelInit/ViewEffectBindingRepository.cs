/*
 * Each injected binding registry is flattened once into its own dictionary, and every lookup goes
 * through Get. Each Has method is therefore true exactly when the matching Get returns non-null.
 * Scheduled skill effects choose between the own-unit map and the enemy map by the isOwnUnit flag.
 */
using System.Collections.Generic;
using Apocalypse.Bootstrap;
using Apocalypse.Setup.Registry;
using Zenject;

namespace Apocalypse.Services.LevelInit
{
    /// <summary>
    /// Which effect resource shows what happens to which entity: a weapon's shot and hit, a skill
    /// and its scheduled marker (own or enemy), a powerup's activation. Read from the view binding
    /// registries as entity id to effect id; an entity with no binding gets null.
    /// </summary>
    public class ViewEffectBindingRepository
    {
        private readonly Dictionary<string, string> _shootEffects;
        private readonly Dictionary<string, string> _skillEffects;
        private readonly Dictionary<string, string> _scheduledSkillEffects;
        private readonly Dictionary<string, string> _scheduledEnemySkillEffects;
        private readonly Dictionary<string, string> _hitEffects;
        private readonly Dictionary<string, string> _powerupEffects;

        /// <summary>
        /// All six registries share one type, so only the injection id on each parameter tells them
        /// apart. Swapping two ids swaps the effects that are shown.
        /// </summary>
        public ViewEffectBindingRepository(
            [Inject(Id = InjectionArguments.View.ShootEffects)] ViewBindingRegistry shootEffects,
            [Inject(Id = InjectionArguments.View.SkillEffects)] ViewBindingRegistry skillEffects,
            [Inject(Id = InjectionArguments.View.ScheduledSkillEffects)] ViewBindingRegistry scheduledSkillEffects,
            [Inject(Id = InjectionArguments.View.ScheduledEnemySkillEffects)] ViewBindingRegistry scheduledEnemySkillEffects,
            [Inject(Id = InjectionArguments.View.HitEffects)] ViewBindingRegistry hitEffects,
            [Inject(Id = InjectionArguments.View.PowerupEffects)] ViewBindingRegistry powerupEffects)
        {
            _shootEffects = ToMap(shootEffects);
            _skillEffects = ToMap(skillEffects);
            _scheduledSkillEffects = ToMap(scheduledSkillEffects);
            _scheduledEnemySkillEffects = ToMap(scheduledEnemySkillEffects);
            _hitEffects = ToMap(hitEffects);
            _powerupEffects = ToMap(powerupEffects);
        }

        /// <summary>
        /// A later binding of the same entity replaces an earlier one.
        /// </summary>
        internal static Dictionary<string, string> ToMap(ViewBindingRegistry registry)
        {
            // Bindings (gun, flashA) then (gun, flashB) leave gun mapped to flashB.
            var map = new Dictionary<string, string>();
            foreach (var binding in registry)
            {
                // The indexer overwrites a duplicate instead of throwing as Add would, but a null
                // EntityId throws ArgumentNullException.
                map[binding.EntityId] = binding.EffectId;
            }
            return map;
        }

        private static string Get(Dictionary<string, string> map, string entityId)
        {
            string effectId;
            // A null id is checked first because TryGetValue throws on a null key. A null id, an
            // unbound id, and a binding whose EffectId is null all give null.
            return entityId != null && map.TryGetValue(entityId, out effectId) ? effectId : null;
        }

        public bool HasEffectForSkill(string skillId) => Get(_skillEffects, skillId) != null;

        public string GetSkillEffect(string skillId) => Get(_skillEffects, skillId);

        public bool HasHitEffectForWeapon(string weaponId) => Get(_hitEffects, weaponId) != null;

        public string GetHitEffectForWeapon(string weaponId) => Get(_hitEffects, weaponId);

        public string GetShootEffectForWeapon(string weaponId) => Get(_shootEffects, weaponId);

        public bool HasActivateEffectForPowerup(string powerupId) => Get(_powerupEffects, powerupId) != null;

        public string GetActivateEffectForPowerup(string powerupId) => Get(_powerupEffects, powerupId);

        public bool HasScheduledEffectForSkill(string skillId, bool isOwnUnit) => GetScheduledEffectForSkill(skillId, isOwnUnit) != null;

        /// <summary>
        /// A skill bound only in the own-unit map gives null when isOwnUnit is false, and the
        /// reverse holds for the enemy map.
        /// </summary>
        public string GetScheduledEffectForSkill(string skillId, bool isOwnUnit)
        {
            return Get(isOwnUnit ? _scheduledSkillEffects : _scheduledEnemySkillEffects, skillId);
        }
    }
}
