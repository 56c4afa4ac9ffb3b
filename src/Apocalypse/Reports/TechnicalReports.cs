/*
 * Collects technical counter values and activity durations in static storage until a reporter
 * dumps them. Each counter value is filed under the scene that SceneLoader reports as active, in
 * one list per scene. The dump methods swap in fresh collections and hand the old ones to the
 * caller, so values returned by one dump are not returned again.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Bootstrap;
using Apocalypse.NetClient.Metrics;
using UnityEngine;

namespace Apocalypse.Reports
{
    public class TechnicalCounterList
    {
        private readonly Dictionary<Scene, List<int>> _values;

        public TechnicalCounterList()
        {
            _values = new Dictionary<Scene, List<int>>();
            // Every Scene value gets an empty list up front, so SaveValue never misses a key and
            // scenes with no values still appear in the dictionary.
            foreach (Scene scene in Enum.GetValues(typeof(Scene)))
            {
                _values[scene] = new List<int>();
            }
        }

        public void SaveValue(Scene scene, int value)
        {
            _values[scene].Add(value);
        }
        
        public Dictionary<Scene, List<int>> GetDictionary()
        {
            // Returns the live dictionary, not a copy.
            return _values;
        }
    }

    public class TechnicalMetrics
    {
        private static Dictionary<TechnicalCounter, TechnicalCounterList> _counters;
        private static Dictionary<string, int> _activities;
        
        static TechnicalMetrics()
        {
            InitializeCounters();
            _activities = new Dictionary<string, int>();
        }

        public static void ReportCounter(TechnicalCounter counter, int value)
        {
            Scene scene = SceneLoader.GetActiveScene();
            // Values reported while the active scene is Invalid are dropped.
            if ( scene == Scene.Invalid )
            {
                return;
            }
            
	        _counters[counter].SaveValue(scene, value);
        }

        public static Dictionary<TechnicalCounter, TechnicalCounterList> DumpCounters()
        {
            // The old dictionary is handed over untouched, and later reports go to the new one.
            Dictionary<TechnicalCounter, TechnicalCounterList> currentCounters = _counters;
            InitializeCounters();
            return currentCounters;
        }

        public static MetricsContext StartMeasure()
        {
            return MetricsContext.New();
        }

        public static void StopMeasure(MetricsContext context, string activity)
        {
            try
            {
                long durationMs = context.GetDurationMillis();
                // Add throws on an activity name already recorded since the last dump. The catch
                // then logs a warning and the first duration stays. Durations are cast to int.
                _activities.Add(activity, (int)durationMs);
            }
            catch ( Exception e )
            {
                Debug.LogWarning($"Unable to register activity: {e.Message}");
            }
        }

        public static Dictionary<string, int> DumpActivities()
        {
            Dictionary<string, int> activities = _activities;
            _activities = new Dictionary<string, int>();
            return activities;
        }

        private static void InitializeCounters()
        {
            _counters = new Dictionary<TechnicalCounter, TechnicalCounterList>();
            foreach ( TechnicalCounter counter in Enum.GetValues(typeof(TechnicalCounter)) )
            {
                _counters[counter] = new TechnicalCounterList();
            }
        }
    }
}
