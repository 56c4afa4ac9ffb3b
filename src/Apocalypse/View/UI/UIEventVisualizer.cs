/*
 * Turns each created game event into a pooled marker shown under this object. The signal handler
 * is attached only once, even if injection runs again.
 */
using Apocalypse.Services;
using Apocalypse.Signals;
using Apocalypse.Services.Events;
using Apocalypse.Utils;
using Apocalypse.View.Profiler;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.UI
{
    public class UIEventVisualizer : ProfiledMonoBehaviour
    {
        bool _isInitialized;

        [Inject]
        public void Initialize(
            EventCreatedSignal eventCreatedSignal, UIEventMarker.Pool markerPool,
            Apocalypse.Utils.ILogger logger)
        {
            // Guards against injection running twice and attaching the handler twice, which would
            // place two markers per event.
            if (_isInitialized)
                return;
            _isInitialized = true;

            eventCreatedSignal.Event += eventData =>
            {
                var eventMarker = markerPool.GetObject(eventData);
                // Passing false keeps the marker's local transform values rather than its world
                // position.
                eventMarker.transform.SetParent(transform, false);
            };
        }
    }
}
