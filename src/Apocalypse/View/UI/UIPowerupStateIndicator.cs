/*
 * Shows the indicator while a powerup of the configured type is active on the bound unit.
 * Activation and deactivation signals arrive for any unit and powerup, so each handler matches
 * both the unit and the powerup type before showing or hiding. Subscriptions are made at injection
 * and removed in Dispose, which the base class calls on destroy.
 */
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Signals;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.UI
{
    public class UIPowerupStateIndicator : UIUnitStateIndicator
    {
        private PowerupActivatedSignal _powerupActivatedSignal;
        private PowerupDeactivatedSignal _powerupDeactivatedSignal;
        /// <summary>
        /// Set in the inspector; it selects which powerup type this instance reacts to.
        /// </summary>
        [SerializeField] private PowerupType _powerupType;

        [Inject]
        public void Inject(PowerupActivatedSignal powerupActivatedSignal, PowerupDeactivatedSignal powerupDeactivatedSignal)
        {
            _powerupDeactivatedSignal = powerupDeactivatedSignal;
            _powerupActivatedSignal = powerupActivatedSignal;
            _powerupActivatedSignal.Event += PowerupActivatedSignalOnEvent;
            _powerupDeactivatedSignal.Event += PowerupDeactivatedSignalOnEvent;
        }

        private void PowerupDeactivatedSignalOnEvent(PowerupDeactivatedSignal.Data data)
        {
            if (data.Unit == Unit && data.Powerup.PowerupType == _powerupType)
            {
                Hide();
            }
        }

        private void PowerupActivatedSignalOnEvent(PowerupActivatedSignal.Data data)
        {
            if (data.Unit == Unit && data.Powerup.PowerupType == _powerupType)
            {
                Show();
            }
        }

        protected override void Dispose()
        {
            base.Dispose();
            _powerupActivatedSignal.Event -= PowerupActivatedSignalOnEvent;
            _powerupDeactivatedSignal.Event -= PowerupDeactivatedSignalOnEvent;
        }
    }
}
