/*
 * Reacts to two signals: a local game over and the end of the battle. A game over waits 3 s, then
 * switches to spectate mode and shows the game-over panel. A battle end computes the score, sends
 * reports and the leaderboard score, then shows the end-battle panel and hides the game-over
 * panel. Because the end-battle path hides the game-over panel and the game-over timer checks for
 * the end-battle panel, whichever happens first, the end-battle panel is what stays on screen.
 * Handlers are attached in the constructor and detached in Dispose.
 */
using System;
using Apocalypse.Reports;
using Apocalypse.Signals;
using Apocalypse.Utils;
using Apocalypse.View.UI;
using UniRx;
using UnityEngine;

namespace Apocalypse.Services
{
	public class GameOverProcessor : IDisposable
	{
		private readonly Apocalypse.Signals.LocalGameOverSignal _gameoverSignal;
		private readonly Apocalypse.Signals.BattleEndSignal _battleEndSignal;
		private readonly UIGameOver _uiGameOver;
		private readonly MainUIControls _mainUIControls;
		private readonly LeaderboardController _leaderboard;
		private readonly UIEndBattleSession _uiEndBattleSession;
		private readonly IBusinessEventReporter _eventReporter;
		private readonly Apocalypse.Model.GameTime _gameTime;

		/// <summary>
		/// Holds the pending 3 s timer subscriptions from both screen methods.
		/// </summary>
		private readonly CompositeDisposable _disposables;
		private readonly PlayerScoreCalculator _playerScoreCalculator;

		public GameOverProcessor(Apocalypse.Signals.LocalGameOverSignal gameoverSignal, Apocalypse.Signals.BattleEndSignal battleEndSignal,
			UIGameOver uiGameOver, LeaderboardController leaderboard, UIEndBattleSession uiEndBattleSession, IBusinessEventReporter eventReporter,
			Apocalypse.Model.GameTime gameTime, MainUIControls mainUiControls, PlayerScoreCalculator scoreCalculator)
		{
			_gameoverSignal = gameoverSignal;
			_battleEndSignal = battleEndSignal;
			_uiGameOver = uiGameOver;
			_leaderboard = leaderboard;
			_uiEndBattleSession = uiEndBattleSession;
			_eventReporter = eventReporter;
			_gameTime = gameTime;
			_mainUIControls = mainUiControls;
			_disposables = new CompositeDisposable();

			// The handlers stay attached until Dispose runs, so an undisposed processor keeps
			// reacting to both signals.
			_gameoverSignal.Event += ShowGameOverScreen;
			_battleEndSignal.Event += ShowBattleEndScreen;
			_playerScoreCalculator = scoreCalculator;
		}

		public void Dispose()
		{
			// Disposing also cancels any pending 3 s screen timers.
			_disposables.Dispose();
			_battleEndSignal.Event -= ShowBattleEndScreen;
			_gameoverSignal.Event -= ShowGameOverScreen;
		}

		/// <summary>
		/// The game-over screen waits 3 s and is skipped if the end-battle screen is already active
		/// by then.
		/// </summary>
		private void ShowGameOverScreen(LocalGameOverSignal.Data data)
		{
			// The timer runs its callback on the main thread, which the GameObject calls in the
			// callback rely on.
			Observable.Timer(TimeSpan.FromSeconds(3f), Scheduler.MainThread)
				.ProfiledSubscribe(x =>
				                   {
					                   // If the battle has already ended, the end-battle panel is
					                   // active, so nothing changes and the game-over panel stays
					                   // hidden.
					                   if (!_uiEndBattleSession.gameObject.activeInHierarchy)
					                   {
						                   _mainUIControls.SwitchToSpectateMode();
						                   _uiGameOver.gameObject.SetActive(true);
					                   }
				                   }, "ShowGameoverScreen")
				.AddTo(_disposables);
		}

		private void ShowBattleEndScreen(BattleEndSignal.Data data)
		{
			// The score is computed once and shared by the reports, the leaderboard and the end
			// screen.
			var playerWinState = _playerScoreCalculator.CalculateScore(data.LiveAliances);

			// The event name joins a fixed prefix and the alliance win state, and the local
			// alliance summary is sent as its value.
			_eventReporter.ReportEvent("EndBattle " + playerWinState.AlianceWinState, data.Reason.ToString(), playerWinState.LocalAlianceScore.Summary,
										isHighLevel: true);
			_eventReporter.ReportMetaEventAndSquad(playerWinState.AlianceWinState.ToString());
			// Play time is sent in whole seconds; for example, 125.6 s is sent as 126.
			_eventReporter.ReportMetaEventSkipAmplitude(
				"BattleDuration",
				string.Empty,
				Mathf.RoundToInt(_gameTime.PlayTime)
				);

			// Debug core and debug network sessions are not sent to the leaderboard.
			if (!View.Entity.DebugData.IsDebugCoreMode && !View.Entity.DebugData.IsDebugNetworkGame)
			{
				_leaderboard.ReportScore(playerWinState.LocalPlayerScore.Summary);
			}

			// The closure captures the score computed above, so the delayed path shows the same
			// result without computing it again.
			Action showEndBattleScreen = () =>
			                             {
				                             _mainUIControls.SwitchToSpectateMode();
				                             // Hides the game-over panel in case its own timer
				                             // fired earlier.
				                             _uiGameOver.gameObject.SetActive(false);
				                             _uiEndBattleSession.gameObject.SetActive(true);
				                             _uiEndBattleSession.Setup(playerWinState, data.LiveAliances);
			                             };
			// Base destruction (one alliance left) shows the end screen at once; any other reason waits 3 s.
			if (data.Reason == BattleEndSignal.Reason.SingleAlianceRemained)
			{
				showEndBattleScreen();
			}
			else
			{
				Observable.Timer(TimeSpan.FromSeconds(3f), Scheduler.MainThread)
					.ProfiledSubscribe(x =>
					                   {
						                   showEndBattleScreen();
					                   }, "ShowBattleEndScreen")
					.AddTo(_disposables);
			}
		}
	}
}
