/*
 * Saves achievement progress during play and reports it to the social platform when the player
 * returns from a battle to the lobby. Callers add increments through SaveAchievementProgress. The
 * scene-change signal then loads the player's current achievements, and that callback drains the
 * saved totals and reports each one. The instance must be disposed to detach from the signal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Bootstrap;
using Apocalypse.Commands.UnitAction;
using Apocalypse.Services;
using Apocalypse.Signals;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Zenject;
using Social = UnityEngine.Social;

namespace Apocalypse
{
    public class AchievementReporter : IDisposable
    {
        private readonly IPlayerIdentifier _playerIdentifier;
        private readonly SceneChangedSignal _sceneChangedSignal;
        /// <summary>
        /// Maps each reportable achievement to its platform id. Any SocialAchievement saved without
        /// an entry here makes the lookup in IncreaseAchievement throw.
        /// </summary>
        private readonly Dictionary<SocialAchievement, string> _achievementIds;
        /// <summary>
        /// Holds pending increments per achievement, summed since the last report. Access is
        /// guarded by locking on this dictionary itself.
        /// </summary>
        private readonly Dictionary<SocialAchievement, float> _savedAchievements; 

        public AchievementReporter(IPlayerIdentifier playerIdentifier, SceneChangedSignal sceneChangedSignal)
        {
            _playerIdentifier = playerIdentifier;
            _sceneChangedSignal = sceneChangedSignal;
            _savedAchievements = new Dictionary<SocialAchievement, float>();
            _achievementIds = new Dictionary<SocialAchievement, string>
            {
                { SocialAchievement.ThrowGrenade, "ACHIEVEMENT_ID_THROW_GRENADE" },
                { SocialAchievement.TutorialCompleted, "ACHIEVEMENT_ID_TUTORIAL_COMPLETED" }
            };

            _sceneChangedSignal.Event += OnSceneChanged;
        }

        #region IDisposable Members

        public void Dispose()
        {
            _sceneChangedSignal.Event -= OnSceneChanged;
        }

        #endregion

        /// <summary>
        /// Repeated calls add up: saving 5 and then 10 for ThrowGrenade leaves 15 pending until the
        /// next report.
        /// </summary>
        public void SaveAchievementProgress(SocialAchievement achievement, float increment)
        {
            lock ( _savedAchievements )
            {
                if ( !_savedAchievements.ContainsKey(achievement) )
                {
                    _savedAchievements.Add(achievement, 0);
                }

                _savedAchievements[achievement] += increment;
            }
        }

        private void OnSceneChanged(SceneChangedSignal.Data data)
        {
            bool isBattleToMenu = data.Scene == Scene.GameLobby && data.PreviousScene == Scene.Battle;
            // Only a Battle-to-GameLobby transition reports, and only when the platform is
            // available. Otherwise the increments stay pending for a later transition.
            if ( isBattleToMenu && _playerIdentifier.IsGooglePlayAvailable)
            {         
                Social.LoadAchievements(ReportAchievements);
            }
        }

        private void ReportAchievements(IAchievement[] allAchievements)
        {
            Dictionary<SocialAchievement, float> savedAchievements;
            lock (_savedAchievements)
            {
                // Copies and clears under the lock, so increments saved while reporting runs go
                // into the emptied dictionary for the next report.
                savedAchievements = _savedAchievements.ToDictionary(x => x.Key, x => x.Value);
                _savedAchievements.Clear();
            }

            foreach (KeyValuePair<SocialAchievement, float> achievement in savedAchievements)
            {
                SocialAchievement achievementType = achievement.Key;
                float incrementValue = achievement.Value;

                IncreaseAchievement(allAchievements, achievementType, incrementValue);
            }
        }

        private void IncreaseAchievement(IAchievement[] achievements, SocialAchievement achievementType, float incrementValue)
        {
            string id = _achievementIds[achievementType];
            // SingleOrDefault throws if the loaded list holds two entries with the same id.
            IAchievement achievement = achievements.SingleOrDefault(x => x.id == id);
            GameLog.Write(GameLog.Category.Social, "Reported achievement found - " + (achievement != null));

            // When the platform has no record yet, a fresh achievement stands in, so the increment
            // is added to whatever progress that new object starts with.
            if (achievement == null)
            {
                achievement = Social.CreateAchievement();
                achievement.id = id;
            }

            if (achievement.completed)
            {
                return;
            }

            double achievementProgress = achievement.percentCompleted;
            // Progress is a percentage capped at 100: 95 loaded plus an increment of 10 reports
            // 100, not 105.
            float newProgress = Mathf.Min((float)(achievementProgress + incrementValue), 100);

            GameLog.Write(GameLog.Category.Social, $"Report achievement - {achievementType} progress: {newProgress}");
            Social.ReportProgress(id, newProgress, OnAchievementProgressReported);
        }

        private void OnAchievementProgressReported(bool isSuccessful)
        {
            GameLog.Write(GameLog.Category.Social, "Is achievement reported successful - " + isSuccessful);
        }
    }
}
