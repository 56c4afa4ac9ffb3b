/*
 * Shows a low-energy warning while the unit's energy is at or below 30% of its maximum cap. The
 * check reruns on each update-driven energy change.
 */
using System;
using Apocalypse.Model.Entity;
using Apocalypse.Utils;
using UniRx;

namespace Apocalypse.View.UI
{
    internal class UIEnergyIndicator : UIUnitStateIndicator
    {
        private IDisposable _subscription;

        private const float EnergyThreshold = 0.3f;

        public override void Initialize(HumanUnit unit)
        {
            base.Initialize(unit);
            // For example, energy 30 with a cap of 100 gives 0.3, which shows the icon, while 31
            // gives 0.31 and hides it.
            _subscription = unit.Energy.ObserveOnUpdate().ProfiledSubscribe(
                e => { ShowOrHide(e / Unit.MaxEnergyCap <= EnergyThreshold); },
                "UIEnergyIndicator");
        }

        protected override void Dispose()
        {
            base.Dispose();
            _subscription.Dispose();
        }
    }
}
