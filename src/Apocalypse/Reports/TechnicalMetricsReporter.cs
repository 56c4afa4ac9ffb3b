/*
 * Turns accumulated technical counters into min, average and max metrics and sends them, together
 * with activity times, through an ITechnicalMetricSender. A dump runs on every scene change and
 * once more in Dispose, after the scene handler is detached. Each counter holds one list of
 * measurements per scene. Each non-empty list is reported under a label built from the scene, the
 * session's game mode and an optional debug prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Bootstrap;
using Apocalypse.Services;
using Apocalypse.Settings;
using Apocalypse.Signals;
using Apocalypse.View.Entity;

namespace Apocalypse.Reports{

    public class TechnicalMetricsReporter : IDisposable
    {
        private readonly ITechnicalMetricSender _technicalMetricSender;
        private readonly GameSessionData _sessionData;
        private readonly SceneChangedSignal _sceneChangedSignal;
        private readonly PlayerSettings _playerSettings;

        public TechnicalMetricsReporter(ITechnicalMetricSender technicalMetricSender, GameSessionData sessionData, 
            SceneChangedSignal sceneChangedSignal, PlayerSettings playerSettings)
        {
            _technicalMetricSender = technicalMetricSender;
            _sessionData = sessionData;
            _sceneChangedSignal = sceneChangedSignal;
            _playerSettings = playerSettings;

            _sceneChangedSignal.Event += OnSceneChangedSignal;
        }

        public void Dispose()
        {
            _sceneChangedSignal.Event -= OnSceneChangedSignal;
            DumpMetrics();
        }

        private void OnSceneChangedSignal(SceneChangedSignal.Data data)
        {
            DumpMetrics();
        }

        private void DumpMetrics()
        {
            Dictionary<TechnicalCounter, TechnicalCounterList> counters = TechnicalMetrics.DumpCounters();
            // The debug setting is read on every dump, so a change takes effect at the next scene
            // change.
            bool isTechnicalDebugMode = _playerSettings.GetOrDefault(PlayerSettingKey.TechnicalDebugMode, false);
            string gameModePrefix = isTechnicalDebugMode ? "TechExtended " : string.Empty;

            foreach(KeyValuePair<TechnicalCounter, TechnicalCounterList> pair in counters) {
                TechnicalCounter counter = pair.Key;
                Dictionary<Scene, List<int>> sceneToMeasurements = pair.Value.GetDictionary();
                foreach(var perScenePair in sceneToMeasurements) {
                    var valueList = perScenePair.Value;
                    // Empty lists are skipped because Min and Max throw on an empty sequence.
                    if(valueList.Count == 0) {
                        continue;
                    }
                    // In debug core mode the whole label is replaced by "DebugCore".
                    var gameMode = DebugData.IsDebugCoreMode ? "DebugCore" : GetGameModeText(gameModePrefix, perScenePair.Key);
                    Report(counter, valueList, gameMode);
                }
            }

            Dictionary<string, int> activities = TechnicalMetrics.DumpActivities();
            foreach(KeyValuePair<string, int> activity in activities)
            {
                _technicalMetricSender.SendActivityTime(activity.Key, activity.Value);
            }
        }

        private string GetGameModeText(string gameModePrefix, Scene scene) {
            // Login (the splash scene) and lobby are not tied to a match, so no mode suffix is added, e.g.
            // "TechExtended GameLobby".
            if(scene == Scene.SplashScreen || scene == Scene.GameLobby) {
                return gameModePrefix + scene;
            }

            // The mode comes from the current session, not from when the measurement was taken.
            // Pvp2X2 gives " 2x2", Pvp1X1 gives " 1x1" and any other mode gives " Practice", e.g.
            // "TechExtended Battle 1x1".
            string playingModeText = _sessionData.GameMode == GameSessionData.Mode.Pvp2X2 ? " 2x2" : 
                (_sessionData.GameMode == GameSessionData.Mode.Pvp1X1 ? " 1x1" : " Practice");
            return gameModePrefix + scene + playingModeText;
        }

        private void Report(TechnicalCounter counter, List<int> valueList, string gameMode)
        {
            int min = valueList.Min();
            int max = valueList.Max();
            // The average is float division truncated toward zero, e.g. values 10 and 11 give 21 /
            // 2 = 10.5, which is sent as 10.
            int avg = (int) ( (float) valueList.Sum() / (float) valueList.Count);
            _technicalMetricSender.SendTechnicalMetric(gameMode, counter + " min", min);
            _technicalMetricSender.SendTechnicalMetric(gameMode, counter + " avg", avg);
            _technicalMetricSender.SendTechnicalMetric(gameMode, counter + " max", max);
        }
    }    
}
