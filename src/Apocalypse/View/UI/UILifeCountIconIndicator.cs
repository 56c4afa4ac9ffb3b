/*
 * Shows a unit's life count as one of two sprites. The sprite swaps on each emission of the unit's
 * life-count stream and once during Initialize. The indicator is made visible right after the base
 * class hides it.
 */
using System;
using Apocalypse.Model.Entity;
using Apocalypse.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Apocalypse.View.UI
{
    public class UILifeCountIconIndicator : UIUnitStateIndicator
    {
        [SerializeField] protected Sprite FullLifeSprite;
        [SerializeField] protected Sprite NoLifeSprite;
        [SerializeField] protected Image Icon;

        private IDisposable _lifeCountStream;

        public override void Initialize(HumanUnit unit)
        {
            base.Initialize(unit);
            Show();
            _lifeCountStream = unit.LifeCount.ProfiledSubscribe(_ => { UpdateIcon(); }, "UILifeCountIconIndicator.UpdateLifeCount");
            UpdateIcon();
        }

        private void UpdateIcon()
        {
            var lifeCount = Unit.LifeCount.Value;
            // A count of 1 or less, including zero or negative, shows the no-life sprite; 2 and
            // above show the full-life sprite.
            Icon.sprite = lifeCount <= 1 ? NoLifeSprite : FullLifeSprite;
        }

        protected override void Dispose()
        {
            base.Dispose();
            if (_lifeCountStream != null)
            {
                _lifeCountStream.Dispose();
            }

            _lifeCountStream = null;
        }
    }
}
