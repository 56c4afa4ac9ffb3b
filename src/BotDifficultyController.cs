/*
 * Chooses a bot's difficulty level, which BotDelayController uses as an index into its delay
 * arrays. Units in the SimpleFriendlyHuman alliance get the configured friendly level, and every
 * other unit gets the level PlayerEfficiencyCounter reports.
 */
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services.Entity;

public class BotDifficultyController
{
    private readonly UnitAlianceManager _unitAlianceManager;
    private readonly ActiveBotSettings _activeBotSettings;
    private readonly PlayerEfficiencyCounter _playerEfficiencyCounter;

    public BotDifficultyController(UnitAlianceManager unitAlianceManager, ActiveBotSettings activeBotSettings, PlayerEfficiencyCounter playerEfficiencyCounter)
    {
        _unitAlianceManager = unitAlianceManager;
        _activeBotSettings = activeBotSettings;
        _playerEfficiencyCounter = playerEfficiencyCounter;
    }

    public int GetDifficulty(Unit unit)
    {
        if (_unitAlianceManager.GetAliance(unit) == Aliance.SimpleFriendlyHuman)
        {
            return _activeBotSettings.FriendlyBotLevel;
        }

        return GetEnemyDifficulty();
    }

    private int GetEnemyDifficulty()
    {
        return _playerEfficiencyCounter.GetPlayerEfficiencyLevel();
    }
}
