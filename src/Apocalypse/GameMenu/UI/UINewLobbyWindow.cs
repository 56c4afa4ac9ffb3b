/*
 * Runs the main lobby window: Zenject injects its services through Construct, and Show then wires
 * button clicks to event reporting, links, video and settings, fills the hero slots and binds each
 * game mode button to the mode data with the matching id. The heroes shown in the slot widgets are
 * the selection itself; switching a slot walks the full roster held in _characters, skipping
 * heroes already in another slot. Picking a game mode writes the mode and the slot heroes' ids
 * into the shared GameSessionSetup, fires the start signal and locks hero switching until the
 * cancel matchmaking signal unlocks it. Three quick clicks on the version label toggle a saved
 * debug setting that shows or hides the log and legacy buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.GameMenu.Service;
using Apocalypse.Model;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Reports;
using Apocalypse.Settings;
using Apocalypse.Signals;
using Apocalypse.Utils;
using Assets.Scripts.Services.LevelInit;
using GameMenu.UI;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;
using Random = UnityEngine.Random;

namespace Apocalypse.GameMenu.UI
{
    /// <summary>
    /// Main lobby: hero slots, game mode buttons, feedback and tutorial links, settings, and a
    /// hidden debug toggle on the version label.
    /// </summary>
    public class UINewLobbyWindow : UIWindowView<NewLobbyWindowData>
    {
        [SerializeField] protected Camera CameraTransform;

        [SerializeField] protected Button FeedbackButton;
        [SerializeField] protected Button TutorialButton;
        [SerializeField] protected Button LegacyUIButton;
        [SerializeField] protected Button SettingsButton;

        /// <summary>
        /// Array order is slot order; each widget's Character is what GetSelectedCharacters reads,
        /// so the widgets themselves hold the current picks.
        /// </summary>
        [SerializeField] protected UICharacterLobbyWidget[] CharacterWidgets;
        /// <summary>
        /// Each entry is matched to the mode data by GameModeId in InitGameModeButtons.
        /// </summary>
        [SerializeField] protected GameModeButton[] GameModeButtons;
        [SerializeField] protected Button HeroesButton;

        [SerializeField] protected Text VersionLabel;
        [SerializeField] protected Button VersionButton;

        /// <summary>
        /// Full roster from the window data; TempSwitchUnit indexes into it as a ring.
        /// </summary>
        private List<HumanUnitConfig> _characters;
        /// <summary>
        /// The highlighted slot; null until the first SelectWidget call.
        /// </summary>
        private UICharacterLobbyWidget _currentWidget;

        /// <summary>
        /// Injected object that OnGameModeSelected changes in place and then passes with the start
        /// signal.
        /// </summary>
        private GameSessionSetup _gameSessionSetup;

        private MenuStartGameSignal.Trigger _menuStartGameSignalTrigger;
        private PlayerSettings _playerSettings;
        private IBusinessEventReporter _businessEventReporter;
        [SerializeField] protected VideoPlayerScript _videoPlayerScript;
        private CancelMatchmakingSignal _cancelMatchmakingSignal;
        private LocalisationService _localisationService;
        private GameSettings _gameSettings;
        private ShowSettingsWindowSignal.Trigger _showSettingsTrigger;

        [Inject]
        public void Construct(GameSessionSetup gameSessionSetup,
            MenuStartGameSignal.Trigger menuStartGameSignalTrigger,
            PlayerSettings playerSettings,
            IBusinessEventReporter businessEventReporter,
            CancelMatchmakingSignal cancelMatchmakingSignal,
            LocalisationService localisationService,
            ShowSettingsWindowSignal.Trigger showSettingsTrigger,
            GameSettings settings)
        {
            _showSettingsTrigger = showSettingsTrigger;
            _localisationService = localisationService;
            _cancelMatchmakingSignal = cancelMatchmakingSignal;
            _businessEventReporter = businessEventReporter;
            _playerSettings = playerSettings;
            _menuStartGameSignalTrigger = menuStartGameSignalTrigger;
            _gameSessionSetup = gameSessionSetup;
            _gameSettings = settings;
            // Replaces any serialized player with a plain instance created with new.
            _videoPlayerScript = new VideoPlayerScript();
        }

        /// <summary>
        /// Subscriptions made here are tied to this component with AddTo, so UniRx disposes them
        /// when its GameObject is destroyed.
        /// </summary>
        public override void Show(NewLobbyWindowData data)
        {
            gameObject.SetActive(true);

            FeedbackButton.OnPointerClickAsObservable()
                 .ProfiledSubscribe(_ =>
                 {
                     _businessEventReporter.ReportEvent("Click Feedback");
                     Application.OpenURL(_localisationService.GetTextById("Data.FeedbackUrl"));
                 }, "FeedbackButton.OnClick").AddTo(this);

            TutorialButton.OnPointerClickAsObservable()
                .ProfiledSubscribe(_ =>
                {
                    _businessEventReporter.ReportEvent("Click Tutorial");
                    if (_gameSettings.OpenVideoInBrowser)
                    {
                        Application.OpenURL(_gameSettings.TestVideoUrl);
                    }
                    else
                    {
                        _videoPlayerScript.PlayVideo(_gameSettings.TestVideoUrl);
                    }
                }, "TutorialButton.OnClick").AddTo(this);

            // Null-checked here, but UpdateDebugMode uses it without a check, so the field must
            // still be assigned.
            if (LegacyUIButton != null)
            {
                LegacyUIButton.OnPointerClickAsObservable()
                    .ProfiledSubscribe(_ => GoBack(), "LegacyUIButton.OnClick").AddTo(this);
            }

            SettingsButton.OnClickAsObservable()
                .ProfiledSubscribe(_ => _showSettingsTrigger.Fire(false), "SettingsButton.OnClick").AddTo(this);

            // Set before the slot widgets get their switch handlers, which read this list.
            _characters = data.CharacterData.AllUnits;

            // Removed again in OnDestroy; calling Show twice would subscribe twice.
            _cancelMatchmakingSignal.Event += CancelMatchmakingSignalOnEvent;

            InitCharacterWidgets(data.CharacterData.SelectedUnits);
            InitGameModeButtons(data.GameModeData);
            InitVersionLabel();

            FeedbackButton.gameObject.SetActive(_gameSettings.ShowFeedbackButton);
            TutorialButton.gameObject.SetActive(_gameSettings.ShowTutorialButton);
            
            // Restores the saved debug state, so the legacy and log buttons match the setting each
            // time the window opens.
            UpdateDebugMode(_playerSettings.GetOrDefault(PlayerSettingKey.TechnicalDebugMode, false));
        }

        /// <summary>
        /// Undoes the lock set in OnGameModeSelected.
        /// </summary>
        private void CancelMatchmakingSignalOnEvent()
        {
            CanSwitchCharacters(true);
        }

        private void InitVersionLabel()
        {
            VersionLabel.text = "Alpha " + Application.version;
            // The same click stream is both buffered and throttled: clicks at 0, 200 and 400 ms
            // and then silence close the buffer at about 750 ms with three items, so the toggle
            // runs once.
            var versionButton = VersionButton.OnClickAsObservable();
            // Clicks are grouped until a 350 ms pause. A burst of exactly three clicks flips the
            // debug mode; two or four do nothing.
            versionButton.Buffer(versionButton.Throttle(TimeSpan.FromMilliseconds(350)))
                .Where(xs => xs.Count == 3)
                .ProfiledSubscribe(x =>
                {
                    // The stored value is read again each time, so the toggle follows the saved
                    // state rather than a local copy.
                    var newValue = !_playerSettings.GetOrDefault(PlayerSettingKey.TechnicalDebugMode, false);
                    // Saved, so the next Show reads the new value.
                    _playerSettings.Set(PlayerSettingKey.TechnicalDebugMode, newValue);
                    _businessEventReporter.ReportEvent("Enabled technical alpha mode " + newValue);
                    UpdateDebugMode(newValue);
                }, "UINewLobbyWindow.VersionButton.OnClick")
                .AddTo(this);
        }

        /// <summary>
        /// The log button and the legacy button are always shown or hidden together.
        /// </summary>
        private void UpdateDebugMode(bool isDebugMode)
        {
            LogPanelViewAdapter.ShowDebugLogButton(isDebugMode);
            LegacyUIButton.gameObject.SetActive(isDebugMode);
        }

        private void InitGameModeButtons(SelectGameModeWindowData gameModeData)
        {
            for (var i = 0; i < GameModeButtons.Length; i++)
            {
                var button = GameModeButtons[i];
                // A mode that is missing from the data leaves its button disabled; Init still gets
                // null.
                var gameMode = gameModeData.GetGameMode(button.GameModeId);
                // Each mode's button is initialised even when no mode with its id exists.
                button.ButtonWidget.Init(gameMode);

                if (gameMode != null)
                {
                    // The widget's stream hands the chosen LegacyGameMode straight to
                    // OnGameModeSelected.
                    button.ButtonWidget.OnActivateAsObservable()
                        .ProfiledSubscribe(OnGameModeSelected, "ButtonWidget.OnActivate")
                        .AddTo(this);
                }
                else
                {
                    button.ButtonWidget.Disable();
                }
            }
        }

        /// <summary>
        /// Example: slots holding A, empty and C give Units of [A.Id, C.Id], and the start signal
        /// carries that setup.
        /// </summary>
        private void OnGameModeSelected(LegacyGameMode gameMode)
        {
            _gameSessionSetup.LegacyGameMode = gameMode;
            // Unit ids come from the widgets in slot order; empty slots are skipped.
            _gameSessionSetup.Units = GetSelectedCharacters()
                .Where(unit => unit != null)
                .Select(unit => unit.Id).ToArray();
            _menuStartGameSignalTrigger.Fire(_gameSessionSetup);
            
            // Hero switching stays locked until matchmaking is cancelled.
            CanSwitchCharacters(false);
        }

        /// <summary>
        /// Applies to every widget, including any left without handlers by InitCharacterWidgets.
        /// </summary>
        private void CanSwitchCharacters(bool canSwitch)
        {
            for (int i = 0; i < CharacterWidgets.Length; i++)
            {
                CharacterWidgets[i].CanSwitchCharacter(canSwitch);
            }
        }

        /// <summary>
        /// Example: three widgets and two preselected units set up slots 0 and 1 and leave slot 2
        /// untouched. The widget variable is declared inside the loop, so each handler acts on its
        /// own slot.
        /// </summary>
        private void InitCharacterWidgets(List<HumanUnitConfig> selectedUnits)
        {
            for (var i = 0; i < CharacterWidgets.Length; i++)
            {
                // Only slots with a preselected unit are wired up; extra widgets get no handlers.
                if (i >= selectedUnits.Count)
                {
                    break;
                }

                var widget = CharacterWidgets[i];
                widget.Init(selectedUnits[i]);
                widget.OnSwitchAsObservable()
                    .ProfiledSubscribe(_ =>
                    {
                        _businessEventReporter.ReportEvent("Click switch unit");
                        TempSwitchUnit(widget);
                    }, "CharacterWidget.OnSwitchAsObservable")
                    .AddTo(this);

                widget.OnToggleAsObservable()
                    .ProfiledSubscribe(_ => SelectWidget(widget), "CharacterWidget.OnToggleAsObservable")
                    .AddTo(this);

                // The first slot starts out selected.
                if (i == 0)
                {
                    SelectWidget(widget);
                }
            }
        }

        /// <summary>
        /// Example: roster [A, B, C, D], this slot holds B and another holds C; the search starts
        /// at 1, finds C taken at 2 and returns 3, so the slot becomes D.
        /// </summary>
        private void TempSwitchUnit(UICharacterLobbyWidget widget)
        {
            var selectedUnitIdx = GetCharacterIdx(widget.Character);
            var nextUnselectedUnitIdx = GetNextUnselectedCharacterIdx(selectedUnitIdx);
            widget.Init(_characters[nextUnselectedUnitIdx]);
        }

        private int GetCharacterIdx(HumanUnitConfig character)
        {
            return _characters.IndexOf(character);
        }

        /// <summary>
        /// Walks the list in a ring, starting just after searchStartIdx. Example: 5 units, start 3,
        /// checks 4,0,1,2. If every other unit is already taken it returns the start index, so the
        /// unit stays as it is.
        /// </summary>
        private int GetNextUnselectedCharacterIdx(int searchStartIdx)
        {
            // Includes this slot's own hero, so the search never returns the hero it started from
            // unless nothing else is free.
            var selectedUnits = GetSelectedCharacters();
            for (var i = 1; i < _characters.Count; i++)
            {
                // The modulo wraps past the end of the roster back to index 0.
                var testIdx = (i + searchStartIdx) % _characters.Count;
                var character = _characters[testIdx];
                // Empty slots give null entries, which match no roster entry.
                if (Array.IndexOf(selectedUnits, character) < 0)
                {
                    return testIdx;
                }
            }

            // Also reached when the roster has one hero, since the loop body does not run.
            return searchStartIdx;
        }

        private HumanUnitConfig[] GetSelectedCharacters()
        {
            // One entry per widget, so the result can hold nulls for slots without a hero.
            var result = new HumanUnitConfig[CharacterWidgets.Length];
            for (var i = 0; i < CharacterWidgets.Length; i++)
            {
                result[i] = CharacterWidgets[i].Character;
            }

            return result;
        }

        /// <summary>
        /// Keeps exactly one highlighted slot by deselecting the previous one before selecting the
        /// new one.
        /// </summary>
        private void SelectWidget(UICharacterLobbyWidget widget)
        {
            // Clicking the current widget again does nothing, so it is not deselected.
            if (_currentWidget == widget)
            {
                return;
            }

            if (_currentWidget != null)
            {
                _currentWidget.Deselect();
            }

            _currentWidget = widget;
            _currentWidget.Select();
        }

        /// <summary>
        /// Removes the handler added in Show so the signal no longer calls into a destroyed window.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            _cancelMatchmakingSignal.Event -= CancelMatchmakingSignalOnEvent;
        }

        /// <summary>
        /// Lets code that asks for an IFactory&lt;UIWindowView&gt; create this window through the
        /// typed Zenject factory without naming the concrete class.
        /// </summary>
        public class Factory : Factory<UINewLobbyWindow>, IFactory<UIWindowView>
        {
            UIWindowView IFactory<UIWindowView>.Create()
            {
                return Create();
            }
        }

        /// <summary>
        /// Inspector-set pair linking a mode id in the data to the button that starts it.
        /// </summary>
        [Serializable]
        public struct GameModeButton
        {
            public string GameModeId;
            public UIBattleButtonWidget ButtonWidget;
        }
    }
}
