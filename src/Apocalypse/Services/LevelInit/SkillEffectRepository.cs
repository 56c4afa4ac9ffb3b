/*
 * Builds every skill effect named in the effect config registry once, at construction, and serves
 * them by config id. The constructor first maps each handled EffectType to the Create method of
 * its injected Zenject factory, then runs every config through that map, with CreateByConfig
 * choosing the factory by the config's Type. After construction, lookups only read the filled
 * dictionary, so every caller asking for the same id gets the same SkillEffect instance.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Registry;
using Apocalypse.Services.LevelGen.Generators;
using Zenject;

namespace Apocalypse.Services.LevelInit
{
    public class SkillEffectRepository
    {
        /// <summary>
        /// Dispatch table from effect type to the matching factory's Create; a config whose Type
        /// has no entry here makes CreateByConfig throw KeyNotFoundException during construction.
        /// </summary>
        private readonly Dictionary<EffectType, Func<SkillEffectConfig, SkillEffect>> _factories;
        /// <summary>
        /// Built effects keyed by config id; since they are stored by indexer assignment, a
        /// repeated id keeps the effect built from its last config.
        /// </summary>
        private readonly Dictionary<string,SkillEffect> _skillEffects = new Dictionary<string, SkillEffect>();

        [Inject]
        public SkillEffectRepository(SkillEffectConfigRegistry config,
            Factory<SkillEffectConfig,DamageEffect> damageEffectFactory,
            Factory<SkillEffectConfig,NoReducableDamageEffect> noReducableDamageEffectFactory,
            Factory<SkillEffectConfig,ObstacleAreaDamageEffect> obstacleAreaDamageEffectFactory,
            Factory<SkillEffectConfig,PushEffect> pushEffectFactory,
            Factory<SkillEffectConfig,MisidentificationEffect> misidentificationEffectFactory,
            Factory<SkillEffectConfig,HealEffect> healEffectFactory,
            Factory<SkillEffectConfig,ResurrectEffect> resurrectEffectFactory,
            Factory<SkillEffectConfig,ChangeSpeedEffect> changeSpeedEffectFactory, 
            Factory<SkillEffectConfig,InvisibleEffect> invisibleEffectFactory, 
            Factory<SkillEffectConfig,TeleportEffect> teleportEffectFactory, 
            Factory<SkillEffectConfig,ChangeVisibleRadiusEffect> changeVisibleRadiusEffectFactory,
            Factory<SkillEffectConfig, BuffPropertyEffect> changePropertyEffectFactory, 
            Factory<SkillEffectConfig, VacuumEffect> vacuumEffectEffectFactory, 
            Factory<SkillEffectConfig, HarpoonEffect> harpoonEffectFactory, 
            Factory<SkillEffectConfig, LaunchDroneEffect> launchDroneEffectFactory, 
            Factory<SkillEffectConfig, ExplodeDroneEffect> explodeDroneEffectFactory, 
            Factory<SkillEffectConfig, ChangeAttackRadiusEffect> changeAttackRadiusEffectFactory
            
            )
        {
            RepositoryUtils.PrintConfig(config);

            // The table must be complete before the loop below, because each config is built
            // through it at once.
            _factories = new Dictionary<EffectType, Func<SkillEffectConfig, SkillEffect>>();
            _factories[EffectType.Damage] = damageEffectFactory.Create;
            _factories[EffectType.NoReducableDamage] = noReducableDamageEffectFactory.Create;
            _factories[EffectType.ObstacleAreaDamage] = obstacleAreaDamageEffectFactory.Create;
            _factories[EffectType.PushEffect] = pushEffectFactory.Create;
            _factories[EffectType.MisidentificationEffect] = misidentificationEffectFactory.Create;
            _factories[EffectType.HealEffect] = healEffectFactory.Create;
            _factories[EffectType.ResurrectEffect] = resurrectEffectFactory.Create;
            _factories[EffectType.ChangeSpeed] = changeSpeedEffectFactory.Create;
            _factories[EffectType.VisibleRadius] = changeVisibleRadiusEffectFactory.Create;
            _factories[EffectType.AttackRadius] = changeAttackRadiusEffectFactory.Create;
            _factories[EffectType.TeleportEffect] = teleportEffectFactory.Create;
            _factories[EffectType.LaunchDrone] = launchDroneEffectFactory.Create;
            _factories[EffectType.ExplodeDrone] = explodeDroneEffectFactory.Create;
            _factories[EffectType.Invisible] = invisibleEffectFactory.Create;
            _factories[EffectType.BuffProperty] = changePropertyEffectFactory.Create;
            _factories[EffectType.Vacuum] = vacuumEffectEffectFactory.Create;
            _factories[EffectType.Harpoon] = harpoonEffectFactory.Create;

            foreach (var skillEffectConfig in config)
                _skillEffects[skillEffectConfig.Id] = CreateByConfig(skillEffectConfig);
        }

        /// <summary>
        /// Returns the instance built at construction, not a fresh one, so every skill given this
        /// effect by SkillRepository holds the same object; an unknown id throws
        /// KeyNotFoundException.
        /// </summary>
        public SkillEffect GetById(string id)
        {
            return _skillEffects[id];
        }

        private SkillEffect CreateByConfig(SkillEffectConfig config)
        {
            var factory = _factories[config.Type];
            return factory(config);
        }
    }
}
