/*
 * Each step walks the stored state effects and runs each through a two-stage lifecycle. An effect
 * with no EndTime is activated and stamped with an end time in game minutes. Any effect past that
 * time, or flagged IsToDeactivate, is deactivated and removed from storage. The command never
 * finishes by itself.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace Apocalypse.Commands.Game
{
    public class StateEffectsCommand : GameCommand
    {
        private readonly GameTime _gameTime;
        private readonly StateEffectActivator _stateEffectActivator;
        private readonly StateEffectStorage _stateEffectStorage;

        [Inject]
        public StateEffectsCommand(World world, StateEffectStorage stateEffectStorage, StateEffectActivator stateEffectActivator)
        {
            _gameTime = world.GameTime;
            _stateEffectStorage = stateEffectStorage;
            _stateEffectActivator = stateEffectActivator;
        }

        public override void Dispose()
        {}

        protected override GameCommandStatus PerformStep()
        {
            var totalMinutes = _gameTime.TotalMinutes.Value;

            var effects = _stateEffectStorage.GetEffects();
            for (var i = 0; i < effects.Count; i++)
            {
                var effect = effects[i];

                // A missing EndTime marks an effect that has not started yet. Stamping it means
                // later steps skip this branch. For example, TotalMinutes 100 and EffectTime 30
                // give EndTime 130.
                if (!effect.EndTime.HasValue)
                {
                    _stateEffectActivator.ActivateEffect(effect);
                    effect.EndTime = totalMinutes + (long)effect.EffectTime;
                }

                // This runs in the same pass as activation, so an effect with EffectTime 0 is
                // activated and deactivated in one step. IsToDeactivate ends an effect regardless
                // of its time.
                if ((effect.EndTime.HasValue && totalMinutes >= effect.EndTime.GetValueOrDefault()) || effect.IsToDeactivate)
                {
                    _stateEffectActivator.DeactivateEffect(effect);
                    _stateEffectStorage.RemoveFromStorage(effect);
                }
            }

            return GameCommandStatus.InProgress;
        }

        public class Factory : Factory<StateEffectsCommand>
        {}
    }
}
