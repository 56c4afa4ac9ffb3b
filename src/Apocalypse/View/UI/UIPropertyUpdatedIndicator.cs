/*
 * Shows the indicator while the configured property is modified on the bound unit, driven only by
 * the updated-property signal. An applied update shows it and a removed one hides it. Updates for
 * other entities or other properties leave it unchanged.
 */
using Apocalypse.Model.Entity.Skill;
using Apocalypse.Signals;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.UI
{
    internal class UIPropertyUpdatedIndicator : UIUnitStateIndicator
    {
        private EntityStateEffectAddedSignal _stateEffectAdded;
        private EntityStateEffectRemovedSignal _stateEffectRemoved;
        /// <summary>
        /// The inspector-set property this instance watches; updates for any other property are
        /// ignored.
        /// </summary>
        [SerializeField] private AffectedProperty _property;
        private PropertyModificator _trackedProperty;
        private UpdatedEntityPropertySignal _updatedPropertySignal;

        [Inject]
        public void Inject(UpdatedEntityPropertySignal updatedPropertySignal)
        {
            _updatedPropertySignal = updatedPropertySignal;
            _updatedPropertySignal.Event += PropertyUpdatedOnEvent;
        }

        private void PropertyUpdatedOnEvent(UpdatedEntityPropertySignal.Data data)
        {
            if (data.Entity == Unit)
            {
                if (data.Property == _property)
                {
                    if (data.IsApplied)
                    {
                        Show();
                    }
                    else
                    {
                        Hide();
                    }
                }
            }
        }

        protected override void Dispose()
        {
            base.Dispose();
            // The guard covers a Dispose that runs without Inject having run. Clearing the field
            // makes a second Dispose skip this step.
            if (_updatedPropertySignal != null)
            {
                _updatedPropertySignal.Event -= PropertyUpdatedOnEvent;
                _updatedPropertySignal = null;
            }
        }
    }
}
