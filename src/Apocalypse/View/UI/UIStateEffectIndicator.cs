/*
 * Shows this indicator while at least one state effect on the configured property is active on its
 * unit, and hides it when the last such effect is removed. Injection subscribes to the added and
 * removed signals. Matching added effects are collected in a list and removals shrink it. Dispose
 * unsubscribes both handlers and empties the list.
 */
using System.Collections.Generic;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.Signals;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.UI
{
    internal class UIStateEffectIndicator : UIUnitStateIndicator
    {
        private EntityStateEffectAddedSignal _stateEffectAdded;
        private EntityStateEffectRemovedSignal _stateEffectRemoved;
        /// <summary>
        /// Only effects whose Property equals this value, set per instance in the Unity inspector,
        /// are tracked.
        /// </summary>
        [SerializeField] private AffectedProperty _property;
        /// <summary>
        /// Matching effects still active; the marker hides once none remain.
        /// </summary>
        private readonly List<PropertyModificator> _activeEffects = new List<PropertyModificator>();

        [Inject]
        public void Inject(EntityStateEffectAddedSignal stateEffectAdded,
            EntityStateEffectRemovedSignal stateEffectRemoved)
        {
            _stateEffectRemoved = stateEffectRemoved;
            _stateEffectAdded = stateEffectAdded;
            _stateEffectAdded.Event += StateEffectAddedOnEvent;
            _stateEffectRemoved.Event += StateEffectRemovedOnEvent;
        }

        private void StateEffectRemovedOnEvent(StateEffectStorage.Data data)
        {
            // No unit check is needed because the effect reference already belongs to this unit.
            if (_activeEffects.Remove(data.Effect) && _activeEffects.Count == 0)
            {
                Hide();
            }
        }

        private void StateEffectAddedOnEvent(StateEffectStorage.Data data)
        {
            // Unit comes from the base indicator, so effects added to other units are ignored.
            if (data.Entity == Unit)
            {
                if (data.Effect.Property == _property)
                {
                    // Each matching effect is counted; the marker stays until the last one goes.
                    _activeEffects.Add(data.Effect);
                    Show();
                }
            }
        }

        protected override void Dispose()
        {
            base.Dispose();
            // Unsubscribing stops the signals from calling handlers on a disposed indicator.
            _stateEffectAdded.Event -= StateEffectAddedOnEvent;
            _stateEffectRemoved.Event -= StateEffectRemovedOnEvent;
            _stateEffectRemoved = null;
            _stateEffectAdded = null;
            _activeEffects.Clear();
        }
    }
}
