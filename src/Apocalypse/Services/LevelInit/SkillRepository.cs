/*
 * Turns skill configs into UnitSkill objects on demand. The constructor only registers, per config
 * id, a closure that builds the skill; nothing is built until GetById runs it, and each call
 * returns a new instance. CreateBy picks the concrete class from the config's SkillType, copies
 * the config fields onto it, builds any transition target through GetById, and attaches effects
 * fetched from SkillEffectRepository, which hands out shared effect instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Registry;
using Zenject;
using GrenadeSkill = Apocalypse.Model.Entity.Skill.GrenadeSkill;

namespace Apocalypse.Services.LevelInit
{
    public class SkillRepository
    {
        /// <summary>
        /// Builders per config id rather than built skills, so each GetById call yields a separate
        /// skill object.
        /// </summary>
        private readonly Dictionary<string, Func<UnitSkill>> _skills = new Dictionary<string, Func<UnitSkill>>();
        private readonly SkillEffectRepository _skillEffectRepository;

        [Inject]
        public SkillRepository(SkillConfigRegistry config, SkillEffectRepository skillEffectRepository)
        {
            _skillEffectRepository = skillEffectRepository;

            RepositoryUtils.PrintConfig(config);

            foreach (var skillConfig in config)
            {
                // Copies the loop variable so each closure captures its own config; before C# 5 a
                // foreach variable was shared by all iterations, and every closure would see the
                // last config.
                var copy = skillConfig;
                _skills[skillConfig.Id] = () => { return CreateBy(copy); };
            }
        }

        /// <summary>
        /// Empty and unknown ids are rejected with an InvalidOperationException that names the id,
        /// rather than a bare KeyNotFoundException.
        /// </summary>
        public UnitSkill GetById(string id)
        {
            if (string.IsNullOrEmpty(id))
                throw new InvalidOperationException("skill id is null or empty");

            if (!_skills.ContainsKey(id))
                throw new InvalidOperationException("not found skill id " + id);
            return _skills[id].Invoke();
        }

        /// <summary>
        /// Unlike GetById, a null id here makes the dictionary throw ArgumentNullException instead
        /// of returning false.
        /// </summary>
        public bool HasSkillWithId(string skillId)
        {
            return _skills.ContainsKey(skillId);
        }

        private UnitSkill CreateBy(SkillConfig config)
        {
            var skillClass = GetSkillByType(config.Type);
            skillClass.ConfigId = config.Id;
            skillClass.AreaOfEffect = config.AreaOfEffect;
            skillClass.ActivateTriggers = config.ActivateTriggers; 
            skillClass.CastRadius = config.CastRadius;
            skillClass.EffectRadius = config.EffectRadius;
            skillClass.CastTimeSeconds = config.CastTimeMinutes;
            skillClass.ConfigCooldownSeconds = config.CooldownMinutes;
            skillClass.SourceEventId = config.SourceEventId;
            skillClass.TargetEventId = config.TargetEventId;
            skillClass.Mask = config.Mask;
            skillClass.UnitCanApplyWhenRunning = config.UnitCanApplyWhenRunning;
            skillClass.EffectDelay = config.EffectDelay;
            skillClass.IsToFindFreeNodeForTargetPosition = config.IsToFindFreeNodeForTargetPosition;
            skillClass.IsAutomaticTargetting = config.IsAutomaticTargetting;
            skillClass.StartCooldownSeconds = config.StartCooldown;
            
            // The transition target is built recursively through GetById, so it is a fresh skill
            // too; a chain of transitions must end, as every step builds its target before
            // returning.
            if (!string.IsNullOrEmpty(config.TransitionToSkill))
                skillClass.SkillToTransform = GetById(config.TransitionToSkill);
            
            // ToArray forces the lazy GetSkillEffects, so every effect id is resolved while the
            // skill is built, and an unknown one throws here.
            skillClass.Effects = GetSkillEffects(config.EffectIds).ToArray();
            return skillClass;
        }
        
        private IEnumerable<SkillEffect> GetSkillEffects(IEnumerable<string> effectIds)
        {
            foreach(var effectId in effectIds)
                yield return _skillEffectRepository.GetById(effectId);
        }
        
        /// <summary>
        /// Only the listed SkillType values have a class; any other type throws
        /// ArgumentOutOfRangeException, which GetById passes on to its caller.
        /// </summary>
        private static UnitSkill GetSkillByType(SkillType type)
        {
            switch (type)
            {
                case SkillType.Grenade:
                    return new GrenadeSkill();
                case SkillType.Jetpack:
                    return new JetpackSkill();
                case SkillType.Railgun:
                    return new RailgunSkill();
                case SkillType.Misidentification:
                    return new MisidentificationSkill();
                case SkillType.Heal:
                    return new HealSkill();
                case SkillType.Resurrect:
                    return new ResurrectSkill();
                case SkillType.FreezeGrenade:
                    return new FreezeGrenadeSkill();
                case SkillType.FlashGrenade:
                    return new FlashGrenadeSkill();
                case SkillType.VacuumGrenade:
                    return new VacuumGrenadeSkill();
                case SkillType.Harpoon:
                    return new HarpoonSkill();
                case SkillType.LaunchScoutDrone:
                    return new LaunchScoutDroneSkill();
                case SkillType.ExplodeDrone:
                    return new ExplodeDroneSkill();
                case SkillType.ContactMine:
                    return new ContactMineSkill();
                case SkillType.Stealth:
                    return new StealthSkill();
                case SkillType.DeactivateStealth:
                    return new DeactivateStealthSkill();
                case SkillType.Shield:
                    return new ShieldSkill();
                default:
                    throw new ArgumentOutOfRangeException("config.Id", type, null);
            }
        }

    }
}
