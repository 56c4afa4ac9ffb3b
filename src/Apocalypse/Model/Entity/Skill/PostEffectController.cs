/*
 * Applies follow-up effects when a state effect is removed from a unit. On each removal signal it
 * looks up every listed post-effect id in the repository and applies it. The subscription lasts
 * from construction until Dispose.
 */
using System;
using UnityEngine;
using Apocalypse.Services.LevelInit;
using Apocalypse.Signals;

namespace Apocalypse.Model.Entity.Skill
{
    public class PostEffectController : IDisposable
    {
        private readonly EntityStateEffectRemovedSignal _effectRemovedSignal;
        private readonly SkillEffectRepository _effectRepository;

        public PostEffectController(EntityStateEffectRemovedSignal effectRemovedSignal, SkillEffectRepository effectRepository)
        {
            _effectRemovedSignal = effectRemovedSignal;
            _effectRepository = effectRepository;
            _effectRemovedSignal.Event += OnEffectRemoved;
        }

        public void Dispose()
        {
            _effectRemovedSignal.Event -= OnEffectRemoved;
        }

        private void OnEffectRemoved(StateEffectStorage.Data data)
        {
            var entity = data.Entity;
            // Entities that are not units get no post-effects.
            if (entity is Unit unit)
            {
                foreach (var postEffect in data.PostEffects)
                {
                    var effect = _effectRepository.GetById(postEffect);
                    // No skill is passed, and the unit is both source and target, at its position
                    // at the time of removal.
                    effect.Apply(null, unit, unit, unit.Position.Value);
                }
            }
        }
    }
}
