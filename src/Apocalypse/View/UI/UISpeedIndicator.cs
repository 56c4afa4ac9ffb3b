/*
 * Shows the indicator while the unit's movement speed is below, above or equal to its base value,
 * matching the configured direction. The check reruns on each update-driven speed change.
 */
using Apocalypse.Model.Entity;
using Apocalypse.Utils;
using UniRx;
using UnityEngine;

namespace Apocalypse.View.UI
{
    internal class UISpeedIndicator : UIUnitStateIndicator
    {
        public enum ChangeDirection
        {
            Equals,
            Increase, 
            Decrease,
        }

        [SerializeField] private ChangeDirection _changeDirection;

        public override void Initialize(HumanUnit unit)
        {
            base.Initialize(unit);

            // AddTo ties the subscription's life to this component, so Dispose has nothing to
            // release for it.
            unit.MovementSpeed.ObserveOnUpdate().ProfiledSubscribe(_ =>
            {
                UpdateVisibility();
            }, "UISpeedIndicator.ObserveMovementSpeed").AddTo(this);
        }

        private void UpdateVisibility()
        {
            var unitValue = Unit.MovementSpeed.Value;
            var unitValueBaseValue = Unit.MovementSpeed.BaseValue;

            var currentDirection = unitValue < unitValueBaseValue ? ChangeDirection.Decrease
                : unitValue > unitValueBaseValue ? ChangeDirection.Increase
                : ChangeDirection.Equals;

            // A mismatch hides the indicator after a 0.25 second timer rather than at once, and
            // each mismatch restarts that timer.
            if (currentDirection == _changeDirection)
            {
                Show();
            }
            else
            {
                HideAfterTimeout(0.25f);
            }
        }
    }
}
