/*
 * Shows a coloured bar while the bound unit's weapon warms up or cools down, driven by the
 * warmup-changed signal. A cancel hides the bar and drops both timers. A start sets the colour,
 * schedules the bar to appear after a short delay if it is hidden, and schedules a hide.
 */
using Apocalypse.Model;
using Apocalypse.Signals;
using Apocalypse.Utils;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Apocalypse.View.UI
{
    [RequireComponent(typeof(Image))]
    public class UIWarmupIndicator : UIUnitStateIndicator
    {
        [SerializeField] public Color WarmpupColor;
        [SerializeField] public Color CooldownColor;
        private WeaponWarmupChangedSignal _weaponWarmupChangedSignal;
        private Image _image;
        private GameTime _gameTime;

        protected const float WarmupWeaponAppearDelay = 0.3f;

        protected void Awake()
        {
            _image = GetComponent<Image>();
        }

        [Inject]
        public void Inject(WeaponWarmupChangedSignal weaponWarmupChangedSignal, GameTime gameTime)
        {
            _gameTime = gameTime;
            _weaponWarmupChangedSignal = weaponWarmupChangedSignal;
            _weaponWarmupChangedSignal.Event += ProcessWarmupWeaponSignal;
        }

        protected override void Dispose()
        {
            base.Dispose();

            _weaponWarmupChangedSignal.Event -= ProcessWarmupWeaponSignal;
            _weaponWarmupChangedSignal = null;
        }

        private void ProcessWarmupWeaponSignal(WeaponWarmupChangedSignal.Data data)
        {
            if (data.Unit != Unit)
            {
                return;
            }

            if (data.State == WeaponWarmupChangedSignal.WarmupState.CancelledWarmupOrCooldown)
            {
                Hide();
                // Hide alone leaves a pending show timer alive that could reopen the bar, so both
                // timers are reset.
                ResetTimers();
                return;
            }

            var isWarmup = data.State == WeaponWarmupChangedSignal.WarmupState.StartedWarmup;

            _image.color = isWarmup ? WarmpupColor : CooldownColor;
            var time = data.Ticks * _gameTime.ConstantTickTime;
            if (!gameObject.activeSelf)
            {
                ShowAfterTimeout(WarmupWeaponAppearDelay);
            }

            // The bar hides after the full phase time only when that time exceeds 0.8 seconds;
            // otherwise it hides after 0.8 seconds. For example, 1.0 seconds gives 0.5 > 0.3 and
            // keeps 1.0, while 0.5 seconds gives 0.0 and falls back to 0.8.
            HideAfterTimeout(time - 0.5f > WarmupWeaponAppearDelay ? time : 0.8f);
        }
    }
}
