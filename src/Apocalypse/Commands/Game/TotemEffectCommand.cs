/*
 * Applies lingering area effects from placed totems. ActivateTotemEffectSignal adds a totem with
 * its end tick; the subscription is made in the constructor and dropped in Dispose. Every fifth
 * step, each active totem applies its skill effect to every valid target around its position.
 * Every step, totems whose end tick equals the current tick are removed from the list.
 */
using System.Collections.Generic;
using Apocalypse.Commands.UnitAction;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.Services;
using Apocalypse.Signals;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace Apocalypse.Commands.Game
{
    public class TotemEffectCommand : GameCommand
    {
        /// <summary>
        /// Number of steps between pulses. The counter counts 1 to 5, fires on the fifth step and
        /// resets to 0.
        /// </summary>
        private const int _checkEveryTicks = 5;

        private readonly ActivateTotemEffectSignal _activateTotemEffectSignal;
        private readonly GameTime _time;
        private readonly AffectedEntitySelector _affectedEntitySelector;

        /// <summary>
        /// Filled by the signal handler and drained by DeactivateExpiredTotems.
        /// </summary>
        private readonly List<TotemData> _activeTotems;

        /// <summary>
        /// This is this command's own step counter, not the game tick. Pulse timing therefore
        /// follows command steps, not the moment a totem was placed.
        /// </summary>
        private int _currentTick;

        public TotemEffectCommand(ActivateTotemEffectSignal activateTotemEffectSignal, GameTime time, AffectedEntitySelector affectedEntitySelector)
        {
            _activateTotemEffectSignal = activateTotemEffectSignal;
            _time = time;
            _affectedEntitySelector = affectedEntitySelector;

            _activeTotems = new List<TotemData>();

            _activateTotemEffectSignal.Event += OnActivateTotemEffect;
        }

        public override void Dispose()
        {
            _activateTotemEffectSignal.Event -= OnActivateTotemEffect;
        }

        protected override GameCommandStatus PerformStep()
        {
            _currentTick++;
            if (_currentTick == _checkEveryTicks)
            {
                _currentTick = 0;
                AffectEntities();
            }
            DeactivateExpiredTotems();
            return GameCommandStatus.InProgress;
        }

        private void OnActivateTotemEffect(ActivateTotemEffectSignal.Data data)
        {
            // The duration is converted to ticks with truncation. For example, TotemDuration 3
            // with ConstantTickTime 0.2 gives 15 ticks, and 2.5 with 0.4 gives 6.
            var totemData = new TotemData
            {
                ActorUnit = data.Unit,
                Skill = data.Skill,
                SkillEffect = data.SkillEffect,
                EffectPosition = data.EffectPosition,
                EndTick = _time.Tick + (int)(data.SkillEffect.TotemDuration / _time.ConstantTickTime)
            };
            _activeTotems.Add(totemData);
        }

        private void AffectEntities()
        {
            for (var i = 0; i < _activeTotems.Count; i++)
            {
                var totemData = _activeTotems[i];
                var position = totemData.EffectPosition;
                // Candidates are found with a raycast around the totem using the skill's
                // EffectRadius.
                var entities = _affectedEntitySelector.RaycastEntitiesAround(position, totemData.Skill.EffectRadius);

                for (var j = 0; j < entities.Count; j++)
                {
                    var entity = entities[j];
                    // The skill effect decides, relative to the unit that placed the totem, which
                    // entities it may affect.
                    if(!totemData.SkillEffect.IsCorrectTarget(totemData.ActorUnit, entity))
                        continue;

                    // The totem's own position is passed as the hit point, not the entity's
                    // position.
                    var hitPoint = totemData.EffectPosition;
                    totemData.SkillEffect.Apply(totemData.Skill, totemData.ActorUnit, entity, hitPoint);
                }
            }
        }

        private void DeactivateExpiredTotems()
        {
            // Expired totems are collected first and removed afterwards, so the list isn't changed
            // while it is being indexed.
            var expiredTotemsList = new List<TotemData>();
            var currentTick = _time.Tick;
            for (var i = 0; i < _activeTotems.Count; i++)
            {
                var totemData = _activeTotems[i];
                // A totem expires on the step whose tick equals its EndTick.
                if(totemData.EndTick == currentTick)
                    expiredTotemsList.Add(totemData);
            }

            for (var i = 0; i < expiredTotemsList.Count; i++)
            {
                var expiredTotem = expiredTotemsList[i];
                _activeTotems.Remove(expiredTotem);
            }
        }

        /// <summary>
        /// Holds everything needed to reapply the effect on each pulse: who cast it, which skill
        /// and effect, where, and until which tick.
        /// </summary>
        private class TotemData
        {
            public int EndTick { get; set; }
            public Unit ActorUnit { get; set; }
            public SkillEffect SkillEffect { get; set; }
            public WorldPosition EffectPosition { get; set; }
            public UnitSkill Skill { get; set; }
        }

        public class Factory : Factory<TotemEffectCommand>
        {}
    }
}
