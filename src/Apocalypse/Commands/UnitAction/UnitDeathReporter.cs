/*
 * Records unit deaths: it writes a readable kill line to the player's game log and sends social
 * and business events. Deaths are skipped in debug core mode and for units whose instance id
 * contains "drone" in any letter case. A Unit attacker also triggers a social kill event. Business
 * events are sent only when the local player's side is the attacker, the victim or both.
 */
using Apocalypse.Bootstrap;
using Apocalypse.Model.Entity;
using Apocalypse.Reports;
using Apocalypse.Services;
using Apocalypse.View.Entity;
using Zenject;

namespace Apocalypse.Commands.UnitAction
{
	public class UnitDeathReporter
	{
		private readonly GameLogForPlayer _logForPlayer;
		private readonly PlayerUnitManager _playerUnitManager;
		private readonly IBusinessEventReporter _businessEventReporter;
		private readonly SocialEventReporter _socialEventReporter;
		private readonly GameSessionData _gameSessionData;

		[Inject]
		public UnitDeathReporter (
			GameLogForPlayer logForPlayer, PlayerUnitManager playerUnitManager, IBusinessEventReporter businessEventReporter,
			SocialEventReporter socialEventReporter, GameSessionData gameSessionData)
		{
			_logForPlayer = logForPlayer;
			_playerUnitManager = playerUnitManager;
			_businessEventReporter = businessEventReporter;
			_socialEventReporter = socialEventReporter;
			_gameSessionData = gameSessionData;
		}

		public void LogDeath (GameEntity attacker, Unit deadUnit)
		{
			// The drone check lowercases the id first, so "Drone" and "DRONE" are skipped too.
			if (DebugData.IsDebugCoreMode || deadUnit.InstanceId.ToLower().Contains ("drone"))
			{
				return;
			}
			var deadPlayerName = GetPvpPlayerName (deadUnit);
			var unit = attacker as Unit;
			if (unit != null)
			{
				var attackerUnit = unit;
				var attackerName = GetPvpPlayerName (attackerUnit);
				var str = $"[{attackerName} {attackerUnit.ConfigId}]  killed  [{deadPlayerName} {deadUnit.ConfigId}]";
				_logForPlayer.Write (str);
				_socialEventReporter.Report (SocialEventType.KillUnit, attackerUnit);
			}
			else
			{
				// A non-unit attacker is named by its runtime type name instead of a player.
				var str = $"[{deadPlayerName} {deadUnit.ConfigId}] is dead [killed by {attacker.GetType().Name}]";
				_logForPlayer.Write (str);
			}
			ReportBusinessEvent (attacker, deadUnit);
		}

		private void ReportBusinessEvent(GameEntity attacker, Unit deadUnit)
		{
			// Both events can be sent for one death when the attacker and the dead unit are both
			// the player's entities.
			var isAttacker = _playerUnitManager.IsPlayerEntity (attacker);
			var isDeadPlayer = _playerUnitManager.IsPlayerEntity (deadUnit);
			if (!isAttacker && !isDeadPlayer)
			{
				return;
			}
			if (isAttacker)
			{
				_businessEventReporter.ReportBattleEventSkipAmplitude ("Kill", attacker.ConfigId);
			}
			if (isDeadPlayer)
			{
				_businessEventReporter.ReportBattleEventSkipAmplitude ("Died", deadUnit.ConfigId);
			}
		}

		/// <summary>
		/// Resolves the unit's PvP player id, then that player's display name from the session
		/// data.
		/// </summary>
		private string GetPvpPlayerName(Unit unit)
		{
			var playerId = _playerUnitManager.GetPvpPlayer (unit);
			var info = _gameSessionData.GetPlayerInfo (playerId);
			return info.Name;
		}
	}
}
