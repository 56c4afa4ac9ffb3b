/*
 * Shows a screen-space overlay above one human unit: name, status icons, a health bar split into
 * cells and a reload bar. Zenject calls Init with the unit, which binds the bars, subscribes to
 * the selection and hit signals and applies the OwnUnit look. UIUnitManager then calls
 * SetDisplayType with the unit's real relation to the player. Each late update moves the overlay
 * to the unit's position and scales or offsets it by camera zoom. Cleanup unsubscribes both
 * handlers and ends any hit flash.
 */
using Apocalypse.Model.Config;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.Services;
using Apocalypse.Setup.Settings;
using Apocalypse.Signals;
using Apocalypse.Utils;
using Apocalypse.View.Appearances;
using Apocalypse.View.Entity;
using Apocalypse.View.UI.Tween;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Unit = Apocalypse.Model.Entity.Unit;

namespace Apocalypse.View.UI
{
    public class UIUnitHud : UIDynamicObject
    {
        [SerializeField] public Text PlayerName;
        [SerializeField] public Transform NameGroup;
        [SerializeField] public Transform IconGroup;
        [SerializeField] public UIDoubleSlider HealthBar;
        [SerializeField] public UIReloadingBar ReloadingBar;
        [SerializeField] public RectTransform MainGroup;
        /// <summary>
        /// Local scale of MainGroup: BigScale when the HUD is OwnUnitSelected, SmallScale for every
        /// other display type.
        /// </summary>
        [SerializeField] public float SmallScale = 0.85f;
        [SerializeField] public float BigScale = 1.0f;
        /// <summary>
        /// ScaleMin and ScaleMax are the whole HUD's scale at camera zoom percent 0 and 1; see
        /// OnLateUpdate.
        /// </summary>
        [SerializeField] public float ScaleMin = 0.8f;
        [SerializeField] public float ScaleMax = 0.8f;

        [Header("State dimensions")]
        [SerializeField] public float SmallWidth;
        /// <summary>
        /// Horizontal size of MainGroup: BigWidth for OwnUnitSelected, SmallWidth otherwise.
        /// </summary>
        [SerializeField] public float BigWidth;

        /// <summary>
        /// HpBigSkin and HpSmallSkin are used only for the own-unit types; allies and enemies get
        /// HpAllySkin and HpEnemySkin.
        /// </summary>
        [SerializeField] public UIDoubleSlider.Skin HpSmallSkin;
        [SerializeField] public UIDoubleSlider.Skin HpBigSkin;
        [SerializeField] public UIDoubleSlider.Skin EnergySmallSkin;
        [SerializeField] public UIDoubleSlider.Skin EnergyBigSkin;
        [SerializeField] public UIDoubleSlider.Skin HpAllySkin;
        [SerializeField] public UIDoubleSlider.Skin HpEnemySkin;

        [SerializeField] public Image GettingHitSprite;

        [Header("Visibility")]
        [SerializeField, EnumInUnityEditor] public DisplayType StatusIconVisiblity;
        [SerializeField, EnumInUnityEditor] public DisplayType NameVisiblity;
        [SerializeField, EnumInUnityEditor] public DisplayType HpBarVisiblity;
        [SerializeField, EnumInUnityEditor] public DisplayType EnergyBarVisibility;
        [SerializeField, EnumInUnityEditor] public DisplayType ReloadBarVisiblity;

        [Header("Dynamic anchor & scale")]
        [SerializeField] public Vector2 AnchorOffsetMin;
        [SerializeField] public Vector2 AnchorOffsetMax;
        [SerializeField] public Vector2 ObserverOffset;
        [SerializeField] public float ObserverScale;

        /// <summary>
        /// Values are distinct bits so a visibility mask can combine several types, while each
        /// shown caller passes a single value.
        /// </summary>
        [System.Flags]
        public enum DisplayType
        {
            OwnUnit = 1,
            OwnUnitSelected = 2,
            EnemyUnit = 4,
            AlliedUnit = 8,
        }

        /// <summary>
        /// Holds the running hit-flash tween so a new hit can cancel it before starting another.
        /// </summary>
        private readonly CompositeDisposable _gettingHitAnimation = new CompositeDisposable();

        private PlayerUnitSelectedSignal _onUnitSelectedSignal;
        /// <summary>
        /// Last type given to SetDisplayType; the hit and selection handlers branch on it.
        /// </summary>
        private DisplayType _currentDisplayType;
        private HumanUnit _unit;
        private TextPopupSettings _settings;
        private GameSessionData _gameSessionData;
        private CameraController _cameraController;
        private IsGettingHitSignal _isGettingHitSignal;

        private bool IsOwnUnit
        {
            get
            {
                return _currentDisplayType == DisplayType.OwnUnit || _currentDisplayType == DisplayType.OwnUnitSelected;
            }
        }

        /// <summary>
        /// Reads _unit and _settings, so it must only run after Init. Example: NameVisiblity =
        /// OwnUnit | EnemyUnit (5) with type AlliedUnit (8) gives 5 &amp; 8 = 0, which hides the
        /// name group.
        /// </summary>
        public void SetDisplayType(DisplayType type)
        {
            NameGroup.gameObject.SetActive((NameVisiblity & type) != 0);
            IconGroup.gameObject.SetActive((StatusIconVisiblity & type) != 0);
            HealthBar.gameObject.SetActive((HpBarVisiblity & type) != 0);
            ReloadingBar.gameObject.SetActive((ReloadBarVisiblity & type) != 0);
            // When hidden, the reload bar component is disabled as well as its game object.
            ReloadingBar.enabled = (ReloadBarVisiblity & type) != 0;

            var isCurrent = type == DisplayType.OwnUnitSelected;
            HealthBar.SetSkin(GetHealthSkin(type));

            MainGroup.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, isCurrent ? BigWidth : SmallWidth);
            MainGroup.transform.localScale = Vector3.one * (isCurrent ? BigScale : SmallScale);

            _currentDisplayType = type;

            // One cell per HpBarCellSize hit points, rounded: max HP 1000 with a cell size of 100
            // gives 10 cells, and 1060 gives 10.6, which rounds to 11.
            HealthBar.SetCellAmount(Mathf.RoundToInt(Fixed4X4.ToFloat(_unit.MaxHitPoints) / _settings.HpBarCellSize));
            HealthBar.ChangeColor(GetHpBarColor(type, true), GetHpBarColor(type, false), 0);
        }

        /// <summary>
        /// Both own-unit types share PlayerHpColor; any other value, such as 0 or a combination of
        /// bits, falls through to white.
        /// </summary>
        private Color GetHpBarColor(DisplayType type, bool isPrimary)
        {
            switch (type)
            {
                case DisplayType.AlliedUnit:
                    return isPrimary ? _settings.AllyHpColor : _settings.SecondaryHpColor;
                case DisplayType.EnemyUnit:
                    return isPrimary ? _settings.EnemyHpColor : _settings.SecondaryHpColor;
                case DisplayType.OwnUnit:
                case DisplayType.OwnUnitSelected:
                    return isPrimary ? _settings.PlayerHpColor : _settings.SecondaryHpColor;
            }
            return Color.white;
        }

        /// <summary>
        /// OwnUnit and any value not matched above get HpSmallSkin.
        /// </summary>
        private UIDoubleSlider.Skin GetHealthSkin(DisplayType type)
        {
            if (type == DisplayType.AlliedUnit)
            {
                return HpAllySkin;
            }
            if (type == DisplayType.EnemyUnit)
            {
                return HpEnemySkin;
            }
            return type == DisplayType.OwnUnitSelected ? HpBigSkin : HpSmallSkin;
        }

        /// <summary>
        /// Zenject injection method; the unit comes from the Factory's HumanUnit argument.
        /// </summary>
        [Inject]
        public void Init(HumanUnit unit, PlayerUnitManager playerUnitManager, CameraController cameraController, IsGettingHitSignal isGettingHitSignal,
            PlayerUnitSelectedSignal onUnitSelectedSignal, TextPopupSettings settings, GameSessionData gameSessionData)
        {
            _isGettingHitSignal = isGettingHitSignal;
            _cameraController = cameraController;
            _settings = settings;
            _onUnitSelectedSignal = onUnitSelectedSignal;
            _unit = unit;
            _gameSessionData = gameSessionData;

            // _gameSessionData is assigned above first because GetUnitName reads it.
            PlayerName.text = GetUnitName(unit, playerUnitManager).ToLower();
            
            HealthBar.BindTo(unit.HitPoints, unit.MaxHitPoints);
            ReloadingBar.Initialize(unit);
            _onUnitSelectedSignal.Event += OnUnitSelectedSignalOnEvent;
            _isGettingHitSignal.Event += IsGettingHitSignalOnEvent;

            // Passing true includes inactive children, so indicators under hidden groups are set
            // up too.
            var indicators = gameObject.GetComponentsInChildren<UIUnitStateIndicator>(true);
            foreach (var appearance in indicators)
            {
                appearance.Initialize(unit);
            }

            // Starts as OwnUnit; UIUnitManager replaces this right after creation for allied and
            // enemy units.
            SetDisplayType(DisplayType.OwnUnit);
            // Places and scales the HUD once straight away instead of waiting for the next late
            // update.
            OnLateUpdate();
        }

        private void IsGettingHitSignalOnEvent(IsGettingHitSignal.SignalData signalData)
        {
            // The signal is shared by every unit, so each HUD ignores hits on other units.
            if (signalData.Victim != _unit)
            {
                return;
            }

            // Only enemy HUDs flash; own and allied HUDs do nothing here.
            if (_currentDisplayType == DisplayType.EnemyUnit)
            {
                // Clearing drops the previous flash, so rapid hits restart the tween rather than
                // stacking it.
                _gettingHitAnimation.Clear();
                GettingHitSprite.TweenFlash(_settings.HpFlashDuration, 0.1f, 1.0f).AddTo(_gettingHitAnimation);
                // Snaps the bar to the damage colours, then changes it back to the enemy colours
                // over HpFlashDuration.
                HealthBar.ChangeColor(_settings.PlayerHpDamageColor, _settings.SecondaryHpDamageColor, 0);
                HealthBar.ChangeColor(GetHpBarColor(_currentDisplayType, true), GetHpBarColor(_currentDisplayType, false), _settings.HpFlashDuration);
            }
        }

        protected override void OnLateUpdate()
        {
            // Read from the unit on every late update so the HUD follows it.
            FollowedPosition = _unit.Position.Value.ToVector3();
            var percents = _cameraController.CameraZoomPercent;
            // Unclamped lerp: percent 0.5 with ScaleMin 0.6 and ScaleMax 1.0 gives scale 0.8; a
            // negative percent would extrapolate below ScaleMin.
            if (percents <= 1f)
            {
                ScreenOffset = Vector2.LerpUnclamped(AnchorOffsetMin, AnchorOffsetMax, percents);
                var lerped = Mathf.LerpUnclamped(ScaleMin, ScaleMax, percents);
                transform.localScale = new Vector3(lerped, lerped, lerped);
            }
            else
            {
                // Above 100 percent zoom the HUD switches to the fixed observer offset and scale.
                ScreenOffset = ObserverOffset;
                transform.localScale = new Vector3(ObserverScale, ObserverScale, ObserverScale);
            }
            // FollowedPosition and ScreenOffset are both set before the base update runs.
            base.OnLateUpdate();
        }

        private void OnUnitSelectedSignalOnEvent(HumanUnit humanUnit)
        {
            // Ally and enemy HUDs never change type on selection; the selected unit's HUD becomes
            // OwnUnitSelected and every other own HUD reverts to OwnUnit.
            if (_currentDisplayType != DisplayType.OwnUnitSelected && _currentDisplayType != DisplayType.OwnUnit)
            {
                return;
            }

            SetDisplayType(humanUnit == _unit ? DisplayType.OwnUnitSelected : DisplayType.OwnUnit);
        }

        /// <summary>
        /// In debug core mode the config id replaces the player's name; Init lowercases whichever
        /// is returned.
        /// </summary>
        private string GetUnitName(Unit unit, PlayerUnitManager playerUnitManager)
        {
            if (DebugData.IsDebugCoreMode)
            {
                return unit.ConfigId;
            }
            var playerGuid = playerUnitManager.GetPvpPlayer(unit);
            return _gameSessionData.GetPlayerInfo(playerGuid).Name;
        }

        /// <summary>
        /// The selection and hit handlers are both removed from their signals here.
        /// </summary>
        protected override void Cleanup()
        {
            base.Cleanup();
            _onUnitSelectedSignal.Event -= OnUnitSelectedSignalOnEvent;
            _isGettingHitSignal.Event -= IsGettingHitSignalOnEvent;
            _unit = null;
            // Disposing the composite also stops any flash tween still running.
            _gettingHitAnimation.Dispose();
        }

        /// <summary>
        /// Zenject factory that passes a HumanUnit into Init; UIUnitManager creates one HUD per
        /// human unit through it.
        /// </summary>
        public class Factory : Factory<HumanUnit, UIUnitHud>
        {
        }
    }
}
