// Stand-in for the analytics and crash-reporting plugins (Amplitude, GoogleAnalyticsV4, Fabric Crashlytics): they keep nothing and send nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Amplitude's client: calls are accepted and dropped.
/// </summary>
public class Amplitude
{
    private static Amplitude _instance;

    public static Amplitude Instance => _instance ?? (_instance = new Amplitude());

    public bool logging { get; set; }

    public void init(string apiKey)
    {
    }

    public void trackSessionEvents(bool enabled)
    {
    }

    public void startSession()
    {
    }

    public void endSession()
    {
    }

    public void logEvent(string eventName)
    {
    }

    public void logEvent(string eventName, IDictionary<string, object> properties)
    {
    }

    public void setUserId(string userId)
    {
    }

    public void setUserProperty(string property, string value)
    {
    }
}

/// <summary>
/// Google Analytics' component: calls are accepted and dropped.
/// </summary>
public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void StartSession()
    {
    }

    public void StopSession()
    {
    }

    public void LogScreen(string title)
    {
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
    }

    public void LogException(string exceptionDescription, bool isFatal)
    {
    }

    public void LogTiming(string timingCategory, long timingInterval, string timingName, string timingLabel)
    {
    }
}

namespace Fabric.Crashlytics
{
    /// <summary>
    /// Crash reporting: logs and exceptions are dropped; Crash still crashes.
    /// </summary>
    public static class Crashlytics
    {
        public static void Log(string message)
        {
        }

        public static void RecordCustomException(string name, string reason, string stackTraceString)
        {
        }

        public static void Crash()
        {
            throw new InvalidOperationException("Crashlytics.Crash: test crash");
        }
    }
}

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    /// <summary>
    /// Firebase's app: the dependencies are always there and the app does nothing.
    /// </summary>
    public class FirebaseApp
    {
        private static FirebaseApp _defaultInstance;

        public static FirebaseApp DefaultInstance => _defaultInstance ?? (_defaultInstance = new FirebaseApp());

        public static System.Threading.Tasks.Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return System.Threading.Tasks.Task.FromResult(DependencyStatus.Available);
        }
    }
}
