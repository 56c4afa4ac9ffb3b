/*
 * Decides which game modes are locked or swapped, based on how many PvP battles the player has
 * started. The counts are stored in player settings and the thresholds come from tutorial settings
 * received through the config-loaded signal. Each time the scene changes to Battle, the count for
 * the session's mode goes up by one. Two queries turn these counts into lists: one of modes to
 * replace, and one of modes to disable with a reason and the number of battles left. Both return
 * empty lists when the technical debug setting is on. Past that check, both read
 * _tutorialSettings, so a TutorialSettings config must have arrived first, or a
 * NullReferenceException follows.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Bootstrap;
using Apocalypse.GameMenu.UI;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services;
using Apocalypse.Settings;
using Apocalypse.Signals;
using Apocalypse.TempCode;
using UnityEngine;

public class PlayerExperienceRequirements : IDisposable
{
    /// <summary>
    /// These caps limit what is saved: a count is stored only while the incremented value is below
    /// 100, so saved counts stop at 99. For example, a stored 98 becomes 99, but a stored 99 stays
    /// 99.
    /// </summary>
    private const int _maxPvp1X1BattleCount = 100;
    private const int _maxPvp2x2BattleCount = 100;
    private readonly GameSessionData _gameSessionData;
    private readonly ConfigLoadedSignal _configLoadedSignal;
    private readonly SceneChangedSignal _sceneChangedSignal;
    private readonly IPlayerSettings _playerSettings;
    /// <summary>
    /// This stays null until a TutorialSettings config is loaded, and each later one replaces it.
    /// </summary>
    private TutorialSettings _tutorialSettings;

    public PlayerExperienceRequirements(GameSessionData gameSessionData, ConfigLoadedSignal configLoadedSignal, SceneChangedSignal sceneChangedSignal, IPlayerSettings playerSettings)
    {
        _gameSessionData = gameSessionData;
        _configLoadedSignal = configLoadedSignal;
        _sceneChangedSignal = sceneChangedSignal;
        _playerSettings = playerSettings;

        _sceneChangedSignal.Event += OnSceneChangedSignal;
        _configLoadedSignal.Event += OnConfigLoaded;
    }

    public void Dispose()
    {
        _sceneChangedSignal.Event -= OnSceneChangedSignal;
        _configLoadedSignal.Event -= OnConfigLoaded;
    }

    public List<OverwriteGameMode> GetAvailableModesToOverwrite(List<LegacyGameMode> allGameModes)
    {
        List<OverwriteGameMode> result = new List<OverwriteGameMode>();
        var isDebugMode = _playerSettings.GetOrDefault(PlayerSettingKey.TechnicalDebugMode, false);
        if (isDebugMode)
        {
            return result;
        }
        
        int pvp2x2BattleCount = GetPvp2X2BattleCount();

        // The PvP 2x2 count is compared against the PvBots threshold. For example, with a
        // threshold of 3 and a count of 1, PvP2X2 is replaced with Bots2X2.
        if (pvp2x2BattleCount < _tutorialSettings.RequiredPvBotsBattlesBefore2X2)
        {
            result.Add(new OverwriteGameMode
            {
                Original = LegacyGameMode.PvP2X2,
                ReplaceWith = LegacyGameMode.Bots2X2,
            });
        }
        return result;
    }
    
    public List<DisabledGameMode> GetDisabledGameModes(List<LegacyGameMode> allGameModes)
    {
        List<DisabledGameMode> result = new List<DisabledGameMode>();
        var isDebugMode = _playerSettings.GetOrDefault(PlayerSettingKey.TechnicalDebugMode, false);
        if (isDebugMode)
        {
            return result;
        }
        
        int pvp1x1BattleCount = GetPvp1X1BattleCount();
        if (pvp1x1BattleCount < _tutorialSettings.RequiredPvp1X1BattlesBefore2X2)
        {
            // This is the number of battles still needed. For example, 5 required and 2 played
            // gives 3.
            int battlesLeft = _tutorialSettings.RequiredPvp1X1BattlesBefore2X2 - pvp1x1BattleCount;
            DisabledGameMode.ReasonType reasonType = DisabledGameMode.ReasonType.NumberOfPvp1X1Required;
            result.Add(new DisabledGameMode
            {
                GameMode = LegacyGameMode.PvP2X2,
                Reason = new DisabledGameMode.Info(reasonType, battlesLeft),
            });
        }

        // This second check runs only when the practice button is enabled. Both checks can add an
        // entry for PvP2X2, so the result may hold two entries for the same mode with different
        // reasons.
        var tutorialPracticeButtonEnabled = _tutorialSettings.IsPracticeButtonEnabled;
        if (tutorialPracticeButtonEnabled)
        {
            int pvp2x2BattleCount = GetPvp2X2BattleCount();
            if (pvp2x2BattleCount < _tutorialSettings.RequiredPvBotsBattlesBefore2X2)
            {
                result.Add(new DisabledGameMode
                {
                    GameMode = LegacyGameMode.PvP2X2,
                    Reason = new DisabledGameMode.Info(DisabledGameMode.ReasonType.NumberOfPvBotsRequired, _tutorialSettings.RequiredPvBotsBattlesBefore2X2 - pvp2x2BattleCount),
                });
            }
        }

        return result;
    }

    private void OnConfigLoaded(ConfigLoadedSignal.Data obj)
    {
        // Configs of any other type make the cast yield null and are ignored, which leaves the
        // current settings in place.
        TutorialSettings settings = obj.Config as TutorialSettings;
        if (settings != null)
        {
            _tutorialSettings = settings;
        }
    }

    private void OnSceneChangedSignal(SceneChangedSignal.Data data)
    {
        // Counting happens on entering a battle scene, so a started battle counts whether or not
        // it is finished.
        if (data.Scene == Scene.Battle)
        {
            RegisterPlayerStartBattle(_gameSessionData.GameMode);
        }
    }

    /// <summary>
    /// A mode other than Pvp1X1 or Pvp2X2 leaves both counts unchanged.
    /// </summary>
    private void RegisterPlayerStartBattle(GameSessionData.Mode mode)
    {
        if (mode == GameSessionData.Mode.Pvp1X1)
        {
            int curr = GetPvp1X1BattleCount();
            curr++;
            if (curr < _maxPvp1X1BattleCount)
            {
                _playerSettings.Set(PlayerSettingKey.MaxPvp1X1Battles, curr);
            }
        }

        if (mode == GameSessionData.Mode.Pvp2X2)
        {
            int curr = GetPvp2X2BattleCount();

            curr++;
            if (curr < _maxPvp2x2BattleCount)
            {
                _playerSettings.Set(PlayerSettingKey.MaxPvp2X2Battles, curr);
            }
        }
    }

    private int GetPvp1X1BattleCount()
    {
        // A player with no saved value counts as 0 battles.
        return _playerSettings.GetOrDefault(PlayerSettingKey.MaxPvp1X1Battles, 0);
    }

    private int GetPvp2X2BattleCount()
    {
        return _playerSettings.GetOrDefault(PlayerSettingKey.MaxPvp2X2Battles, 0);
    }
}
