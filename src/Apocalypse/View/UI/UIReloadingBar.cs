/*
 * Draws a reload progress bar for the bound unit. A reload-start signal records the start and end
 * times and the weapon, fades the bar in and resets it to zero. Each update then fills the bar
 * from elapsed time. It stops when the end plus a delay passes or the weapon no longer has a
 * reload start tick, then fills the bar, fades it out and clears the weapon.
 */
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.Signals;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.UI
{
    public class UIReloadingBar : UIUnitStateIndicator
    {
        [SerializeField] public UIDoubleSlider ProgressBar;
        private ReloadWeaponStartedSignal _reloadWeaponStartedSignal;
        private GameTime _gameTime;
        private UIFadeAnimation _reloadingBarFader;

        private float _reloadingStart;
        private float _reloadingLength;
        private float _reloadingEnd;

        private Weapon _weapon;

        private const float ReloadingHideDelay = 0.5f;
        private const float ReloadLengthOffset = 0.2f;

        protected void Awake()
        {
            _reloadingBarFader = ProgressBar.gameObject.AddComponent<UIFadeAnimation>();
            _reloadingBarFader.Hide(true);

            Update = OnUpdate;
        }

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

            _reloadingStart = Time.time;
            // The offset stretches the bar past the tick-based length; for example, 10 ticks at
            // 0.05 give 0.5 + 0.2 = 0.7 seconds.
            _reloadingLength = data.ReloadTicks * _gameTime.ConstantTickTime + ReloadLengthOffset;
            _reloadingEnd = _reloadingStart + _reloadingLength;
            _weapon = data.Weapon;
            _reloadingBarFader.Show();
            ProgressBar.UpdateValue(0f, false);
        }

        private void OnUpdate()
        {
            // A null weapon means no reload is being shown, so the frame does nothing.
            if (_weapon == null)
            {
                return;
            }

            if (Time.time >= _reloadingEnd + ReloadingHideDelay || !_weapon.StartReloadWeaponTick.Value.HasValue)
            {
                ProgressBar.UpdateValue(1f, true);
                _reloadingBarFader.Hide();
                _weapon = null;
                return;
            }

            // This is the elapsed fraction of the span. With start 10.0 and end 10.7, at time
            // 10.35 it is 1 - 0.35/0.7 = 0.5. It is clamped because it exceeds 1 during the hide
            // delay.
            var value = 1f - (_reloadingEnd - Time.time) / (_reloadingEnd - _reloadingStart);
            ProgressBar.UpdateValue(Mathf.Clamp01(value), true);
        }

        protected override void Dispose()
        {
            base.Dispose();
            _reloadWeaponStartedSignal.Event -= ReloadWeaponStartedSignalOnEvent;
            _reloadWeaponStartedSignal = null;
            _weapon = null;
        }
    }
}
