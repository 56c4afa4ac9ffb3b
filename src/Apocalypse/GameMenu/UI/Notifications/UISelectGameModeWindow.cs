/*
 * Builds the game mode menu from a template button: each available mode gets its own copy, placed
 * in the main list or, for test modes, in the technical list, and each disabled mode gets an inert
 * copy that shows its reason. Clicking an enabled entry fires the game mode selection signal with
 * the mode mapped to that button. Show also wires the leaderboard and achievements buttons and a
 * hidden debug toggle. The toggle flips the stored technical debug setting, reports the change and
 * calls UpdateDebugMode to show or hide the debug-only controls again.
 */
using System.Collections.Generic;
using Apocalypse.GameMenu.Service;
using Apocalypse.Reports;
using Apocalypse.Services;
using Apocalypse.Services.Network.Service;
using Apocalypse.Settings;
using Apocalypse.Utils;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Apocalypse.GameMenu.UI.Notifications
{
    public class UISelectGameModeWindow : UIWindowView<SelectGameModeWindowData>
    {
        /// <summary>
        /// The explicit interface implementation lets this factory serve wherever an
        /// IFactory&lt;UIWindowView&gt; is expected, and it returns the typed window as its base
        /// view.
        /// </summary>
        public new class Factory : Factory<UISelectGameModeWindow>, IFactory<UIWindowView>
        {
            UIWindowView IFactory<UIWindowView>.Create()
            {
                return Create();
            }
        }

        [SerializeField]
        private GameObject _mainGameModeList;

        [SerializeField]
        private GameObject _techModeList;

        [SerializeField]
        private Button _gameModeEntry;

        [SerializeField]
        private Button _debugResetMatchmakeButton;

        [SerializeField]
        private Button _debugButton;

        [SerializeField]
        private Button _leaderboardButton;

        [SerializeField]
        private Button _achievementsButton;

        [SerializeField]
        private Text _teamName;

        [SerializeField]
        private Text _gameVersion;

        private SelectGameModeSignal.Trigger _startGameModeSignal;
        /// <summary>
        /// Used only by the debug reset button, which aborts the pending matchmaking request.
        /// </summary>
        private MatchmakingService _tempMatchmakingService;

        private LeaderboardController _leaderboardController;

        /// <summary>
        /// Maps each instantiated entry button to its mode. InitGameModeList fills it and
        /// StartGameMode reads it; disabled entries are never added.
        /// </summary>
        private Dictionary<Button, LegacyGameMode> _gameModes;
        private PlayerSettings _playerSettings;
        private Apocalypse.NetClient.Models.Settings.GameSettings _gameSettings;
        private IBusinessEventReporter _businessEventReporter;

        [Inject]
        private void Construct(SelectGameModeSignal.Trigger startGameModeSignal, MatchmakingService tempMatchmakingService, PlayerSettings playerSettings, 
                               LeaderboardController leaderboardController, Apocalypse.NetClient.Models.Settings.GameSettings gameSettings, IBusinessEventReporter businessEventReporter)
        {
            _startGameModeSignal = startGameModeSignal;
            _tempMatchmakingService = tempMatchmakingService;
            _leaderboardController = leaderboardController;
            _playerSettings = playerSettings;
            _gameSettings = gameSettings;
            _businessEventReporter = businessEventReporter;
        }

        public override void Show(SelectGameModeWindowData data)
        {
            InitGameModeList(data.AvailableGameModes, data.DisabledGameModeReasons);

            _teamName.text = string.Format("Player: {0}", data.PlayerName);

            _debugResetMatchmakeButton.SubscribeOnClick(() => _tempMatchmakingService.AbortMatchmakingRequest()).AddTo(this);

            // Applies the stored setting when the window opens, so the reset button, technical
            // list and debug log button match the saved value before any toggle happens.
            UpdateDebugMode();           

            _gameVersion.text = "Alpha " + Application.version;

            var clicked = _debugButton.OnClickAsObservable();
            // Buffers clicks until 350 ms pass with none, then toggles debug mode only if exactly
            // three clicks fell in that burst.
            clicked.Buffer(clicked.Throttle(System.TimeSpan.FromMilliseconds(350)))
                .Where(xs => xs.Count == 3)
                .ProfiledSubscribe(x =>
                {
                    // Reads the setting each time instead of caching it, so each burst flips
                    // whatever is stored now. A missing value counts as false, so the first burst
                    // turns debug mode on.
                    var current = _playerSettings.GetOrDefault(PlayerSettingKey.TechnicalDebugMode, false);
                    var newCurrent = !current;
                    _playerSettings.Set(PlayerSettingKey.TechnicalDebugMode, newCurrent);
                    _businessEventReporter.ReportEvent("Enabled technical alpha mode " + newCurrent);
                    UpdateDebugMode();
                }, "EnterDebugMode")
                .AddTo(this);

            _leaderboardButton.SubscribeOnClick(() =>
            {
                _leaderboardController.ShowLeaderboard();
            }).AddTo(this);

            _achievementsButton.SubscribeOnClick(ShowAchievementsUi).AddTo(this);
        }

        private void ShowAchievementsUi()
        {
            _businessEventReporter.ReportEvent("Click Achievements");
            Social.ShowAchievementsUI();
        }

        private void UpdateDebugMode()
        {
            // A missing setting defaults to false, which hides all three debug-only pieces.
            var debugMode = _playerSettings.GetOrDefault(PlayerSettingKey.TechnicalDebugMode, false);
            _debugResetMatchmakeButton.gameObject.SetActive(debugMode);
            _techModeList.gameObject.SetActive(debugMode);
            LogPanelViewAdapter.ShowDebugLogButton(debugMode);
        }

        private void InitGameModeList(IList<LegacyGameMode> availableModes, List<DisabledGameMode> disabledGameModeReasons)
        {
            _gameModes = new Dictionary<Button, LegacyGameMode>();

            for (var index = 0; index < availableModes.Count; index++)
            {
                var mode = availableModes[index];
                var entry = Instantiate(_gameModeEntry);
                // Test mode entries go under _techModeList, so they can be seen only while
                // UpdateDebugMode keeps that list active.
                if (mode.IsTestGameMode())
                {
                    entry.transform.SetParent(_techModeList.transform, false);
                }
                else
                {
                    // Normal modes shrink text to fit, while test modes keep the prefab sizing.
                    GetText(entry).resizeTextForBestFit = true;
                    entry.transform.SetParent(_mainGameModeList.transform, false);
                }

                // OutputName wins when set; otherwise the raw mode Name is shown.
                GetText(entry).text = mode.OutputName ?? mode.Name;

                // The key is the new button instance from Instantiate, so two entries never share
                // a key, even if the same mode appears twice in availableModes.
                _gameModes[entry] = mode;

                // Each entry's own button is captured, so StartGameMode looks the mode up by that
                // button.
                entry.SubscribeOnClick(() => { StartGameMode(entry); }).AddTo(this);
            }

            for (var index = 0; index < disabledGameModeReasons.Count; index++)
            {
                var disabled = disabledGameModeReasons[index];
                var entry = Instantiate(_gameModeEntry);
                var text = GetText(entry);
                // Disabled entries get a fixed font size of 60 and two lines: the name, then the
                // reason, or an empty line when there is none.
                text.resizeTextForBestFit = false;
                text.fontSize = 60;
                entry.transform.SetParent(_mainGameModeList.transform, false);
                // Disabled entries get no click subscription and no dictionary entry, so they can
                // never fire the selection signal.
                entry.interactable = false;
                text.text = string.Format("{0}\n{1}", disabled.GameMode.OutputName ?? disabled.GameMode.Name, disabled.Reason == null ? string.Empty : disabled.Reason.GetText());
            }

            // The template is destroyed only after building both lists, so Show must run only once
            // per window.
            Destroy(_gameModeEntry.gameObject);
        }

        private void StartGameMode(Button button)
        {
            // Only buttons subscribed in the first loop call this, and each was added to
            // _gameModes before its subscription, so the lookup finds its key.
            var mode = _gameModes[button];
            _startGameModeSignal.Fire(mode);
        }

        /// <summary>
        /// Returns the first Text found on the entry or its children, which on these entries is the
        /// label.
        /// </summary>
        private Text GetText(Component entry)
        {
            return entry.GetComponentInChildren<Text>();
        }

        public void PlayTutorial()
        {
        }

        private Button GetButton(Component entry)
        {
            return entry.GetComponentInChildren<Button>();
        }
    }
}
