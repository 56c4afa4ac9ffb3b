/*
 * Holds debug overrides set in the inspector and hands them out through getters that each call
 * AssertInDebugMode first. Reading any value while IsDebugSettingsEnabled is false therefore
 * throws InvalidOperationException instead of returning the stored value, so callers have to check
 * the flag before asking. The private fields keep their serialized values either way, so turning
 * the flag back on exposes them again unchanged.
 */
using System;
using Apocalypse.Data;
using Apocalypse.Model;
using UnityEngine;

namespace Apocalypse.Setup.Settings
{
    /// <summary>
    /// Runtime debug feature setting container with all methods throwing InvalidOperationException
    /// when DebugSettings are not enabled for debug.
    /// </summary>
    [Serializable]
    public class DebugSettings
    {
        /// <summary>
        /// This public flag is read directly and is the one member that never throws.
        /// </summary>
        public bool IsDebugSettingsEnabled;

        [SerializeField] private bool _skipChooseServerScreen;
        [SerializeField] private int _reduceWaitingScreenTimeMs;
        [SerializeField] private Vector2 _playerPositions;
        [SerializeField] private IntVector2 _botSpawnPosition;
        [SerializeField] private bool _isToSpawnBotAtStart;
        [SerializeField] private bool _isToShowSystemDebugPanel;
        [SerializeField] private bool _levelGenSinglePage;
        [SerializeField] private bool _ultraFastSkills;
        [SerializeField] private bool _ultraFastUnits;
        [SerializeField] private bool _disableWorldTrim;
        [SerializeField] private WorldRect _singleChunkRect;
        /// <summary>
        /// The getter returns an empty or null string as is, and the caller decides whether that
        /// counts as an override.
        /// </summary>
        [SerializeField] private string _overrideSeed;
        [SerializeField] private bool _useMinimalLevelGen;
        [SerializeField] private bool _overrideActiveArea;
        [SerializeField] private WorldRect _activeAreaRect;
        [SerializeField] private bool _useSimpleShaders;
        [SerializeField] private string _playerIdentifierFile;
        [SerializeField] private bool _useCustomChunks;
        [SerializeField] private bool _1hpEnemyUnits;
        [SerializeField] private bool _1hpFriendlyUnits;
        [SerializeField] private bool _startWithLegacyUI;
        /// <summary>
        /// This flag works with _language, which is only reported when the flag is set.
        /// </summary>
        [SerializeField] private bool _overrideLanguage;
        [SerializeField] private SystemLanguage _language;
        /// <summary>
        /// Returns the stored position as is, with no bounds check.
        /// </summary>
        public Vector2 GetPlayerUnitStartPosition()
        {
            AssertInDebugMode();
            return _playerPositions;
        }

        public IntVector2 GetBotSpawnPosition()
        {
            AssertInDebugMode();
            return _botSpawnPosition;
        }

        public bool GetIsToSpawnBotAtStart()
        {
            AssertInDebugMode();
            return _isToSpawnBotAtStart;
        }

        public bool GetIsToShowSystemDebugPanel()
        {
            AssertInDebugMode();
            return _isToShowSystemDebugPanel;
        }
        
        public int GetReduceWaitingScreenTime()
        {
            AssertInDebugMode();
            return _reduceWaitingScreenTimeMs;
        }

        public bool GetIsToSkipChooseServerScreen()
        {
            AssertInDebugMode();
            return _skipChooseServerScreen;
        }

        public bool LevelGenSinglePage()
        {
            AssertInDebugMode();
            return _levelGenSinglePage;
        }

        public bool IsUltraFastSkills()
        {
            AssertInDebugMode();
            return _ultraFastSkills;
        }

        public bool IsUltraFastUnits()
        {
            AssertInDebugMode();
            return _ultraFastUnits;
        }

        /// <summary>
        /// This guard runs at the start of every getter, before the field is read.
        /// </summary>
        private void AssertInDebugMode()
        {
            if (!IsDebugSettingsEnabled)
            {
                // The message names the flag, not the getter that failed.
                throw new InvalidOperationException("IsDebugSettingsEnabled = false");
            }
        }

        public bool DisableWorldTrim()
        {
            AssertInDebugMode();
            return _disableWorldTrim;
        }

        public string GetSeedOverride()
        {
            AssertInDebugMode();
            return _overrideSeed;
        }

        public WorldRect GetSingleChunkRect()
        {
            AssertInDebugMode();
            return _singleChunkRect;
        }

        public bool UseMinimalLevelGen()
        {
            AssertInDebugMode();
            return _useMinimalLevelGen;
        }

        /// <summary>
        /// This flag and ActiveAreaRect are separate calls. The rect is returned even when this
        /// flag is off, so callers must check both.
        /// </summary>
        public bool OverrideActiveArea()
        {
            AssertInDebugMode();
            return _overrideActiveArea;
        }

        public WorldRect ActiveAreaRect()
        {
            AssertInDebugMode();
            return _activeAreaRect;
        }

        public bool UseSimpleShaders()
        {
            AssertInDebugMode();
            return _useSimpleShaders;
        }

        public string PlayerIdentifierFile()
        {
            AssertInDebugMode();
            return _playerIdentifierFile;
        }

        public bool UseCustomChunks()
        {
            AssertInDebugMode();
            return _useCustomChunks;
        }

        public bool IsEnemyUnitsHave1Hp()
        {
            AssertInDebugMode();
            return _1hpEnemyUnits;
        }
        
        public bool IsFriendlyUnitsHave1Hp()
        {
            AssertInDebugMode();
            return _1hpFriendlyUnits;
        }

        public bool StartWithLegacyUI()
        {
            AssertInDebugMode();
            return _startWithLegacyUI;
        }

        /// <summary>
        /// Unlike the bool getters, this folds its flag into the result: it returns null when
        /// _overrideLanguage is false and the chosen language otherwise. Example: with the flag on
        /// and _language set to French, the result is SystemLanguage.French.
        /// </summary>
        public SystemLanguage? GetLanguageOverride()
        {
            AssertInDebugMode();
            return _overrideLanguage ? _language : (SystemLanguage?) null;
        }
    }
}
