/*
 * Drives the unit-selection screen shown before matchmaking. Show wires the buttons and builds one
 * list row per unit from a template. Clicks on a row's label or checkbox go to an
 * ISelectCharactersUx chosen at injection time; it receives this window through Initialize and can
 * reach its internal members such as ShowCurrentUnit, SetSelected and GetIfSelected. Selection is
 * stored only in each row's checkbox text, and GetSelectedUnits reads it back when Start or the
 * modifications button fires its signal. Construct must run before Show, because Show uses the UX
 * object and services set there.
 */
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Commands.UnitAction;
using Apocalypse.GameMenu.Service;
using Apocalypse.GameMenu.Service.Storage;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Services.Network;
using Apocalypse.Settings;
using Apocalypse.Utils;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Apocalypse.GameMenu.UI.Notifications
{
    public class UISelectCharactersWindow : UIWindowView<SelectCharacterWindowData>
    {
        /// <summary>
        /// Lets a container that asks for an IFactory&lt;UIWindowView&gt; create this window type;
        /// the explicit interface method forwards to the typed Create.
        /// </summary>
        public new class Factory : Factory<UISelectCharactersWindow>, IFactory<UIWindowView>
        {
            UIWindowView IFactory<UIWindowView>.Create()
            {
                return Create();
            }
        }

        [SerializeField]
        private Text _caption;

        [SerializeField]
        private Text _dontMinimizeText;

        [SerializeField]
        private Transform _characteristicsTable;

        [SerializeField]
        private Color _colorForRaisedParameter;

        [SerializeField]
        private Color _colorForReducedParameter;

        [SerializeField]
        private Color _colorForTheSameValueParameter;

        [SerializeField]
        private GameObject _modelPlace;

        [SerializeField]
        private Color _selectedColor;

        [SerializeField]
        private Button _selectModificationsButton;

        [SerializeField]
        private Button _startButton;

        [SerializeField]
        private Button _cancelMatchmakeButton;

        [SerializeField]
        private GameObject _unitEntry;

        [SerializeField]
        private GameObject _unitList;

        [SerializeField]
        private Text _unitName;

        [SerializeField]
        private Text _playersFoundText;

        /// <summary>
        /// Checkbox text that marks a row as selected. Comparing against it is the only record of
        /// selection, so changing it in the inspector changes what counts as selected.
        /// </summary>
        [SerializeField]
        private string _isSelectedSign = "+";
        private List<ArmorConfig> _allArmor;
        private UnitsAreSelectedSignal.Trigger _charactersSelectedTrigger;
        private GameObject _coreEntry;
        private ParametersCalculator _parametersCalculator;
        private PlayerModificationsStorage _playerModificationsStorage;
        private HumanUnitConfig _selectedUnit;
        private SelectModificationsSignal.Trigger _selectModificationsTrigger;

        private UICancelMatchmakingSignal.Trigger _clickedCancelMatchmakeSignalTrigger;

        /// <summary>
        /// Rows kept in the same order as _allUnits, so a row's index here is the index of its unit
        /// config.
        /// </summary>
        internal List<UnitEntry> AllUnitEntries;
        internal UnitEntry SelectedUnitEntry;
        private IList<HumanUnitConfig> _allUnits;
        private Apocalypse.NetClient.Models.Settings.GameSettings _gameSettings;
        private GameSessionSetup _gameSessionSetup;
        private MatchmakingProgressSignal _matchmakingProgressSignal;
        private ISelectCharactersUx _selectCharactersUx;

        [Inject]
        private void Construct(UnitsAreSelectedSignal.Trigger charactersSelectedTrigger, 
                               UICancelMatchmakingSignal.Trigger clickedCancelMatchmakeSignalTrigger,
                               SelectModificationsSignal.Trigger selectModificationsTrigger, 
                               PlayerModificationsStorage playerModificationsStorage, 
                               PlayerSettings playerSettings, MatchmakingProgressSignal matchmakingProgressSignal, 
                               GameSessionSetup gameSessionSetup, Apocalypse.NetClient.Models.Settings.GameSettings gameSettings,
                               ParametersCalculator parametersCalculator,
                               SelectCharactersUx selectCharactersUx, 
                               SelectCharactersUxInTechnicalMode selectCharactersUxInTechnicalMode)
        {
            _gameSettings = gameSettings;
            _gameSessionSetup = gameSessionSetup;
            _charactersSelectedTrigger = charactersSelectedTrigger;
            _selectModificationsTrigger = selectModificationsTrigger;
            _clickedCancelMatchmakeSignalTrigger = clickedCancelMatchmakeSignalTrigger;
            _playerModificationsStorage = playerModificationsStorage;
            _parametersCalculator = parametersCalculator;
            _matchmakingProgressSignal = matchmakingProgressSignal;

            // Technical debug mode picks the alternate UX. It is read once per window, so a
            // changed setting affects only windows constructed afterwards.
            var debugMode = playerSettings.GetOrDefault(PlayerSettingKey.TechnicalDebugMode, false);
            _selectCharactersUx = debugMode ? (ISelectCharactersUx) selectCharactersUxInTechnicalMode : selectCharactersUx;

            // The UX gets this window before any row exists, so AllUnitEntries is still null at
            // this point.
            _selectCharactersUx.Initialize(this);

            _matchmakingProgressSignal.Event += OnMatchmakingProgress;
        }

        protected override void OnDestroy()
        {
            // Unsubscribing stops the signal from calling OnMatchmakingProgress on this window
            // after it is destroyed.
            _matchmakingProgressSignal.Event -= OnMatchmakingProgress;
            base.OnDestroy();
        }

        public override void Show(SelectCharacterWindowData data)
        {
            _caption.text = "Select units";

            // AddTo(this) ties each click subscription to this window's lifetime, so it is
            // disposed when the window is destroyed.
            _startButton.SubscribeOnClick(OnStartClick).AddTo(this);
            _cancelMatchmakeButton.SubscribeOnClick(OnCancelClick).AddTo(this);
            _selectModificationsButton.SubscribeOnClick(OnSelectModificationsClick).AddTo(this);

            _allArmor = data.AllArmor;

            // The cancel button stays hidden until OnStartClick shows it.
            _cancelMatchmakeButton.gameObject.SetActive(false);

            // Passing false means this path never adds a Core row.
            InitUnitList(data.AllUnits, data.SelectedUnits, false);
        }

        private void OnMatchmakingProgress(MatchmakingProgressSignal.Data data)
        {
            // Only the 2x2 mode shows a player counter, and the total in the text is fixed at 4;
            // for example, a PlayerCount of 3 shows "Found players: 3/4".
            if(_gameSessionSetup.LegacyGameMode == LegacyGameMode.PvP2X2)
            {
                _playersFoundText.gameObject.SetActive(true);

                _playersFoundText.text = string.Format("Found players: {0}/4", data.PlayerCount);
            }
        }

        private void OnStartClick()
        {
            // Start and back are disabled once matchmaking begins, which leaves the cancel button
            // as the way out.
            _startButton.interactable = false;
            _goBackButton.interactable = false;

            var counter = 0;

            // Sample limits updates to one every half second. The counter starts at 1, so the dots
            // cycle "..", "...", "." for counter values 1, 2, 3, then repeat.
            Observable.EveryUpdate().Sample(System.TimeSpan.FromSeconds(0.5))
                .ProfiledSubscribe(x => { _startButton.GetComponentInChildren<Text>().text = "Searching for opponent" + ((++counter%3 == 0) ? "." : counter%3 == 1 ? ".." : "..."); }, "UILobbyWindow.UISelectCharactersWindow")
                .AddTo(this);

            _cancelMatchmakeButton.gameObject.SetActive(true);

            // The IDs come from the row labels, so the signal carries the IDs shown in the list,
            // without the Core row.
            var data = new UnitsAreSelectedSignal.Data {Units = GetSelectedUnits().ToArray()};
            _charactersSelectedTrigger.Fire(data);

            // PvP2X2 and PvP1X1 each use their own configured wait; every other mode gets 0.
            var averageWaitingTime = _gameSessionSetup.LegacyGameMode == LegacyGameMode.PvP2X2
                ? _gameSettings.AverageWaitingTimeInPvp2x2
                : _gameSessionSetup.LegacyGameMode == LegacyGameMode.PvP1X1
                    ? _gameSettings.AverageWaitingTimeInPvp1x1
                    : 0;

            // A zero wait, which includes every mode other than 1x1 and 2x2, leaves the caption as
            // "Select units" and the warning text hidden.
            if (averageWaitingTime != 0)
            {
                _caption.text = string.Format("Average waiting time - {0} seconds", averageWaitingTime);
                _dontMinimizeText.gameObject.SetActive(true);
            }
        }

        private void OnCancelClick()
        {
            _clickedCancelMatchmakeSignalTrigger.Fire();
            GoBack();
        }

        private void OnSelectModificationsClick()
        {
            // Sends both the selected IDs and the config of the unit currently on display, which
            // ShowCurrentUnit stores in _selectedUnit.
            var data = new SelectModificationsSignal.Data {Units = GetSelectedUnits().ToArray(), Unit = _selectedUnit};
            _selectModificationsTrigger.Fire(data);
        }

        /// <summary>
        /// Clones the _unitEntry template under _unitList for each unit and marks the rows whose
        /// unit is in selectedUnits. Label and checkbox clicks are routed to the UX object. Each
        /// lambda captures its own unitEntry because that variable is declared inside the loop
        /// body. The template is destroyed at the end, so the list can be built only once per
        /// window.
        /// </summary>
        private void InitUnitList(IList<HumanUnitConfig> allUnits, ICollection<HumanUnitConfig> selectedUnits, bool isCoreUnitChosen)
        {
            _allUnits = allUnits;
            AllUnitEntries = new List<UnitEntry>();

            for (var index = 0; index < allUnits.Count; index++)
            {
                var unit = allUnits[index];
                var entry = Instantiate(_unitEntry);
                var unitEntry = new UnitEntry{GameObject = entry};
                AllUnitEntries.Add(unitEntry);
                entry.transform.SetParent(_unitList.transform, false);

                GetEntryText(entry).text = unit.Id;

                // Contains uses the collection's equality for HumanUnitConfig, so selectedUnits
                // must hold the same instances as allUnits, or configs equal to them.
                var isSelected = selectedUnits.Contains(unit);
                SetSelected(entry, isSelected);

                GetEntryText(entry).OnPointerClickAsObservable().ProfiledSubscribe(x =>
                {
                    _selectCharactersUx.ClickUnitText(unitEntry);
                }, "UISelectCharactersWindow.OnUnitEntryClick").AddTo(this);



                GetButton(entry).SubscribeOnClick(() =>
                {
                    _selectCharactersUx.ClickCheckbox(unitEntry);
                }).AddTo(this);
            }

            _selectCharactersUx.SelectPredefinedUnitCount();

            // At least one row must be marked selected here, or First throws
            // InvalidOperationException. The first selected row in list order is the one
            // displayed.
            ShowCurrentUnit(AllUnitEntries.First(GetIfSelected));

            if (isCoreUnitChosen)
            {
                // The Core row gets a label but no click handlers, and GetSelectedUnits skips it
                // by reference.
                _coreEntry = Instantiate(_unitEntry);
                _coreEntry.transform.SetParent(_unitList.transform, false);
                var coreEntryText = GetEntryText(_coreEntry);
                coreEntryText.text = "Core";
            }

            Destroy(_unitEntry.gameObject);
        }

        /// <summary>
        /// Selection is stored as the checkbox caption: the sign when selected, empty otherwise.
        /// GetIfSelected and GetSelectedUnits read it back.
        /// </summary>
        internal void SetSelected(GameObject unitEntry, bool isSelected)
        {
            GetButton(unitEntry).GetComponentInChildren<Text>().text = isSelected ? _isSelectedSign : string.Empty;
        }

        internal bool GetIfSelected(UnitEntry unitEntry)
        {
            return GetButton(unitEntry.GameObject).GetComponentInChildren<Text>().text == _isSelectedSign;
        }

        private IEnumerable<string> GetSelectedUnits()
        {
            foreach (Transform entry in _unitList.transform)
            {
                var button = GetButton(entry.gameObject);
                var text = button.gameObject.GetComponentInChildren<Text>().text;

                // The Core row is excluded by comparing GameObjects, so it never reaches the
                // signals even if its checkbox shows the sign.
                if (text == _isSelectedSign && _coreEntry != entry.gameObject)
                {
                    yield return GetEntryText(entry.gameObject).text;
                }
            }
        }

        internal void ShowCurrentUnit(UnitEntry unitEntry)
        {
            // Relies on AllUnitEntries and _allUnits sharing one order. An entry not in the list
            // gives index -1, and the indexer then throws.
            var unit = _allUnits[AllUnitEntries.IndexOf(unitEntry)];
            _unitName.text = unit.Id;
            _selectedUnit = unit;

            foreach (Transform entry in _unitList.transform)
            {
                var text = GetEntryText(entry.gameObject);

                // Rows are highlighted by matching label text, so two units with the same Id would
                // both be highlighted. All other rows go back to black.
                var isSelected = text.text == unit.Id;
                text.color = isSelected ? _selectedColor : Color.black;
            }

            ShowCharacteristics(unit);
            Show3DModel(unit);
            SelectedUnitEntry = unitEntry;
        }

        private void Show3DModel(HumanUnitConfig unit)
        {
            // Every model under _modelPlace is hidden before the child named by SkinId is shown.
            // If no child has that name, FindChild returns null and the next line throws.
            foreach (Transform entry in _modelPlace.transform)
            {
                entry.gameObject.SetActive(false);
            }

            var model = _modelPlace.transform.FindChild(unit.SkinId);
            model.gameObject.SetActive(true);
        }

        private void ShowCharacteristics(HumanUnitConfig unit)
        {
            var table = _characteristicsTable;
            // Single throws unless exactly one armor config has the unit's ArmorId.
            var armor = _allArmor.Single(x => x.Id == unit.ArmorId);
            var mods = _playerModificationsStorage.GetModifications(unit.Id);

            // Only health, damage reduction and shield take modifications and colors. The other
            // rows show raw config values.
            SetupCharacteristic(table.FindChild("Health"), unit.HitPoints, mods, ParameterType.Hitpoints);
            SetupCharacteristic(table.FindChild("ArmorDR"), armor.DamageReduction, mods, ParameterType.DamageReduction);
            SetupCharacteristic(table.FindChild("ArmorShield"), armor.ShieldValue, mods, ParameterType.Shield);
            // Turns an ID such as Weapon_Heavy_Gun into "Heavy Gun" for display.
            SetupCharacteristic(table.FindChild("Weapon"), unit.WeaponId.Replace("Weapon_", string.Empty).Replace("_", " "));
            // Lists one skill ID per line.
            SetupCharacteristic(table.FindChild("Skills"), string.Join("\n", unit.SkillIds));
            SetupCharacteristic(table.FindChild("VisionRadius"), unit.VisibleRange);
            SetupCharacteristic(table.FindChild("MovementSpeed"), unit.MovementSpeed);
        }

        private void SetupCharacteristic(Transform line, float inititalValue, Modification[] mods, ParameterType parameter)
        {
            // Only modifications for this parameter reach the calculator. Where is lazy, so the
            // filter runs when CalculateValue enumerates it.
            var listOfMods = mods.Where(x => x.Parameter == parameter);
            var postValue = _parametersCalculator.CalculateValue(inititalValue, listOfMods);

            // Differences under 0.01 count as unchanged. For example, 100 to 100.005 uses the
            // same-value color, 100 to 110 the raised color, and 100 to 90 the reduced color.
            var color = System.Math.Abs(postValue - inititalValue) < 0.01f
                ? _colorForTheSameValueParameter
                : postValue > inititalValue ? _colorForRaisedParameter : _colorForReducedParameter;

            SetupCharacteristic(line, postValue, color);
        }

        private static void SetupCharacteristic(Transform line,float value, Color? color = null)
        {
            var text = line.FindChild("ParameterValue").GetComponent<Text>();
            // Shows up to two decimals, dropping trailing zeros; for example, 12.345 shows "12.35"
            // and 12.0 shows "12".
            text.text = string.Format("{0:0.##}", value);

            // With a null color the label keeps its current color, so vision and movement speed
            // keep whatever color the row already has.
            if (color != null)
                text.color = color.Value;
        }

        private static void SetupCharacteristic(Transform line, string value)
        {
            var text = line.FindChild("ParameterValue").GetComponent<Text>();
            text.text = value;
        }

        private static Button GetButton(GameObject unitEntry)
        {
            // The first Button found in a row's hierarchy is treated as its checkbox.
            return unitEntry.GetComponentInChildren<Button>();
        }

        private static Text GetEntryText(GameObject gameObject)
        {
            // Each row must have a direct child named Label that carries a Text component.
            return gameObject.transform.FindChild("Label").GetComponent<Text>();
        }
    }

    public class UnitEntry
    {
        public GameObject GameObject;

        public LockedInfo LockedReason;

        public class LockedInfo
        {
            private readonly ReasonType _reason;
            private readonly object _param1;

            public LockedInfo(ReasonType reason, object param1)
            {
                _reason = reason;
                _param1 = param1;
            }

            /// <summary>
            /// Only NumberOfPvp1X1Required has text, and any other reason throws
            /// ArgumentOutOfRangeException. _param1 is formatted into the message; for example, 5
            /// produces a second line reading "5 battles 1x1".
            /// </summary>
            public string GetText()
            {
                switch (_reason)
                {
                    case ReasonType.NumberOfPvp1X1Required:
                        return string.Format("avaialable after\n{0} battles 1x1", _param1);
                    default:
                        throw new System.ArgumentOutOfRangeException();
                }
            }
        }

        public enum ReasonType
        {
            NumberOfPvp1X1Required = 0,
        }
    }
}
