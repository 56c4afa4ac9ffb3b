/*
 * Base for disposables that announce their own disposal. Zenject injects a signal trigger through
 * the private method, and Dispose fires that trigger with this object as its data.
 */
using System;
using Apocalypse.Signals;
using Zenject;

namespace Apocalypse.Services
{
    public abstract class NotifyOnDispose : IDisposable
    {
        private NotifyOnDisposeSignal.Trigger _notifyOnDisposeTrigger;

        [Inject]
        private void Inject(NotifyOnDisposeSignal.Trigger notifyOnDisposeTrigger)
        {
            _notifyOnDisposeTrigger = notifyOnDisposeTrigger;
        }

        /// <summary>
        /// Overrides must call this base method for the signal to fire.
        /// </summary>
        public virtual void Dispose()
        {
            _notifyOnDisposeTrigger.Fire(
                new NotifyOnDisposeSignal.Data {
                    Object = this
                });
        }

    }
}
