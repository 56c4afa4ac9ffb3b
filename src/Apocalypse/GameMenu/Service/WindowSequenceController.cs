/*
 * Drives the menu's window flow from signals. When the GameLobby scene loads, it shows a tutorial
 * splash, the legacy game-mode window or the new lobby. It then moves through game-mode selection,
 * character selection, modification selection and an optional friends lobby. At the end it fires
 * MenuStartGameSignal with the accumulated GameSessionSetup. GameSessionSetup is shared state that
 * each handler fills in with the mode, units, core-unit flag and inviter. Most windows get a back
 * action that rebuilds an earlier step from that state. Handlers are attached in the constructor
 * and must be removed through Dispose.
 */
using System;
using Apocalypse.GameMenu.UI;
using Apocalypse.GameMenu.UI.Notifications;
using Apocalypse.Services;
using Apocalypse.Services.Network.Service;
using Apocalypse.Services.UI;
using Apocalypse.Settings;
using Apocalypse.Setup.Settings;
using Apocalypse.Signals;
using Apocalypse.View.UI;
using UnityEngine;
using Zenject;

namespace Apocalypse.GameMenu.Service
{
    public class WindowSequenceController : IDisposable
    {
        readonly WindowManager _windowManager;
        readonly PlayerUnitSelectionLoader _playerUnitSelectionLoader;
        readonly LockedUnitController _lockedUnitController;
        readonly ShowSettingsWindowSignal _showSettingsWindowSignal;
        readonly PlayerSelectedModificationsLoader _playerSelectedModificationsLoader;
        readonly SelectGameModeSignal _selectGameModeSignal;
        readonly UnitsAreSelectedSignal _unitsAreSelectedSignal;
        readonly SelectModificationsSignal _selectModificationsSignal;
        readonly ClickedStartGameInLobbySignal _clickedStartGameInLobbySignal;
        readonly TutorialController _tutorialController;
        readonly UISplashImage _splashImage;
        readonly MenuStartGameSignal.Trigger _menuStartGameSignalTrigger;
        readonly GameSessionData _gameSessionData;
        readonly AcceptInvitationToBattleSignal _acceptInvitationToBattleSignal;
        readonly GameSessionSetup _gameSessionSetup;
        readonly PlayerSettings _playerSettings;
        readonly AvailableGameModes _availableGameModes;
        readonly SceneChangedSignal _sceneChangedSignal;
        readonly SynchronizedStartController _synchronizedStartController;
        readonly ShowPlayersFailedToStartSignal.Trigger _showPlayersFailedToStartTrigger;

        /// <summary>
        /// Taken once from the profile at construction, so later name changes are not shown in the
        /// windows.
        /// </summary>
        readonly string _playerNickName;

        bool _lobbyDisabled;
        /// <summary>
        /// Optional injection that may be null; ShowStartupWindow checks it before use.
        /// </summary>
        readonly DebugSettings _debugSettings;

        public WindowSequenceController(
            WindowManager windowManager,
            PlayerUnitSelectionLoader playerUnitSelectionLoader,
            PlayerSelectedModificationsLoader playerSelectedModificationsLoader,
            SelectGameModeSignal selectGameModeSignal,
            UnitsAreSelectedSignal unitsAreSelectedSignal,
            ClickedStartGameInLobbySignal clickedStartGameInLobbySignal,
            TutorialController tutorialController,
            UISplashImage splashImage,
            MenuStartGameSignal.Trigger menuStartGameSignalTrigger,
            GameSessionData gameSessionData,
            AcceptInvitationToBattleSignal acceptInvitationToBattleSignal,
            GameSessionSetup gameSessionSetup,
            SelectModificationsSignal selectModificationsSignal,
            PlayerSettings playerSettings,
            AvailableGameModes availableGameModes,
            IPlayerIdentifier playerIdentifier,
            Bootstrap.CommSettings commSettings,
            SceneChangedSignal sceneChangedSignal,
            SynchronizedStartController synchronizedStartController,
            ShowPlayersFailedToStartSignal.Trigger showPlayersFailedToStartTrigger,
            LockedUnitController lockedUnitController,
            ShowSettingsWindowSignal showSettingsWindowSignal,
            [InjectOptional] DebugSettings debugSettings)
        {
            _debugSettings = debugSettings;
            _windowManager = windowManager;
            _playerUnitSelectionLoader = playerUnitSelectionLoader;
            _playerSelectedModificationsLoader = playerSelectedModificationsLoader;
            _selectGameModeSignal = selectGameModeSignal;
            _unitsAreSelectedSignal = unitsAreSelectedSignal;
            _clickedStartGameInLobbySignal = clickedStartGameInLobbySignal;
            _tutorialController = tutorialController;
            _splashImage = splashImage;
            _menuStartGameSignalTrigger = menuStartGameSignalTrigger;
            _gameSessionData = gameSessionData;
            _acceptInvitationToBattleSignal = acceptInvitationToBattleSignal;
            _gameSessionSetup = gameSessionSetup;
            _selectModificationsSignal = selectModificationsSignal;
            _playerSettings = playerSettings;
            _availableGameModes = availableGameModes;
            _sceneChangedSignal = sceneChangedSignal;
            _synchronizedStartController = synchronizedStartController;
            _showPlayersFailedToStartTrigger = showPlayersFailedToStartTrigger;
            _lockedUnitController = lockedUnitController;
            _showSettingsWindowSignal = showSettingsWindowSignal;
            _playerNickName = playerIdentifier.Profile.Name;

            _selectGameModeSignal.Event += OnSelectGameMode;
            _unitsAreSelectedSignal.Event += OnUnitsAreSelected;
            _clickedStartGameInLobbySignal.Event += OnStartGameFromLobby;
            _acceptInvitationToBattleSignal.Event += OnAcceptInvitationToBattle;

            _selectModificationsSignal.Event += SelectModifications;
            _sceneChangedSignal.Event += OnSceneChanged;
            _showSettingsWindowSignal.Event += ShowSettingsWindowSignalOnEvent;
        }

        void ShowSettingsWindowSignalOnEvent(global::GameMenu.UI.UISettingsWindow.Data data)
        {
            _windowManager.ShowPopupWindow(data);
        }

        public void Dispose()
        {
            _selectGameModeSignal.Event -= OnSelectGameMode;
            _unitsAreSelectedSignal.Event -= OnUnitsAreSelected;
            _clickedStartGameInLobbySignal.Event -= OnStartGameFromLobby;
            _acceptInvitationToBattleSignal.Event -= OnAcceptInvitationToBattle;

            _selectModificationsSignal.Event -= SelectModifications;
            _sceneChangedSignal.Event -= OnSceneChanged;
            _showSettingsWindowSignal.Event -= ShowSettingsWindowSignalOnEvent;
        }

        /// <summary>
        /// Only the GameLobby scene is handled. When DebugData.IsTestChunk is set, the menu is
        /// skipped and a technical-mode game starts directly.
        /// </summary>
        void OnSceneChanged(SceneChangedSignal.Data data)
        {
            if (data.Scene == Bootstrap.Scene.GameLobby)
            {
                if (!View.Entity.DebugData.IsTestChunk) {
                    ShowStartupWindow();
                    // Players who failed the previous synchronized start are reported after the
                    // startup window appears. A null result means there is nothing to report.
                    var failedToStart = _synchronizedStartController.GetWereFailedToStartPlayers();
                    if (failedToStart != null) {
                        _showPlayersFailedToStartTrigger.Fire(new ShowPlayersFailedToStartSignal.Data {
                            Players = failedToStart
                        });
                    }
                } else {
                    QuickStartTechnicalMode();
                }
            }
        }

        /// <summary>
        /// The tutorial takes precedence and only activates the splash image, without opening a
        /// window. The legacy mode selector is used only when debug settings exist and ask for it.
        /// </summary>
        void ShowStartupWindow()
        {
            if (_tutorialController.IsInTutorial())
            {
                _splashImage.gameObject.SetActive(true);
            }
            else
            {
                if (_debugSettings != null && _debugSettings.StartWithLegacyUI())
                {
                    GotoSelectGameMode();
                }
                else
                {
                    GotoNewLobby();
                }

            }
        }

        /// <summary>
        /// Also serves as the back action from the new lobby and from character selection.
        /// </summary>
        void GotoSelectGameMode()
        {
            var data = new SelectGameModeWindowData
            {
                PlayerName = _playerNickName,
                AvailableGameModes = _availableGameModes.GetAvailableModes(),
                DisabledGameModeReasons = _availableGameModes.GetDisabledModeReasons()
            };
            _windowManager.ShowModalWindow(data);
        }

        /// <summary>
        /// Combines the unit-selection and game-mode data into one window. Units pass through
        /// LockedUnitController before display. Only this path sets OverwriteAvailableGameModes.
        /// </summary>
        void GotoNewLobby()
        {
            var characterWindowData = _playerUnitSelectionLoader.GetPlayerSelectedUnits(_gameSessionSetup.Units);
            characterWindowData = _lockedUnitController.LockUnits(characterWindowData);
            var gameModeWindowData = new SelectGameModeWindowData
            {
                PlayerName = _playerNickName,
                AvailableGameModes = _availableGameModes.GetAvailableModes(),
                DisabledGameModeReasons = _availableGameModes.GetDisabledModeReasons(),
                OverwriteAvailableGameModes = _availableGameModes.GetAvailableModesToOverwrite()
            };

            var data = new NewLobbyWindowData(characterWindowData, gameModeWindowData);
            _windowManager.ShowModalWindow(data, false, GotoSelectGameMode);
        }

        /// <summary>
        /// Restores the core-unit preference from player settings, defaulting to false.
        /// OnUnitsAreSelected saves it back.
        /// </summary>
        void OnSelectGameMode(LegacyGameMode legacyGameMode)
        {
            _gameSessionSetup.LegacyGameMode = legacyGameMode;
            _gameSessionSetup.CoreUnit = _playerSettings.GetOrDefault(PlayerSettingKey.IsTakeCoreInPvp, false);
            GotoSelectCharacters();
        }

        /// <summary>
        /// Builds the selection from the units already stored in GameSessionSetup, so returning
        /// here from later windows keeps the earlier choice.
        /// </summary>
        void GotoSelectCharacters()
        {
            var data = _playerUnitSelectionLoader.GetPlayerSelectedUnits(_gameSessionSetup.Units);
            data = _lockedUnitController.LockUnits(data);

            bool assignedByFriend = !string.IsNullOrEmpty(_gameSessionSetup.InvitedByFriend);
            // A player invited by a friend gets no back action to mode selection, because the mode
            // came from the invitation.
            Action backSignalAction = assignedByFriend ? (Action)null : GotoSelectGameMode;
            _windowManager.ShowModalWindow(data, true, backSignalAction);
        }

        /// <summary>
        /// Stores the signal's units before the window opens, so GotoSelectCharacters shows them
        /// when the player goes back.
        /// </summary>
        void SelectModifications(SelectModificationsSignal.Data data)
        {
            var modificationsData = _playerSelectedModificationsLoader.GetSelectedModifications(data.Unit);
            _gameSessionSetup.Units = data.Units;
            _windowManager.ShowModalWindow(modificationsData, true, GotoSelectCharacters);
        }
        

        /// <summary>
        /// The friends lobby is shown only when the mode allows at least one invited friend.
        /// OnAcceptInvitationToBattle sets that count to 0, so an invited player goes straight to
        /// StartGame after choosing units.
        /// </summary>
        void OnUnitsAreSelected(UnitsAreSelectedSignal.Data data)
        {
            _gameSessionSetup.Units = data.Units;
            _playerSettings.Set(PlayerSettingKey.IsTakeCoreInPvp, _gameSessionSetup.CoreUnit);

            if (!_lobbyDisabled && _gameSessionSetup.LegacyGameMode.PlayerCanInviteFriends > 0)
            {
                GotoLobby();
            } else
            {
                StartGame();
            }
        }

        /// <summary>
        /// The player's own name from the session data is used as the team name.
        /// </summary>
        void GotoLobby()
        {
            var data = new UILobbyWindowData
            {
                FriendIdList = _gameSessionSetup.FriendList,
                PlayerTeamName = _gameSessionData.GetPlayerInfo(_gameSessionData.PlayerId).Name,
                LegacyGameMode = _gameSessionSetup.LegacyGameMode
            };

            _windowManager.ShowModalWindow(data, true, GotoSelectCharacters);
        }

        /// <summary>
        /// Looks up the game mode by name from the invitation, records who invited, and skips mode
        /// selection.
        /// </summary>
        void OnAcceptInvitationToBattle(AcceptInvitationToBattleSignal.Data data)
        {
            _gameSessionSetup.LegacyGameMode = LegacyGameMode.TempGetByName(data.GameMode);
            _gameSessionSetup.LegacyGameMode.PlayerCanInviteFriends = 0;
            _gameSessionSetup.InvitedByFriend = data.WhoInvites;
            GotoSelectCharacters();
        }

        void OnStartGameFromLobby()
        {
            StartGame();
        }

        /// <summary>
        /// Both the direct path and the lobby start button end here, and each fires
        /// MenuStartGameSignal with the whole setup.
        /// </summary>
        void StartGame()
        {
            _menuStartGameSignalTrigger.Fire(_gameSessionSetup);
        }

        /// <summary>
        /// Uses the mode named "technical" and the first unit of AllUnits, which throws if that
        /// list is empty.
        /// </summary>
        void QuickStartTechnicalMode()
        {
            _gameSessionSetup.LegacyGameMode = LegacyGameMode.TempGetByName("technical");
            var data = _playerUnitSelectionLoader.GetPlayerSelectedUnits(_gameSessionSetup.Units);
            _gameSessionSetup.Units = new string[1] { data.AllUnits[0].Id };

            StartGame();
        }
    }
}
