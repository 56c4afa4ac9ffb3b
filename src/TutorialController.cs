/*
 * Starts the tutorial as a practice game with the RPG and Shotgun units the first time the game
 * lobby scene is entered, if TutorialRequirements says it is needed. Every later lobby entry marks
 * the tutorial as no longer required.
 */
using System;
using Apocalypse.Bootstrap;
using Apocalypse.GameMenu.Service;
using Apocalypse.GameMenu.UI;
using Apocalypse.Signals;

public class TutorialController : IDisposable
{
    private readonly SceneChangedSignal _sceneChangedSignal;
    private readonly TutorialRequirements _tutorialRequirements;
    private readonly MenuStartGameSignal.Trigger _startGameTrigger;
    private bool _isMenuLoadedAtLeastOnce;

    public TutorialController(SceneChangedSignal sceneChangedSignal, TutorialRequirements tutorialRequirements, MenuStartGameSignal.Trigger startGameTrigger)
    {
        _sceneChangedSignal = sceneChangedSignal;
        _tutorialRequirements = tutorialRequirements;
        _startGameTrigger = startGameTrigger;

        _sceneChangedSignal.Event += OnSceneChanged;
    }

    public void Dispose()
    {
        _sceneChangedSignal.Event -= OnSceneChanged;
    }

    private void OnSceneChanged(SceneChangedSignal.Data data)
    {
        if (data.Scene == Scene.GameLobby)
        {
            // Example: the first lobby entry starts the tutorial, and returning to the lobby
            // afterwards clears the flag. If the tutorial config had not loaded by the first
            // entry, no tutorial starts, and the second entry still clears the flag.
            if (_isMenuLoadedAtLeastOnce)
            {
                // Tutorial is required only on first app open
                _tutorialRequirements.MarkTutorialNotRequired();
            }
            else if (_tutorialRequirements.GetIfTutorialRequired())
            {
                StartTutorial();
            }

            _isMenuLoadedAtLeastOnce = true;
        }
    }

    public bool IsInTutorial()
    {
        return _tutorialRequirements.GetIfTutorialRequired();
    }

    private void StartTutorial()
    {
        var gameSessionSetup = new GameSessionSetup()
        {
            Units = new[] { "RPG", "Shotgun" },
            LegacyGameMode = LegacyGameMode.PracticeMode
        };

        _startGameTrigger.Fire(gameSessionSetup);
    }
}
