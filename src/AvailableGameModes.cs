/*
 * Lists the legacy game modes a player may pick. Modes are removed when player experience
 * requirements disable them, and Bots2X2 is removed while the tutorial settings have the practice
 * button off. The class also reports why modes are disabled and which modes may be overwritten.
 * The full mode list is fetched once at construction, but both disabled lists are rebuilt on every
 * call.
 */
using System.Collections.Generic;
using System.Linq;
using Apocalypse.GameMenu.UI;
using Apocalypse.NetClient.Models.Settings;

//This class added for backward compatibility with the old way of checking game modes

public class AvailableGameModes
{
    private readonly PlayerExperienceRequirements _playerExperienceRequirements;
    private readonly TutorialSettings _tutorialSettings;
    private readonly List<LegacyGameMode> _allGameModes;

    public AvailableGameModes(
        PlayerExperienceRequirements playerExperienceRequirements,
        TutorialSettings tutorialSettings)
    {
        _playerExperienceRequirements = playerExperienceRequirements;
        _tutorialSettings = tutorialSettings;
        _allGameModes = LegacyGameMode.TempGetAllGameModes();
    }

    public List<LegacyGameMode> GetAvailableModes()
    {
        var disabledByPlayerExperience = GetDisabledByAbsentPlayerExperience();
        var disabledBySettings = GetDisabledBySettings();

        // Two filtering passes keep the original order, matching on each disabled entry's
        // GameMode. A mode disabled by either source is dropped.
        var availableBasedOnPlayerExperience = _allGameModes.Where(x =>
            disabledByPlayerExperience.All(disabled => disabled.GameMode != x)).ToList();
        var result = availableBasedOnPlayerExperience.Where(x =>
            disabledBySettings.All(disabled => disabled.GameMode != x)).ToList();
        
        return result;
    }

    public List<OverwriteGameMode> GetAvailableModesToOverwrite()
    {
        return _playerExperienceRequirements.GetAvailableModesToOverwrite(_allGameModes);
    }

    public List<DisabledGameMode> GetDisabledModeReasons()
    {
        var result = new List<DisabledGameMode>();
        var disabledByPlayerExperience = GetDisabledByAbsentPlayerExperience();
        var disabledBySettings = GetDisabledBySettings();

        // Experience reasons come first, then settings reasons; a mode disabled by both sources
        // appears twice.
        result.AddRange(disabledByPlayerExperience);
        result.AddRange(disabledBySettings);

        return result;
    }

    private List<DisabledGameMode> GetDisabledBySettings()
    {
        var result = new List<DisabledGameMode>();

        // The only settings rule here: with the practice button disabled, Bots2X2 is reported as
        // disabled, with no other fields set.
        if (!_tutorialSettings.IsPracticeButtonEnabled)
        {
            var disabled = new DisabledGameMode()
            {
                GameMode = LegacyGameMode.Bots2X2,
            };
            result.Add(disabled);
        }

        return result;
    }

    private List<DisabledGameMode> GetDisabledByAbsentPlayerExperience()
    {
        return _playerExperienceRequirements.GetDisabledGameModes(_allGameModes);
    }
}
