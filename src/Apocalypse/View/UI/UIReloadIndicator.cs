/*
 * Shows a reload icon for the bound unit when a reload starts, then schedules the icon to hide
 * once the reload time has passed.
 */
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.Signals;
using UniRx;
using Zenject;

namespace Apocalypse.View.UI
{
    public class UIReloadIndicator : UIUnitStateIndicator
    {
        private ReloadWeaponStartedSignal _reloadWeaponStartedSignal;
        private GameTime _gameTime;

        [Inject]
        public void Inject(ReloadWeaponStartedSignal reloadWeaponStartedSignal, GameTime gameTime)
        {
            _gameTime = gameTime;
            _reloadWeaponStartedSignal = reloadWeaponStartedSignal;
            _reloadWeaponStartedSignal.Event += ReloadWeaponStartedSignalOnEvent;
        }

        private void ReloadWeaponStartedSignalOnEvent(ReloadWeaponStartedSignal.Data data)
        {
            if (data.Unit != Unit)
            {
                return;
            }

            Show();
            // Reload length in seconds is ticks times the fixed tick time, so 10 ticks at 0.05
            // give 0.5 seconds. A new reload replaces any pending hide timer.
            HideAfterTimeout(data.ReloadTicks * _gameTime.ConstantTickTime);
        }

        protected override void Dispose()
        {
            base.Dispose();
            _reloadWeaponStartedSignal.Event -= ReloadWeaponStartedSignalOnEvent;
            _reloadWeaponStartedSignal = null;
        }
    }
}
