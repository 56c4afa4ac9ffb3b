/*
 * Game-over screen that reports a "Spectate" screen view when it starts and loads the game lobby
 * when a new game is asked for.
 */
using Apocalypse.Bootstrap;
using Apocalypse.Data;
using Apocalypse.Reports;
using Apocalypse.View.Profiler;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class UIGameOver : ProfiledMonoBehaviour
{
    private ISceneLoader _sceneLoader;
    private IBusinessEventReporter _businessEventReporter;

    [Inject]
    private void Construct(ISceneLoader sceneLoader, IBusinessEventReporter businessEventReporter)
    {
        _sceneLoader = sceneLoader;
        _businessEventReporter = businessEventReporter;
    }

    protected override void Start()
    {
        // The report is sent before the base Start runs.
        _businessEventReporter.ReportUserScreen("Spectate");
        base.Start();
    }

    public void ClickNewGame()
    {
        _sceneLoader.Load(Scene.GameLobby);
    }
}
