/*
 * Drives one skill button. After injection it caches colors and assigns OnUpdate to the inherited
 * Update member. Customize then binds a skill and owner and draws once. OnUpdate recomputes
 * interactability, cooldown fill, energy preview and glow from the skill, the owner's energy,
 * movement and functional state, and game time. Click fires the clicked-button signal, and for
 * skills applied at once on the caster it first freezes the button until the skill's next-use time
 * changes.
 */
using System.Linq;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Setup.Settings;
using Apocalypse.Signals;
using Apocalypse.View.Profiler;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Apocalypse.View.UI
{
    public class UIActivateSkillModeButton : ProfiledMonoBehaviour
    {
        [SerializeField] private Image _cooldownImage;
        [SerializeField] private UITwoSpriteBinding[] _sprites;
        [SerializeField] private Image _image;
        [SerializeField] private Image _cancelImage;
        [SerializeField] private Image _backImage;

        [SerializeField] private Image _boundCircle;

        [SerializeField] private Image _manaCurrent;
        [SerializeField] private Image _manaNew;

        [SerializeField] private Image _fxActiveSkill;
        [SerializeField] private GameObject _fxGlowEffect;

        [SerializeField] private Color _buttonUnavailableColor;

        private Color _buttonAvailableColor;

        private Button _button;

        private GameSettings _gameSettings;
        private long? _nextTimeOfUseWhenDisabled;
        private ClickedUISkillButtonSignal.Trigger _clickedUiButtonSignalTrigger;

        private UnitSkill _skill;
        private HumanUnit _humanOwner;
        private float _decreaseInactiveButtonOffset;
        private RectTransform _rectTransform;
        private Color _circleHoveredColorOnCancel;
        private Color _circleColorOnCancel;
        private bool _isCancelAreaHovered;
        private ViewSettings _viewSettings;
        private GameTime _gameTime;
        /// <summary>
        /// This is null until the first update, so the glow check cannot fire on the first draw.
        /// </summary>
        private bool? _wasInteractable;
        /// <summary>
        /// Holds the owner's functional state from the previous update, so no glow appears when the
        /// button re-enables only because the unit became functional again.
        /// </summary>
        private bool _wasOwnerFunctional;

        [Inject]
        private void Construct(GameSettings gameSettings, ViewSettings viewSettings, GameTime gameTime, ClickedUISkillButtonSignal.Trigger clickedUiButtonSignalTrigger)
        {
            _button = GetComponent<Button>();
            // The image's editor color becomes the available color, and SetAlpha later changes
            // only its alpha.
            _buttonAvailableColor = _image.color;

            _gameSettings = gameSettings;
            _viewSettings = viewSettings;
            _gameTime = gameTime;
            _clickedUiButtonSignalTrigger = clickedUiButtonSignalTrigger;
            _rectTransform = GetComponent<RectTransform>();
            _circleHoveredColorOnCancel = _boundCircle.color;
            // A hovered cancel uses the circle's editor color, and an unhovered cancel uses the
            // same RGB at alpha 0.4.
            _circleColorOnCancel = new Color(_boundCircle.color.r, _boundCircle.color.g, _boundCircle.color.b, 0.4f);
            Update = OnUpdate;
        }

        /// <summary>
        /// Must run before the first OnUpdate, which reads _skill and _humanOwner. The cast throws
        /// InvalidCastException when owner is a Unit that is not a HumanUnit.
        /// </summary>
        public void Customize(UnitSkill skill, Unit owner, float decreaseInactiveButtonOffset)
        {
            _decreaseInactiveButtonOffset = decreaseInactiveButtonOffset;
            _skill = skill;
            _humanOwner = (HumanUnit) owner;

            ShowCancelImage(false);

            CustomizeSprite();

            OnUpdate();
        }

        public void Activate(bool isToActivate)
        {
            _fxActiveSkill.gameObject.SetActive(isToActivate);
            // An active button fills its parent rect. An inactive one is inset by the offset on
            // every side, so offset 8 pulls each edge in by 8 units.
            if (isToActivate)
            {
                _rectTransform.offsetMin = Vector2.zero;
                _rectTransform.offsetMax = Vector2.zero;
            }
            else
            {
                _rectTransform.offsetMin = Vector2.one * _decreaseInactiveButtonOffset;
                _rectTransform.offsetMax = -Vector2.one * _decreaseInactiveButtonOffset;
            }
        }

        public void Click()
        {
            if (_humanOwner != null && !_humanOwner.IsFunctional.Value)
            {
                Debug.LogWarning("Click on skill button when unit is not functional");
                return;
            }

            // Skills applied at once on the caster freeze the button before the signal fires, so
            // it stays disabled until the model writes a new next-use time.
            if (_skill.IsApplyingImmediatelyOnCaster())
            {
                DisableUntilCooldownSet();
            }

            _clickedUiButtonSignalTrigger.Fire(this);
        }

        public void DisableUntilCooldownSet()
        {
            _nextTimeOfUseWhenDisabled = _skill.NextTimeToUse;
            _button.interactable = false;
            ShowCancelImage(false);
            DrawButtonAvailable(false);
            _cooldownImage.fillAmount = 1;
        }

        private void OnUpdate()
        {
            // This runs before the freeze check, so the energy preview keeps updating while the
            // button is frozen.
            UpdateEnergyIndicator();

            var nextTimeToUse = _skill.NextTimeToUse;
            int time = _gameTime.TotalSeconds.Value;
            // The button stays frozen while the skill's next-use time still equals the recorded
            // value and is already in the past. Once the model writes a new value, or the recorded
            // time is still ahead, the freeze clears and normal drawing resumes.
            if (_nextTimeOfUseWhenDisabled == nextTimeToUse && _nextTimeOfUseWhenDisabled.HasValue && nextTimeToUse < time)
            {
                return;
            }

            _nextTimeOfUseWhenDisabled = null;

            var hasEnergy = _humanOwner == null || _humanOwner.Energy.Value >= GetEnergyRequired();
            // This is false only when the owner is moving and the skill cannot be applied while
            // running.
            bool isUnitReadyOrStrongSkill = _humanOwner == null || !_humanOwner.IsMoving.Value || (_humanOwner.IsMoving.Value && _skill.UnitCanApplyWhenRunning);
            bool isOwnerFunctional = _humanOwner == null || _humanOwner.IsFunctional.Value;
            // All four conditions must hold. A null owner counts as having energy, standing still
            // and functional.
            var isSkillReady = time >= nextTimeToUse && hasEnergy && isUnitReadyOrStrongSkill && isOwnerFunctional;

            // Show glow effect only if was inactive before and was not on cooldown which means it was just used
            if (isSkillReady &&
                _wasInteractable == false
                && _wasOwnerFunctional
                && _skill.LastCooldownSet != (int) (_gameSettings.SkillGlobalCooldownAfterUse * 60f))
            {
                _fxGlowEffect.gameObject.SetActive(true);
            }
            
            _button.interactable = isSkillReady;
            _wasInteractable = isSkillReady;
            _wasOwnerFunctional = isOwnerFunctional;
            
            if (_button.interactable)
            {
                DrawButtonAvailable(true);
            }
            else
            {
                DrawButtonAvailable(false);

                // A movement block shows a full overlay regardless of the remaining cooldown.
                if (!isUnitReadyOrStrongSkill)
                {
                    _cooldownImage.fillAmount = 1;
                }
                else
                {
                    // The fill is the remaining share of the last cooldown, so next use 130, time
                    // 100 and last cooldown 60 give 0.5.
                    _cooldownImage.fillAmount = hasEnergy
                        ? (float) (nextTimeToUse - time) / _skill.LastCooldownSet
                        : 1; // if doesn't have energy - use full 
                }
            }
        }

        private void UpdateEnergyIndicator()
        {
            float energyRequired = GetEnergyRequired();
            float currentEnergy = _humanOwner.Energy.Value;
            var hasEnergy = currentEnergy >= energyRequired;
            if (hasEnergy)
            {
                _manaCurrent.enabled = false;
                _manaNew.enabled = false;
            }
            else
            {
                _manaCurrent.enabled = true;
                _manaNew.enabled = true;

                float energyRecoveryTimeConstant = _viewSettings.ShowEnergyRecoveryTimeOnSkillButton / _gameTime.ConstantTickTime;
                float energyPerConstantTick = _gameSettings.EnergyRecoveryAtTick;
                // This is the projected energy after the preview time, converted to constant
                // ticks. With required 50, current 20, 2 energy per tick and 5 ticks, the two
                // fills are 0.4 and 0.6.
                float fillAmountNew = currentEnergy + energyPerConstantTick * energyRecoveryTimeConstant;

                _manaCurrent.fillAmount = currentEnergy / energyRequired;
                _manaNew.fillAmount = fillAmountNew / energyRequired;
            }
        }

        private float GetEnergyRequired()
        {
            // SingleOrDefault throws if more than one cost entry matches the skill id. When
            // nothing matches, the default cost applies.
            var energyReduce = _gameSettings.EnergyCostOnApplySkill.SingleOrDefault(x => x.SkillId == _skill.ConfigId);
            return energyReduce != null
                ? energyReduce.Cost
                : _gameSettings.EnergyDefaultCostOnApplySkill;
        }


        private void DrawButtonAvailable(bool isAvaliable)
        {
            // While the cancel image is shown, only the circle's color reflects hover, and the
            // skill image colors are left alone.
            bool showCancelSprite = _cancelImage.enabled;

            if (showCancelSprite)
            {
                _boundCircle.color = _isCancelAreaHovered ? _circleHoveredColorOnCancel : _circleColorOnCancel;
            }
            else
            {
                _image.color = isAvaliable ? _buttonAvailableColor : _buttonUnavailableColor;
                _boundCircle.color = _image.color;
            }

            _backImage.enabled = isAvaliable;
            _cooldownImage.enabled = !isAvaliable;
        }

        private void CustomizeSprite()
        {
            string id = _skill.ConfigId;
            // Single throws unless exactly one binding matches the skill id. Sprite1 goes on the
            // button and Sprite2 on the active-skill effect.
            var bindingSprite = _sprites.Single(x => x.Id == id);

            _image.sprite = bindingSprite.Sprite1;
            _fxActiveSkill.sprite = bindingSprite.Sprite2;
        }

        public void ShowCancelImage(bool isToShowCancelSprite)
        {
            _image.enabled = !isToShowCancelSprite;
            _cancelImage.enabled = isToShowCancelSprite;
        }

        /// <summary>
        /// Updates only the stored colors, which appear on the next DrawButtonAvailable.
        /// </summary>
        public void SetAlpha(float alpha)
        {
            _buttonAvailableColor = new Color(_buttonAvailableColor.r, _buttonAvailableColor.g, _buttonAvailableColor.b, alpha);
            _buttonUnavailableColor = new Color(_buttonUnavailableColor.r, _buttonUnavailableColor.g, _buttonUnavailableColor.b, alpha);
        }

        public void NotifyCancelAreaHovered(bool isHovered)
        {
            _isCancelAreaHovered = isHovered;
        }
    }
}
