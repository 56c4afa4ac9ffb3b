/*
 * Process-wide static store of debug state: grid positions for each unit, network timing figures,
 * and flags that turn off subsystems such as command processing, navigation, metrics, the event
 * bus and FOV raycasts. Reset clears the position maps and returns most values to their defaults,
 * but it leaves the Disable flags and MeasureCommandDelay as they are. A one-shot test chunk name
 * is kept in PlayerPrefs: EnableDebugTestChunk stores it and GetDebugTestChunk reads and removes
 * it. IsMainThread gives a meaningful answer only after SaveMainThreadReference has run on the
 * main thread.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Apocalypse.Model.Entity;
using Apocalypse.Navigation.Core;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Apocalypse.View.Entity
{
    public static class DebugData
    {
        /// <summary>
        /// Keyed by Unit instance; entries stay until Reset clears them.
        /// </summary>
        public static readonly Dictionary<Unit, Model.WorldPosition> UnitNextPositionsOnGrid = 
            new Dictionary<Unit, Model.WorldPosition>();
        
        /// <summary>
        /// Holds a queue of grid positions for each unit and is cleared together with the map
        /// above.
        /// </summary>
        public static readonly Dictionary<Unit, Queue<GridPos>> UnitLastPositionsOnGrid = 
            new Dictionary<Unit, Queue<GridPos>>();

        /// <summary>
        /// The fields below are mutable statics with no locking.
        /// </summary>
        public static string SelectedUnitId = null;
        public static int LastPlayedTick = 0;
        public static long RoundTrip = 0;
        public static float MaxRoundTrip = 0;
        public static bool IsDebugNetworkGame = false;
        public static bool IsPlayAgainstBots = false;
        public static bool IsDebugCoreMode;
        public static bool DisableCommandProcessor;
        public static bool DisableNavigation;
        public static bool DisableAggregatedMetrics;
        public static bool DisableEventBus;
        public static bool DisableFovRaycast;

        /// <summary>
        /// Static holder for one command-delay measurement: a switch, the entity being watched and
        /// its stopwatch.
        /// </summary>
        public static class MeasureCommandDelay
        {
            public static bool IsEnabled;
            public static GameEntity Unit;
            public static Stopwatch Stopwatch;
        }

        /// <summary>
        /// Null until SaveMainThreadReference runs.
        /// </summary>
        private static Thread _mainThread;

        /// <summary>
        /// True only while a chunk name is stored; GetDebugTestChunk deletes the key, so this turns
        /// false after one read.
        /// </summary>
        public static bool IsTestChunk => PlayerPrefs.HasKey(DebugTestChunkKey);
        
        private const string DebugTestChunkKey = "DebugTestChunk";

        /// <summary>
        /// Does not touch DisableCommandProcessor, DisableNavigation, DisableAggregatedMetrics,
        /// DisableEventBus, DisableFovRaycast or MeasureCommandDelay.
        /// </summary>
        public static void Reset()
        {
            UnitNextPositionsOnGrid.Clear();
            UnitLastPositionsOnGrid.Clear();
            SelectedUnitId = null;
            LastPlayedTick = 0;
            RoundTrip = 0;
            MaxRoundTrip = 0;
            IsDebugNetworkGame = false;
            IsPlayAgainstBots = false;
            IsDebugCoreMode = false;
        }

        /// <summary>
        /// Reads, deletes and saves in that order, so each stored name is returned only once.
        /// </summary>
        public static string GetDebugTestChunk()
        {
            var chunkName = PlayerPrefs.GetString(DebugTestChunkKey);
            PlayerPrefs.DeleteKey(DebugTestChunkKey);
            // Saving right away writes the deletion to disk, so the chunk is not picked up again
            // on the next launch.
            PlayerPrefs.Save();
            return chunkName;
        }
        
        public static void EnableDebugTestChunk(string chunkName)
        {
            // Saves immediately so the key survives a restart, which is what IsTestChunk and
            // GetDebugTestChunk check later.
            PlayerPrefs.SetString(DebugTestChunkKey, chunkName);
            PlayerPrefs.Save();
        }

        public static void SaveMainThreadReference()
        {
            // Must be called from the main thread, because it records whichever thread calls it.
            _mainThread = Thread.CurrentThread;
        }

        /// <summary>
        /// Before SaveMainThreadReference runs, _mainThread is null, so this returns false on every
        /// thread.
        /// </summary>
        public static bool IsMainThread()
        {
            return Thread.CurrentThread == _mainThread;
        }
    }
}
