/*
 * Estimates how busy the player is and keeps the highest level reached, saved in player settings.
 * OnAddPlayerCommand weights each command on a player unit and adds it to one of two counters. One
 * counter is for the first player unit seen, the other for all other player units. Each Tick after
 * ApmMeasureInterval seconds turns the counters into a score and maps it to a level. It then
 * resets both counters and raises the stored level if the new one is higher. Once the level
 * reaches MaxPlayerEfficiencyLevel, counting stops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse;
using Apocalypse.Commands.UnitAction;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services;
using Apocalypse.Settings;
using UnityEngine;
using Zenject;

public class PlayerEfficiencyCounter : ITickable
{
	private readonly PlayerUnitManager _playerUnitManager;

	private readonly ActiveBotSettings _activeBotSettings;

	private readonly IPlayerSettings _playerSettings;

	/// <summary>
	/// The first player unit commanded. It stays fixed, and it alone feeds the first counter.
	/// </summary>
	private Unit _onePlayerUnit;

	private int _playerEfficiencyLevel;

	private int _counter0;

	private int _counter1;

	private float _timeApmUpdated;

	private float _maxApm;

	public PlayerEfficiencyCounter(PlayerUnitManager playerUnitManager, ActiveBotSettings activeBotSettings, IPlayerSettings playerSettings)
	{
		_playerUnitManager = playerUnitManager;
		_activeBotSettings = activeBotSettings;
		_playerSettings = playerSettings;
		_playerEfficiencyLevel = _playerSettings.GetOrDefault(PlayerSettingKey.PlayerEfficiencyLevel, 0);
		GameLog.Write(GameLog.Category.Floats, _playerEfficiencyLevel, "level");
	}

	public void Tick()
	{
		if (_playerEfficiencyLevel >= _activeBotSettings.MaxPlayerEfficiencyLevel)
		{
			return;
		}
		// The last measurement time starts at zero, so the first measurement waits until Time.time
		// passes one interval.
		if (UnityEngine.Time.time - _timeApmUpdated < _activeBotSettings.ApmMeasureInterval)
		{
			return;
		}
		int countedLevel = CountPlayerEfficiencyLevel();
		_timeApmUpdated = UnityEngine.Time.time;
		_counter0 = 0;
		_counter1 = 0;
		// The level only rises; a quieter interval never lowers it.
		if (_playerEfficiencyLevel < countedLevel)
		{
			_playerEfficiencyLevel = countedLevel;
			_playerSettings.Set(PlayerSettingKey.PlayerEfficiencyLevel, countedLevel);
		}
		GameLog.Write(GameLog.Category.Floats, _playerEfficiencyLevel, "level");
	}

	public void OnAddPlayerCommand(TeamAction teamAction)
	{
		if (_playerEfficiencyLevel >= _activeBotSettings.MaxPlayerEfficiencyLevel)
		{
			return;
		}
		// Only the first unit in the action's priorities is counted; First throws if there are
		// none.
		KeyValuePair<Unit, int> keyValuePair = teamAction.UnitPriorities.First();
		Unit unit = keyValuePair.Key;
		if (_playerUnitManager.IsPlayerEntity(unit))
		{
			if (_onePlayerUnit == null)
			{
				_onePlayerUnit = unit;
			}
			RegisterPlayerUnitAction(unit, teamAction.GetLogicCommandType());
		}
	}

	private void RegisterPlayerUnitAction(Unit unit, Type commandType)
	{
		if (unit == _onePlayerUnit)
		{
			IncreaseCounter(0, commandType);
		}
		else
		{
			IncreaseCounter(1, commandType);
		}
	}

	private void IncreaseCounter(int counterIndex, Type commandType)
	{
		// Hunter, move and skill commands get their configured weights; any other command type
		// adds 0.
		int weight = ((commandType == typeof(PrototypeUnitHunterSequence)) ? _activeBotSettings.ApmWeightForAttackCommand : ((commandType == typeof(PrototypeUnitMoveSequence)) ? _activeBotSettings.ApmWeightForMoveCommand : ((!(commandType == typeof(UnitSkillAction))) ? 0 : _activeBotSettings.ApmWeightForUnitSkill)));
		if (counterIndex == 0)
		{
			_counter0 += weight;
		}
		else
		{
			_counter1 += weight;
		}
	}

	public int GetPlayerEfficiencyLevel()
	{
		return _playerEfficiencyLevel;
	}

	private int CountPlayerEfficiencyLevel()
	{
		float sqrtCounter0 = Mathf.Sqrt(_counter0);
		float sqrtCounter1 = Mathf.Sqrt(_counter1);
		// The product of square roots is the geometric mean of the two counters. It is 0 unless
		// both the first unit and some other player unit were commanded in the interval. Example:
		// counters 16 and 9 give 4 × 3 = 12.
		float apm = sqrtCounter0 * sqrtCounter1;
		GameLog.Write(GameLog.Category.Floats, apm, "apm");
		if (apm > _maxApm)
		{
			GameLog.Write(GameLog.Category.Floats, apm, "max apm");
			_maxApm = apm;
		}
		// Scans from the highest threshold down and returns one more than the first index whose
		// value the score exceeds. Example: thresholds 5, 10 and 20 with score 12 give level 2; a
		// score of 5 or less gives 0.
		for (int i = _activeBotSettings.ApmForEnemyBotLevels.Length - 1; i >= 0; i--)
		{
			float levelApm = _activeBotSettings.ApmForEnemyBotLevels[i];
			if (apm > levelApm)
			{
				return i + 1;
			}
		}
		return 0;
	}
}
