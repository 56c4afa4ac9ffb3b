/*
 * Base for indicators bound to one unit. Initialize stores the unit and hides the object, and
 * subclasses toggle visibility through Show, Hide and delayed variants that run one main-thread
 * timer each. Starting a delayed variant replaces the earlier timer of its kind. Dispose runs from
 * OnDestroy and drops the unit and both timers, and subclasses extend it to unsubscribe their
 * signals.
 */
using System;
using Apocalypse.Model.Entity;
using Apocalypse.Utils;
using Apocalypse.View.Profiler;
using UniRx;
using UnityEngine;

namespace Apocalypse.View.UI
{
    public abstract class UIUnitStateIndicator : ProfiledMonoBehaviour
    {
        protected HumanUnit Unit;
        private IDisposable _hideTimeout;
        private IDisposable _showTimeout;

        public virtual void Initialize(HumanUnit unit)
        {
            Unit = unit;
            Hide(true);
        }

        protected virtual void Dispose()
        {
            Unit = null;

            ResetTimers();
        }

        public void ResetTimers()
        {
            if (_showTimeout != null)
            {
                _showTimeout.Dispose();
                _showTimeout = null;
            }

            if (_hideTimeout != null)
            {
                _hideTimeout.Dispose();
                _hideTimeout = null;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Dispose();
        }

        /// <summary>
        /// Disposing the old subscription cancels its timer, so only the latest call decides when
        /// the hide happens.
        /// </summary>
        protected void HideAfterTimeout(float time)
        {
            if (_hideTimeout != null)
            {
                _hideTimeout.Dispose();
            }

            _hideTimeout =
                Observable.Timer(TimeSpan.FromSeconds(time), Scheduler.MainThread).ProfiledSubscribe(_ => { Hide(); },
                    "UIUnitStateIndicator.HideAfterTimeout");
        }

        protected void Show()
        {
            // Only the show timer is cleared here; a pending hide timer keeps running and can
            // still hide the object later.
            gameObject.SetActive(true);
            if (_showTimeout != null)
            {
                _showTimeout.Dispose();
                _showTimeout = null;
            }
        }

        protected void ShowAfterTimeout(float time)
        {
            if (_showTimeout != null)
            {
                _showTimeout.Dispose();
            }

            _showTimeout =
                Observable.Timer(TimeSpan.FromSeconds(time), Scheduler.MainThread).ProfiledSubscribe(_ => { Show(); },
                    "UIUnitStateIndicator.ShowAfterTimeout");
        }

        protected void Hide(bool immediate = false)
        {
            gameObject.SetActive(false);
            if (_hideTimeout != null)
            {
                _hideTimeout.Dispose();
                _hideTimeout = null;
            }
        }

        protected void ShowOrHide(bool show)
        {
            if (show)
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
