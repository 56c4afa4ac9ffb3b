/*
 * Holds two senders of business events to analytics services behind IBusinessEventSender. The
 * first configures a shared analytics client in its constructor and builds event names by joining
 * the parts with spaces. The second is a scene component that also sends errors, technical
 * counters and timings. Its client comes from a serialized field, and its session starts in Awake.
 */
using Apocalypse.Reports;

namespace Apocalypse.View.Utils
{
    public class AmplitudeAnalyticsAdapter : IBusinessEventSender
    {
        private const string AmplitudeProjectApiKey = "AMPLITUDE_API_KEY";

        /// <summary>
        ///   Used for debug purposes.
        /// </summary> 
        private bool _useDebugLogs = false;

        private readonly Amplitude _amplitude;

        public AmplitudeAnalyticsAdapter()
        {
            // Logging and session tracking are set before init, and the session starts only after
            // init.
            _amplitude = Amplitude.Instance;

            _amplitude.logging = _useDebugLogs;
            _amplitude.trackSessionEvents(true);
            _amplitude.init(AmplitudeProjectApiKey);
            _amplitude.startSession();
        }

        public void SendUserScreen(string screen)
        {
            _amplitude.logEvent(screen);
        }

        public void SendBusinessEvent(string eventName, ReportOptions reportOptions)
        {
            var properties = reportOptions.GetReportProperties();
            _amplitude.logEvent(eventName, properties);
        }

        /// <summary>
        /// The counter is not sent. Action "Shop" and label "Grenade" log an event named "Shop
        /// Grenade".
        /// </summary>
        public void SendBusinessEvent(string eventAction, string eventLabel, int counter)
        {
            _amplitude.logEvent($"{eventAction} {eventLabel}");
        }

        public void SendBusinessEvent(string overrideEventCategory, string eventAction, string eventLabel, int counter)
        {
            _amplitude.logEvent($"{overrideEventCategory} {eventAction} {eventLabel}");
        }

        public void SendEndSession()
        {
            _amplitude.endSession();
        }

        /// <summary>
        /// Sets the player id as the user id and the display name as a user property.
        /// </summary>
        public void SendUserId(string playerId, string name)
        {
            _amplitude.setUserId(playerId);
            _amplitude.setUserProperty("Name", name);
        }
    }

    public class GoogleAnalyticsAdapter : Apocalypse.View.Profiler.ProfiledMonoBehaviour, IErrorSender, IBusinessEventSender, ITechnicalMetricSender
    {
        /// <summary>
        /// Assigned in the inspector. Every method dereferences it, so it must be set before Awake
        /// runs.
        /// </summary>
        [UnityEngine.SerializeField]
        private GoogleAnalyticsV4 _googleAnalytics;
        private readonly bool _debug = false;

        public void SendUserScreen(string screen)
        {
            _googleAnalytics.LogScreen(screen);
        }

        public void SendBusinessEvent(string eventName, ReportOptions reportOptions)
        {
            if (_debug)
            {
                Log(eventName);
            }

            // Report options are not sent. The event name serves as both action and label, with
            // value 0, under category "Business".
            _googleAnalytics.LogEvent("Business", eventName, eventName, 0);
        }

        public void SendBusinessEvent(string eventAction, string eventLabel, int value)
        {
            if (_debug)
            {
                Log($"SendBusinessEvent {eventAction} {eventLabel} {value}");
            }

            _googleAnalytics.LogEvent("Business", eventAction, eventLabel, value);
        }

        public void SendBusinessEvent(string overrideBusinessCategory, string eventAction, string eventLabel, int value)
        {
            if (_debug)
            {
                Log($"SendBusinessEvent {overrideBusinessCategory} {eventAction} {eventLabel} {value}");
            }

            _googleAnalytics.LogEvent(overrideBusinessCategory, eventAction, eventLabel, value);
        }

        public void SendEndSession()
        {
            _googleAnalytics.StopSession();
        }

        /// <summary>
        /// Does nothing, so user ids are not sent through this adapter.
        /// </summary>
        public void SendUserId(string playerId, string name)
        {
        }

        public void SendError(string error)
        {
            _googleAnalytics.LogException(error, false);
        }

        public void SendTechnicalMetric(string gameMode, string counter, int value)
        {
            if (_debug)
            {
                Log($"SendTechnicalMetric {gameMode} {counter} {value}");
            }

            // Sent under category "Technical", with the game mode as action and the counter name
            // as label.
            _googleAnalytics.LogEvent("Technical", gameMode, counter, value);
        }

        public void SendActivityTime(string activity, int time)
        {
            if ( _debug )
            {
                Log($"SendActivityTime {activity} {time}");
            }
            // The activity name is used as both the timing name and the label.
            _googleAnalytics.LogTiming("Technical", time, activity, activity);
        }

        private void Awake()
        {
            _googleAnalytics.StartSession();
        }

        private void Log(string eventName)
        {
            // Writes at error level, with this component as the log context.
            UnityEngine.Debug.LogError("SendBusinessEvent " + eventName, this);
        }
    }
}
