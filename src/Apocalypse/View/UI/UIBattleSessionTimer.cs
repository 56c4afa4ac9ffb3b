using System;
using Apocalypse.Model;
using Apocalypse.Services;
using Apocalypse.Services.Network.Service;
using Apocalypse.Signals;
using Apocalypse.View;
using Apocalypse.View.Profiler;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.UI
{
	/// <summary>
	/// Shows time remaining until the end of session
	/// </summary>
	public class UIBattleSessionTimer : ProfiledMonoBehaviour
	{
		public UnityEngine.UI.Text Time;
		/// <summary>
		/// How many seconds it'll take until timer starts alerting about session is about to end.
		/// </summary>
		public int AlertWhenRemainedSeconds;
		/// <summary>
		/// Color that's used for timer when alert began.
		/// <seealso cref="AlertWhenRemainedSeconds"/>
		/// </summary>
		public Color AlertColor;
		/// <summary>
		/// Font size that timer uses when session is about to end.
		/// <seealso cref="AlertWhenRemainedSeconds"/>
		/// </summary>
		public int AlertFontSize;

		private TickService _tickService;
		private BattleEndSignal _battleEndSignal;
		private GameSessionData _gameSessionData;
		private GameTime _gameTime;
		// Caching result of last calculation of time and storing calculated time here.
		// To avoid recalculating timer time text when time didn't change.
		// We just don't show milliseconds - won't do any good and just creates fury on the UI due to fast changes.
		private int _cachedSeconds;

		[Inject]
		private void Construct(TickService tickService, GameTime gameTime, GameSessionData gameSessionData, BattleEndSignal battleEndSignal)
		{
			_tickService = tickService;
			_gameTime = gameTime;
			_battleEndSignal = battleEndSignal;
			_gameSessionData = gameSessionData;

			// In case of training there is no server - timer shows a label and win counters are hidden.
			if (_gameSessionData.ServerInfo == null)
			{
				Time.text = "Training";

				var uibattleWinCounter = GetComponent<UIBattleWinCounter>();
				uibattleWinCounter.LeftCounterPanel.transform.parent.gameObject.SetActive(false);
				uibattleWinCounter.RightCounterPanel.transform.parent.gameObject.SetActive(false);
			}
			else
			{
				var initialTimeSpan = TimeSpan.FromSeconds(_gameSessionData.MaxBattleDurationSeconds);
				Time.text = String.Format("{0:00}:{1:00}", initialTimeSpan.Minutes, initialTimeSpan.Seconds);

				// Per-frame countdown runs only when a server exists; training keeps the static
				// label and never ticks.
				Update = OnUpdate;
			}

			_battleEndSignal.Event += OnBattleEnd;

		}

		protected override void OnDestroy()
		{
			_battleEndSignal.Event -= OnBattleEnd;
			base.OnDestroy();
		}

		/// <summary>
		/// Takes the number of ticks left until session end from TickService,
		/// converts it to seconds (ceiled value) using GameTime and updates timer state.
		/// </summary>
		private void OnUpdate()
		{
			var ticksUntilEndSession = _tickService.GetTicksToPlayUntilEndSession();
			// A value of -1 means the tick count isn't available yet, so the label keeps its last
			// text.
			if (ticksUntilEndSession == -1)
			{
				return;
			}

			// Ceiling keeps the clock from showing 00:00 while time remains, e.g. 0.05 s per tick
			// times 19 ticks is 0.95 s, shown as 00:01.
			var timePassed = Mathf.CeilToInt((float)(_gameTime.ConstantTickTime * ticksUntilEndSession));
			// The label is rebuilt only when the whole-second value changes.
			if (timePassed == _cachedSeconds)
			{
				return;
			}

			_cachedSeconds = timePassed;
			var timeSpan = TimeSpan.FromSeconds(timePassed);
			// Only minutes and seconds are shown, so a span of an hour or more drops the hours
			// part.
			Time.text = String.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);

			// Alert styling is applied once the threshold is reached and never reverted, since
			// nothing here restores the size or colour.
			if (timeSpan.TotalSeconds <= AlertWhenRemainedSeconds)
			{
				Time.fontSize = AlertFontSize;
				Time.color = AlertColor;
			}
		}

		private void OnBattleEnd(BattleEndSignal.Data data)
		{
			// Disabling stops further updates so the final label is not overwritten.
			enabled = false;
			
			if (data.Reason == BattleEndSignal.Reason.TimeExpired)
			{
				// On timeout the clock is forced to 00:00, because the rounded-up tick value can
				// leave it at 00:01.
				Time.text = String.Format("{0:00}:{1:00}", 0, 0);
			}
		}
	}
}
