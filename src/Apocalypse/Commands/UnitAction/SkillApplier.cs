/*
 * Applies one unit's skill effects. AffectEntity directly applies every effect that is not
 * totem-like and accepts the target. ActivateTotemLikeEffects only fires a signal for each
 * totem-like effect at a position. The two methods handle disjoint sets of effects, split by
 * IsTotemLike.
 */
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.Services.Entity;
using Apocalypse.Signals;
using Zenject;

namespace Apocalypse.Commands.UnitAction
{
    public class SkillApplier
    {
        private readonly Unit _unit;
        private readonly UnitSkill _skill;
        private readonly Apocalypse.Signals.ActivateTotemEffectSignal.Trigger _activateTotemTrigger;

        public SkillApplier(Unit unit, UnitSkill skill, Apocalypse.Signals.ActivateTotemEffectSignal.Trigger activateTotemTrigger)
        {
            _unit = unit;
            _skill = skill;
            _activateTotemTrigger = activateTotemTrigger;
        }

        public void AffectEntity(GameEntity affectedEntity, WorldPosition effectPosition)
        {
            // Effects are checked in array order. The skill is notified once for each effect
            // applied, so one target can produce several notifications.
            for (int i = 0; i < _skill.Effects.Length; i++)
            {
                SkillEffect effect = _skill.Effects[i];
                if (effect.IsTotemLike())
                    continue;

                // The target check receives the affected entity as given, even when it is null.
                bool isCorretTarget = effect.IsCorrectTarget(_unit, affectedEntity);
                if (isCorretTarget)
                {
                    effect.Apply(_skill, _unit, affectedEntity, effectPosition);
                    NotifyEntityAffected(affectedEntity, effectPosition);
                }
            }
        }

        public void ActivateTotemLikeEffects(WorldPosition target)
        {
            for (var i = 0; i < _skill.Effects.Length; i++)
            {
                var effect = _skill.Effects[i];
                if (effect.IsTotemLike())
                {
                    // Nothing is applied here. The signal carries the unit, skill, effect and
                    // target position to its handler.
                    _activateTotemTrigger.Fire(new Apocalypse.Signals.ActivateTotemEffectSignal.Data()
                    {
                        Unit = _unit,
                        Skill = _skill,
                        SkillEffect = effect,
                        EffectPosition = target
                    });
                }
            }
        }

        private void NotifyEntityAffected(GameEntity affectedEntity, WorldPosition effectPosition)
        {
            // With no affected entity, the casting unit is reported as the target.
            _skill.NotifyApplyOnTarget(affectedEntity ?? _unit, effectPosition);
        }

        /// <summary>
        /// Lets callers build an applier per unit and skill while the totem trigger is injected
        /// once.
        /// </summary>
        public class Factory : IFactory<Unit, UnitSkill, SkillApplier>
        {
            private readonly Apocalypse.Signals.ActivateTotemEffectSignal.Trigger _totemTrigger;

            public Factory(Apocalypse.Signals.ActivateTotemEffectSignal.Trigger totemTrigger)
            {
                _totemTrigger = totemTrigger;
            }
            
            public SkillApplier Create(Unit param1, UnitSkill param2)
            {
                return new SkillApplier(param1, param2, _totemTrigger);
            }
        }
    }
}
