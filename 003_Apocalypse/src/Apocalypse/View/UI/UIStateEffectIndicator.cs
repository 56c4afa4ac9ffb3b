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
        [SerializeField] private AffectedProperty _property;
        /// <summary>
        /// Holds the last matching effect added; removal only hides when that exact effect goes.
        /// </summary>
        private PropertyModificator _trackedEffect;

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
            if (data.Effect == _trackedEffect)
            {
                Hide();
            }
        }

        private void StateEffectAddedOnEvent(StateEffectStorage.Data data)
        {
            if (data.Entity == Unit)
            {
                if (data.Effect.Property == _property)
                {
                    // A newer matching effect replaces the tracked one, so removing the older
                    // effect no longer hides the marker.
                    _trackedEffect = data.Effect;
                    Show();
                }
            }
        }

        protected override void Dispose()
        {
            base.Dispose();
            _stateEffectAdded.Event -= StateEffectAddedOnEvent;
            _stateEffectRemoved.Event -= StateEffectRemovedOnEvent;
            _stateEffectRemoved = null;
            _stateEffectAdded = null;
            _trackedEffect = null;
        }
    }
}
