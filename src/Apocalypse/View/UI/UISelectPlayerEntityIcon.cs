/*
 * Draws one player entity's icon (avatar sprite, hit point bar, life and death labels, shield
 * indicator) and turns pointer presses into click and double-click signals. Construct, called by
 * Zenject, hooks the hit point and buff signal handlers and the pointer-down subscription.
 * Customize must then bind the entity before any tap or signal arrives, since those handlers read
 * _entity. Hit point and buff signals are filtered by reference to the bound entity, and OnDestroy
 * unhooks the handlers and disposes the subscription.
 */
using Apocalypse.Model.Entity;
using Apocalypse.Navigation;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.Services;
using Apocalypse.Setup.Settings;
using Apocalypse.Signals;
using Apocalypse.Utils;
using Apocalypse.View.Profiler;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;
using Unit = Apocalypse.Model.Entity.Unit;

namespace Apocalypse.View.UI
{
    public class UISelectPlayerEntityIcon : ProfiledMonoBehaviour
    {
        [SerializeField]
        private RectTransform _avatarContent;

        [SerializeField]
        private Button _button;

        [SerializeField]
        private Image _image;

        [SerializeField]
        private Sprite _unitSprite;

        [SerializeField]
        private Sprite _coreSprite;

        [SerializeField]
        private UITwoSpriteBinding[] _avatars;

        [SerializeField]
        private Image _hitpointBar;

        [SerializeField]
        private Image _hitpointBack;

        [SerializeField]
        private GameObject _shieldIndicator;

        [SerializeField]
        private Text _ripText;

        [SerializeField]
        private Text _lifeCountText;

        [SerializeField]
        private Text _resurrectText;

        /// <summary>
        /// Lower and upper ends of the bar fill range; UpdateBar maps any non-zero health fraction
        /// linearly between them.
        /// </summary>
        [SerializeField]
        private float _minHitpointFillAmount;

        [SerializeField]
        private float _maxHitpointFillAmount;

        [SerializeField]
        private float _scaleAvatarOnSelected;

        private UIClickedPlayerEntitySignal.Trigger _clickedUiButtonSignalTrigger;
        private UIDoubleClickedPlayerEntitySignal.Trigger _doubleClickedUiButtonSignalTrigger;
        private UnitBuffUpdatedSignal _unitBuffUpdatedSignal;
        private GestureSettings _gestureSettings;
        private HitPointsChanged _hpChangedSignal;
        private UnitBuffStorage _unitBuffStorage;

        private GameEntity _entity;
        /// <summary>
        /// Unscaled time of the last tap that passed the functional check; compared against the
        /// next tap to detect a double tap.
        /// </summary>
        private float _lastClickTime;

        private CompositeDisposable _disposables;

        private Sprite _activatedUnitSprite;
        private Sprite _deactivatedUnitSprite;

        /// <summary>
        /// While this is true, UpdateBuffIndicator returns before touching the shield indicator.
        /// </summary>
        private bool _buffIndicatorDisabledByElmelorRequest = true;

        [Inject]
        private void Construct(
            UIClickedPlayerEntitySignal.Trigger clickedUiButtonSignalTrigger,
            UIDoubleClickedPlayerEntitySignal.Trigger doubleClickedUiButtonSignalTrigger,
            UnitBuffUpdatedSignal unitBuffUpdatedSignal,
            UnitBuffStorage unitBuffStorage,
            HitPointsChanged hpChangedSignal,
            GestureSettings gestureSettings
        )
        {
            _clickedUiButtonSignalTrigger = clickedUiButtonSignalTrigger;
            _doubleClickedUiButtonSignalTrigger = doubleClickedUiButtonSignalTrigger;
            _gestureSettings = gestureSettings;
            _hpChangedSignal = hpChangedSignal;
            _unitBuffUpdatedSignal = unitBuffUpdatedSignal;
            _unitBuffStorage = unitBuffStorage;
            _disposables = new CompositeDisposable();

            _hpChangedSignal.Event += OnHpChangedSignal;
            _unitBuffUpdatedSignal.Event += OnUnitBuffUpdated;
            _button
                .OnPointerDownAsObservable()
                .ProfiledSubscribe(_ => OnTap(), "player_icon_click")
                .AddTo(_disposables);
        }

        protected override void OnDestroy()
        {
            _hpChangedSignal.Event -= OnHpChangedSignal;
            _unitBuffUpdatedSignal.Event -= OnUnitBuffUpdated;
            _disposables.Dispose();
            base.OnDestroy();
        }

        public void Customize(GameEntity entity)
        {
            _entity = entity;

            // A CoreUnit uses the core sprite for both selection states.
            if (entity as CoreUnit != null)
            {
                _activatedUnitSprite = _coreSprite;
                _deactivatedUnitSprite = _coreSprite;
                _image.sprite = _coreSprite;
            }
            else
            {
                // Any other entity needs exactly one _avatars entry whose Id equals its ConfigId,
                // otherwise Single throws; Sprite1 is the selected look and Sprite2 the unselected
                // one.
                _activatedUnitSprite = _avatars.Single(x => x.Id == entity.ConfigId).Sprite1;
                _deactivatedUnitSprite = _avatars.Single(x => x.Id == entity.ConfigId).Sprite2;
                _image.sprite = _activatedUnitSprite;
            }

            UpdateHitpoints();
            // The explicit cast throws if the entity is not a Unit, so Customize accepts only
            // units.
            var buffObstacles = _unitBuffStorage.GetBuffObstacles((Unit)entity);
            UpdateBuffIndicator(buffObstacles);
        }

        /// <summary>
        /// Selected icons are scaled by _scaleAvatarOnSelected and show the activated sprite;
        /// unselected ones return to scale one and the deactivated sprite. Both sprites come from
        /// Customize.
        /// </summary>
        public void Activate(bool isToActivate)
        {
            // Core units set both unit sprites to the core sprite, so for them the sprite stays the same.
            _avatarContent.localScale = isToActivate
                ? Vector3.one * _scaleAvatarOnSelected
                : Vector3.one;

            _image.sprite = isToActivate
                ? _activatedUnitSprite
                : _deactivatedUnitSprite;
        }

        private void OnTap()
        {
            // Taps on a non-functional unit are ignored completely and do not update
            // _lastClickTime.
            if (!((Unit)_entity).IsFunctional.Value)
                return;

            _clickedUiButtonSignalTrigger.Fire(this);

            // Each accepted tap fires a click, and also a double click when it comes within
            // DoubleTapTime of the previous accepted tap: with 0.3, taps at 10.0 and 10.2 make the
            // second fire both. Unscaled time keeps this independent of the time scale.
            if (Time.unscaledTime - _lastClickTime < _gestureSettings.DoubleTapTime)
            {
                _doubleClickedUiButtonSignalTrigger.Fire(this);
            }

            _lastClickTime = Time.unscaledTime;
        }

        private void OnHpChangedSignal(HitPointsChanged.SignalData data)
        {
            if (data.Entity == _entity)
            {
                UpdateHitpoints();
            }
        }

        private void UpdateHitpoints()
        {
            // The ratio is computed in Fixed4X4 and then converted: 30 of 120 hit points gives
            // 0.25.
            var percentage = Fixed4X4.ToFloat(_entity.HitPoints.Value / _entity.MaxHitPoints);
            UpdateBar(percentage, _minHitpointFillAmount, _maxHitpointFillAmount, _hitpointBar, _hitpointBack);
            // Non-human entities count as one life. At zero hit points a HumanUnit with 2 lives
            // left gets its button disabled, its life count hidden and RESURRECT shown; with 0
            // lives the image turns black and the RIP text appears instead.
            var isDeath = _entity.HitPoints.Value == (Fixed4X4)0;
            var lifeCount = _entity is HumanUnit ? ((HumanUnit) _entity).LifeCount.Value : 1;
            var isDead = isDeath && lifeCount == 0;
            _button.enabled = !isDeath;
            _image.color = isDead ? Color.black : Color.white;
            _ripText.enabled = isDead;
            _lifeCountText.text = "x" + lifeCount;
            _lifeCountText.enabled = !isDeath;
            _resurrectText.text = "RESURRECT";
            _resurrectText.enabled = !isDead && isDeath;
        }

        private void UpdateBar(float percentage, float minFillAmount, float maxFillAmount, Image halfBarImage, Image barBack)
        {
            // Zero health hides the bar and its background. Otherwise, with min 0.1 and max 0.5, a
            // fraction of 0.25 gives a fill of 0.1 + 0.4 * 0.25 = 0.2, so even a small remainder
            // shows at least the minimum fill.
            bool isNoHealth = Mathf.Approximately(percentage, 0);
            if (isNoHealth)
            {
                barBack.enabled = false;
                halfBarImage.enabled = false;
                halfBarImage.fillAmount = 0;
            }
            else
            {
                barBack.enabled = true;
                halfBarImage.enabled = true;
                halfBarImage.fillAmount = minFillAmount + (maxFillAmount - minFillAmount) * percentage;
            }
        }

        private void OnUnitBuffUpdated(UnitBuffUpdatedSignal.Data data)
        {
            // Buff updates for other units are ignored by reference comparison.
            if (data.Unit != _entity)
                return;

            UpdateBuffIndicator(data.ObstacleBuffs);
        }

        private void UpdateBuffIndicator(List<IBuffProvider> obstacleBuffs)
        {
            if (_buffIndicatorDisabledByElmelorRequest)
                return;
            
            // The shield shows exactly when at least one obstacle buff is present.
            var anyObstacleExists = obstacleBuffs.Count > 0;
            _shieldIndicator.gameObject.SetActive(anyObstacleExists);
        }
    }
}
