using System;
using Apocalypse.Bootstrap;
using Apocalypse.Reports;
using Apocalypse.Signals;
using UnityEngine;
using Zenject;

namespace Apocalypse.Services
{
    /// <summary>
    /// Gives up on a PvP battle whose players are not all ready by the session's wait limit
    /// (GameSessionData.WaitForPlayersTillTime, in Time.realtimeSinceStartup): returns to the lobby.
    /// A limit of 0 (practice, debug core mode) never times out.
    /// </summary>
    public class WaitForPlayerController : ProfiledTickable, IDisposable
    {
        private readonly GameSessionData _gameSessionData;
        private readonly OnAllPlayersReadyToStart _onAllPlayersReadyToStart;
        private readonly SceneLoader _sceneLoader;
        private readonly IBusinessEventReporter _businessEventReporter;
        private bool _isDone;

        public WaitForPlayerController(GameSessionData gameSessionData, OnAllPlayersReadyToStart onAllPlayersReadyToStart,
            SceneLoader sceneLoader, IBusinessEventReporter businessEventReporter)
        {
            _gameSessionData = gameSessionData;
            _onAllPlayersReadyToStart = onAllPlayersReadyToStart;
            _sceneLoader = sceneLoader;
            _businessEventReporter = businessEventReporter;
            _onAllPlayersReadyToStart.Event += OnAllPlayersReady;
        }

        public void Dispose()
        {
            _onAllPlayersReadyToStart.Event -= OnAllPlayersReady;
        }

        protected override void ProfiledTick()
        {
            var tillTime = _gameSessionData.WaitForPlayersTillTime;
            if (_isDone || tillTime <= 0 || Time.realtimeSinceStartup < tillTime)
                return;
            _isDone = true;
            _businessEventReporter.ReportEvent("Failed to start - waiting for players timed out");
            _sceneLoader.Load(Scene.GameLobby);
        }

        private void OnAllPlayersReady(OnAllPlayersReadyToStart.Data data)
        {
            _isDone = true;
        }
    }
}
