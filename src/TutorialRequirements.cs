/*
 * Decides from player settings and loaded server config whether the tutorial should start. It is
 * required only while the stored flag is true (default true), technical debug mode is off, and the
 * loaded tutorial settings enable auto-start.
 */
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Settings;
using Apocalypse.Signals;

public class TutorialRequirements
{
    private readonly IPlayerSettings _playerSettings;
    private readonly ConfigLoadedSignal _configLoadedSignal;

    private TutorialSettings _tutorialSettings;

    public TutorialRequirements(IPlayerSettings playerSettings, ConfigLoadedSignal configLoadedSignal)
    {
        _playerSettings = playerSettings;
        _configLoadedSignal = configLoadedSignal;

        _configLoadedSignal.Event += OnConfigLoaded;
    }

    public void Dispose()
    {
        _configLoadedSignal.Event -= OnConfigLoaded;
    }

    public bool GetIfTutorialRequired()
    {
        var isTechnicalDebugEnabled = _playerSettings.GetOrDefault(PlayerSettingKey.TechnicalDebugMode, false);
        var isTutorialRequired = _playerSettings.GetOrDefault(PlayerSettingKey.IsTutorialRequired, true);

        if (isTechnicalDebugEnabled || !IsTutorialAutoStartEnabled())
        {
            return false;
        }

        return isTutorialRequired;
    }

    public void MarkTutorialNotRequired()
    {
        _playerSettings.Set(PlayerSettingKey.IsTutorialRequired, false);
    }

    public bool IsTutorialAutoStartEnabled()
    {
        // Until a TutorialSettings config has arrived this is false, so GetIfTutorialRequired also
        // returns false.
        return _tutorialSettings != null && _tutorialSettings.AutoStartTutorial;
    }

    private void OnConfigLoaded(ConfigLoadedSignal.Data obj)
    {
        // Configs of other types are ignored and leave any earlier tutorial settings in place.
        var dummyServerSettings = obj.Config as TutorialSettings;

        if (dummyServerSettings != null)
        {
            _tutorialSettings = dummyServerSettings;
        }
    }
}
