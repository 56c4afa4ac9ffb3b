/*
 * Paces bot commands in game ticks, so each bot acts once per randomized delay and times its
 * actions after its teammate's. Initialize builds DelayData for each bot and command type and
 * links each bot's records to its teammate's. Delay then reports on each call whether a command
 * must still wait. Delay lengths come from settings in seconds, are converted to ticks in the
 * constructor, and are chosen by the difficulty level BotDifficultyController gives each unit.
 */
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services;
using UnityEngine;
using Zenject;

public class BotDelayController : IInitializable
{
    private readonly BotDifficultyController _difficultyController;
    private readonly GameSessionData _sessionData;
    private readonly PlayerUnitManager _unitManager;
    private readonly GameTime _gameTime;
    private readonly World _world;
    /// <summary>
    /// Maps each bot unit to one DelayData per DelayCommandType; only non-player human units get an
    /// entry.
    /// </summary>
    private readonly Dictionary<Unit, Dictionary<DelayCommandType, DelayData>> _units;
    private readonly TickDelayRange[] _botDelayLevels;
    private readonly TickDelayRange[] _teammateDelayLevels;

    public BotDelayController(BotDifficultyController difficultyController, GameSessionData sessionData, PlayerUnitManager unitManager, ActiveBotSettings botSettings, GameTime gameTime, World world)
    {
        _difficultyController = difficultyController;
        _sessionData = sessionData;
        _unitManager = unitManager;
        _gameTime = gameTime;
        _world = world;
        _units = new Dictionary<Unit, Dictionary<DelayCommandType, DelayData>>();
        // Seconds become whole ticks by truncation; e.g. 0.5 s with a 0.02 s tick gives 25 ticks.
        _botDelayLevels = botSettings.BaseDelayForBotLevels.Select(x => new TickDelayRange
        {
            MinDelay = (int)(x.MinDelay / _gameTime.ConstantTickTime),
            MaxDelay = (int)(x.MaxDelay / _gameTime.ConstantTickTime),
        }).ToArray();
        _teammateDelayLevels = botSettings.TeammateDelayForBotLevels.Select(x => new TickDelayRange
        {
            MinDelay = (int)(x.MinDelay / _gameTime.ConstantTickTime),
            MaxDelay = (int)(x.MaxDelay / _gameTime.ConstantTickTime),
        }).ToArray();
    }

    public void Initialize()
    {
        // Without bots no entries are made, so Delay throws on a missing key for any unit.
        if (!_sessionData.IsPlayingWithBots)
        {
            return;
        }

        var allCommandValues = System.Enum.GetValues(typeof(DelayCommandType));
        for (int i = 0; i < _world.HumanUnits.Count; i++)
        {
            var botUnit = _world.HumanUnits[i];
            if (_unitManager.IsPlayerEntity(botUnit))
            {
                continue;
            }

            var botUnitData = new Dictionary<DelayCommandType, DelayData>();
            _units[botUnit] = botUnitData;
            foreach (DelayCommandType delayCommand in allCommandValues)
            {
                botUnitData[delayCommand] = new DelayData();
            }
        }
        
        // A second pass is needed because each teammate's dictionary must exist before it can be
        // linked.
        for (int i = 0; i < _world.HumanUnits.Count; i++)
        {
            var botUnit = _world.HumanUnits[i];
            if (_unitManager.IsPlayerEntity(botUnit))
            {
                continue;
            }

            var botUnitData = _units[botUnit];
            var pvpPlayerId = _unitManager.GetPvpPlayer(botUnit);
            var pvpTeamUnits = _unitManager.GetPvpPlayerUnits(pvpPlayerId);
            // Expects each bot's PvP player to own exactly one other unit, which must also be a
            // bot; otherwise Single or the dictionary lookup throws.
            var teammate = pvpTeamUnits.Single(x => x != botUnit);
            var teammateUnitData = _units[teammate];
            foreach (DelayCommandType delayCommand in allCommandValues)
            {
                var botCommandData = botUnitData[delayCommand];
                botCommandData.TeammateDelayInfo = teammateUnitData;
            }    
        }
    }

    /// <summary>
    /// Returns true while the command must wait and false once per delay window. The first call
    /// only schedules; the first call at or after NextTick lets the command through; the call after
    /// that schedules a new window. E.g. with NextTick 100: tick 99 returns true, tick 100 returns
    /// false, and tick 101 reschedules and returns true.
    /// </summary>
    public bool Delay(Unit unit, DelayCommandType commandType)
    {
        var units = _units[unit];
        var delayData = units[commandType];
        var currentTick = _gameTime.Tick;
        if (!delayData.IsInitialized)
        {
            Initialize(unit, commandType, delayData, currentTick);
            return true;
        }

        var isDelayReached = currentTick >= delayData.NextTick;
        if (isDelayReached)
        {
            if (delayData.IsNextTickRecalculationRequired)
            {
                SetNextTick(unit, commandType, delayData, currentTick);
                delayData.IsNextTickRecalculationRequired = false;
                return true;
            }

            delayData.IsNextTickRecalculationRequired = true;
            return false;
        }
        
        return true;
    }

    private void Initialize(Unit unit, DelayCommandType commandType, DelayData delayData, int currentTick)
    {
        SetNextTick(unit, commandType, delayData, currentTick);
        delayData.IsInitialized = true;
    }

    private void SetNextTick(Unit unit, DelayCommandType commandType, DelayData delayData, int currentTick)
    {
        var teammateLastCommandTick = GetTeammateLastCommandTick(delayData.TeammateDelayInfo);
        var teammateDelay = GetTeammateDelay(unit);
        var minAvailableDelay = teammateLastCommandTick + teammateDelay;
        // The window starts no earlier than the teammate's latest scheduled tick plus a teammate
        // gap; e.g. current tick 100, teammate tick 110, gap 5 and own delay 20 give NextTick 135.
        var currentTargetTick = System.Math.Max(currentTick, minAvailableDelay);
        delayData.NextTick = currentTargetTick + GetDelay(unit, commandType);
    }

    private int GetTeammateLastCommandTick(Dictionary<DelayCommandType, DelayData> teammateDelayInfo)
    {
        // Latest NextTick across all of the teammate's command types; entries never initialized
        // still hold 0.
        return teammateDelayInfo.Max(x => x.Value.NextTick);
    }

    private int GetDelay(Unit unit, DelayCommandType commandType)
    {
        var botLevel = _difficultyController.GetDifficulty(unit);
        var botLevelDelay = _botDelayLevels[botLevel];
        // Difficulty indexes the level arrays directly; Unity's integer Random.Range excludes
        // MaxDelay unless both bounds are equal.
        var generatedDelay = Random.Range(botLevelDelay.MinDelay, botLevelDelay.MaxDelay);
        return generatedDelay;
    }

    private int GetTeammateDelay(Unit unit)
    {
        var botLevel = _difficultyController.GetDifficulty(unit);
        var botLevelDelay = _teammateDelayLevels[botLevel];
        var generatedDelay = Random.Range(botLevelDelay.MinDelay, botLevelDelay.MaxDelay);
        return generatedDelay;

    }

    /// <summary>
    /// Delay bounds in ticks, converted from the seconds-based settings in the constructor.
    /// </summary>
    public class TickDelayRange
    {
        public int MinDelay;
        public int MaxDelay;
    }
}
