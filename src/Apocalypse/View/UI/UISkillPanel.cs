/*
 * Shows one button for each active skill of the selected human unit and runs a small
 * skill-selection state machine driven by signals. Construct subscribes to events for selection,
 * skill updates, clicks, scheduled skills and cancels. Each handler moves _mode between no skill,
 * skill selected and drag-with-cancel-area, and announces entering or leaving skill mode through
 * SwitchUIToSkillModeSignal. Buttons are created in fixed slot transforms taken from the button
 * panel's children, and _buttonSkills maps each one to its skill. _activatedSkillButton holds the
 * last activated button, and many steps call into it, so they assume a button has already been
 * activated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.Services;
using Apocalypse.Signals;
using Apocalypse.View.Profiler;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Apocalypse.View.UI
{
    public class UISkillPanel : ProfiledMonoBehaviour
    {
        #region serialized fields

        #pragma warning disable 649
        [SerializeField] UIActivateSkillModeButton _buttonPrefab;
        [SerializeField] GameObject _buttonPanel;
        [SerializeField] UiSkillCancelDragArea _skillCancelDragArea;
        [SerializeField] RectTransform _disableAreaImage;
        [SerializeField] float _decreaseInactiveButtonOffset;
        #pragma warning restore 649

        #endregion

        #region fields

        private IInstantiator _instantiator;
        private ClickedUISkillButtonSignal _clickedUiButtonSignal;
        private UIActivateSkillModeButton _activatedSkillButton;
        /// <summary>
        /// Maps each live button to its skill and is rebuilt whenever the buttons are recreated.
        /// </summary>
        private Dictionary<UIActivateSkillModeButton, UnitSkill> _buttonSkills;
        private CompositeDisposable _disposables;
        private SwitchUIToSkillModeSignal.Trigger _switchUiModeTrigger;
        private ExecutiveEntitySelectedSignal _playerEntitySelectedSignal;
        private PlayerUnitScheduledSkillSignal _startApplySkillSignal;
        private UpdatedLocalUnitSkillsSignal _updatedUnitSkillsSignal;
        private SwitchSkillPanelToDragModeSignal _switchSkillPanelToDragModeSignal;
        private CancelUISkillModeSignal _cancelUiSkillModeSignal;
        private HumanUnit _activeUnit;
        /// <summary>
        /// Button i goes into slot i, so a unit must not have more active skills than there are
        /// slots.
        /// </summary>
        private RectTransform[] _skillPositions;
        private Mode _mode;
        private ExperimentalAutoSkillTargeting _experimentalAutoSkillTargeting;
        private ApplySkillToAutoTargetSignal.Trigger _applySkillToAutoTargetTrigger;
        private TempCancelSkillSignal _tempCancelSkillSignal;
        /// <summary>
        /// The panel is in one of three states: no skill chosen, a skill chosen by click, or a
        /// skill being dragged with the cancel area shown.
        /// </summary>
        private enum Mode
        {
            DefaultNoSkillSelected,
            SkillSelected,
            DragModeWithCancelArea,
        }
        private TempShowCancelSkillButtonSignal.Trigger _showCancelSkillButtonTrigger;

        #endregion

        #region public

        [Inject]
        void Construct(
            IInstantiator instantiator,
            SwitchUIToSkillModeSignal.Trigger switchUiModeTrigger,
            ClickedUISkillButtonSignal clickedUiButtonSignal,
            UpdatedLocalUnitSkillsSignal updatedUnitSkillsSignal,
            ExecutiveEntitySelectedSignal executiveEntitySelectedSignal,
            CancelUISkillModeSignal cancelUiSkillModeSignal,
            SwitchSkillPanelToDragModeSignal switchSkillPanelToDragModeSignal,
            ExperimentalAutoSkillTargeting experimentalAutoSkillTargeting,
            ApplySkillToAutoTargetSignal.Trigger applySkillToAutoTargetTrigger,
            TempCancelSkillSignal tempCancelSkillSignal,
            TempShowCancelSkillButtonSignal.Trigger showCancelSkillButtonTrigger,
            PlayerUnitScheduledSkillSignal startApplySkillSignal)
        {
            _tempCancelSkillSignal = tempCancelSkillSignal;
            _disposables = new CompositeDisposable();
            _buttonSkills = new Dictionary<UIActivateSkillModeButton, UnitSkill>();

            _showCancelSkillButtonTrigger = showCancelSkillButtonTrigger;
            _experimentalAutoSkillTargeting = experimentalAutoSkillTargeting;
            _applySkillToAutoTargetTrigger = applySkillToAutoTargetTrigger;
            _instantiator = instantiator;
            _switchUiModeTrigger = switchUiModeTrigger;
            _clickedUiButtonSignal = clickedUiButtonSignal;
            _playerEntitySelectedSignal = executiveEntitySelectedSignal;
            _startApplySkillSignal = startApplySkillSignal;
            _updatedUnitSkillsSignal = updatedUnitSkillsSignal;
            _switchSkillPanelToDragModeSignal = switchSkillPanelToDragModeSignal;
            _cancelUiSkillModeSignal = cancelUiSkillModeSignal;

            _playerEntitySelectedSignal.Event += UpdateSelectedEntity;
            _startApplySkillSignal.Event += OnSkillStartApply;
            _clickedUiButtonSignal.Event += OnClickSkillButton;
            _updatedUnitSkillsSignal.Event += OnUpdatedUnitSkills;
            _switchSkillPanelToDragModeSignal.Event += OnGotoDragModeSignal;
            _cancelUiSkillModeSignal.Event += OnCancelUiSkillModeSignal;
            _tempCancelSkillSignal.Event += TempCancelSkillSignalOnEvent;

            // Takes the direct RectTransform children of the button panel in hierarchy order, and
            // this order decides which skill lands in which slot.
            _skillPositions = _buttonPanel.transform.OfType<RectTransform>().ToArray();
        }

        protected  override void OnDestroy()
        {
            // Removes every handler added in Construct, plus the hover callbacks, so signals
            // raised after destruction do not reach this panel.
            _disposables.Dispose();
            _tempCancelSkillSignal.Event -= TempCancelSkillSignalOnEvent;
            _playerEntitySelectedSignal.Event -= UpdateSelectedEntity;
            _startApplySkillSignal.Event -= OnSkillStartApply;
            _clickedUiButtonSignal.Event -= OnClickSkillButton;
            _updatedUnitSkillsSignal.Event -= OnUpdatedUnitSkills;
            _switchSkillPanelToDragModeSignal.Event -= OnGotoDragModeSignal;
            _cancelUiSkillModeSignal.Event -= OnCancelUiSkillModeSignal;
            _skillCancelDragArea.UnsubscribeHover();
            base.OnDestroy();
        }

        private void OnGotoDragModeSignal()
        {
            // Relies on a button already being active, because ShowCancelArea uses it.
            _mode = Mode.DragModeWithCancelArea;
            ShowCancelArea(true);
        }

        /// <summary>
        /// Showing dims every button except the active one to 0.4 alpha and hooks hover callbacks
        /// on the cancel area. Hiding removes the callbacks, hides the disable-area image and
        /// restores full alpha.
        /// </summary>
        private void ShowCancelArea(bool isToShow)
        {
            _activatedSkillButton.ShowCancelImage(isToShow);
            
            if (isToShow)
            {
                foreach (var kvp in _buttonSkills)
                {
                    var button = kvp.Key;
                    if (button == _activatedSkillButton)
                    {
                        button.SetAlpha(1f);
                    }
                    else
                    {
                        button.SetAlpha(0.4f);
                    }
                }
                
                // Hover enter and hover exit both notify the active button and show or hide the
                // disable-area image.
                _skillCancelDragArea.SubscribeOnHover(
                    () =>
                    {
                        _activatedSkillButton.NotifyCancelAreaHovered(true);
                        _disableAreaImage.gameObject.SetActive(true);
                    },
                    () =>
                    {
                        _activatedSkillButton.NotifyCancelAreaHovered(false);
                        _disableAreaImage.gameObject.SetActive(false);                        
                    });
            }
            else
            {
                _skillCancelDragArea.UnsubscribeHover();
                _disableAreaImage.gameObject.SetActive(false);
                foreach (var kvp in _buttonSkills)
                {
                    var button = kvp.Key;
                    button.SetAlpha(1f);
                }
            }
        }

        /// <summary>
        /// Mirrors the panel to the left or right edge. Each element is anchored to that corner,
        /// each slot keeps its y, and slot x becomes its absolute value on the left or the negated
        /// absolute value on the right.
        /// </summary>
        public void SwitchPlacementTo(bool isToPlaceLeft)
        {
            _skillCancelDragArea.SwitchPlacementTo(isToPlaceLeft);
            var panelTrans = _buttonPanel.GetComponent<RectTransform>();
            AnchorLeft(panelTrans, isToPlaceLeft);
            panelTrans.anchoredPosition = Vector2.zero;

            for (var i = 0; i < _skillPositions.Length; i++)
            {
                var pos = _skillPositions[i];

                var oldPos = pos.anchoredPosition;
                // For example, a slot at x = -120 becomes 120 when placed left and -120 when
                // placed right, whichever side it was on before.
                var xWithSign = Mathf.Abs(oldPos.x);
                var newPos = isToPlaceLeft ? new Vector2(xWithSign, oldPos.y) : new Vector2(-xWithSign, oldPos.y);

                AnchorLeft(pos, isToPlaceLeft);
                pos.anchoredPosition = newPos;
            }
            
            AnchorLeft(_disableAreaImage, isToPlaceLeft);
            // The pivot is forced to the right edge after AnchorLeft. On the left side the image
            // is also turned 180 degrees about Y, so it flips horizontally around that pivot.
            _disableAreaImage.pivot = Vector2.right;
            _disableAreaImage.localRotation = Quaternion.Euler(0, isToPlaceLeft ? 180 : 0, 0);
        }

        /// <summary>
        /// Sets both anchors and the pivot together, to (0,0) when placing left and to (1,0)
        /// otherwise, so anchoredPosition is measured from that bottom corner.
        /// </summary>
        private static void AnchorLeft(RectTransform element, bool isToPlaceLeft)
        {
            if (isToPlaceLeft)
            {
                element.anchorMin = Vector2.zero;
                element.anchorMax = Vector2.zero;
                element.pivot = Vector2.zero;
            }
            else
            {
                element.anchorMin = Vector2.right;
                element.anchorMax = Vector2.right;
                element.pivot = Vector2.right;
            }
        }



        /// <summary>
        /// Rebuilds the buttons when the shown unit's skills change while keeping the selection. It
        /// remembers the active button's skill, recreates the buttons, then reactivates the new
        /// button for that skill. _mode is left as it was, and in drag mode the cancel image is
        /// restored on the new button.
        /// </summary>
        private void OnUpdatedUnitSkills(UpdatedLocalUnitSkillsSignal.Data data)
        {
            // Updates for any unit other than the one currently shown are ignored.
            if (_activeUnit != data.Unit)
            {
                return;
            }
            // This is read before HideButtons clears the map, so in any selected mode the active
            // button must still be a key in it.
            var wasActivatedSkill = _mode == Mode.DefaultNoSkillSelected ? null : _buttonSkills[_activatedSkillButton]; 
            HideButtons();
            
            if (data.Unit is HumanUnit unit)
            {
                CreateSkillButtons(unit);

                if (wasActivatedSkill != null)
                {
                    // Single throws unless exactly one new button maps to the remembered skill.
                    var skillButton = _buttonSkills
                        .Single(x => x.Value == wasActivatedSkill)
                        .Key;
                    ActivateAbilityButton(skillButton);
                    
                    if (_mode == Mode.DragModeWithCancelArea)
                    {
                        _activatedSkillButton.ShowCancelImage(true);
                    }
                }
            }
        }

        private void OnCancelUiSkillModeSignal()
        {
            _mode = Mode.DefaultNoSkillSelected;
            DeactivateAbilityButton();
            ShowCancelArea(false);
            NotifyExitSkillApplicationMode();
        }
        
        /// <summary>
        /// Selecting any entity first leaves skill mode and then replaces the buttons. An entity
        /// that is not a HumanUnit leaves the panel empty with no active unit, so later skill
        /// updates are ignored until a human unit is selected.
        /// </summary>
        private void UpdateSelectedEntity(GameEntity entity)
        {
            if (_mode != Mode.DefaultNoSkillSelected)
            {
                _mode = Mode.DefaultNoSkillSelected;
                ShowCancelArea(false);
                NotifyExitSkillApplicationMode();
            }
            HideButtons();
            
            _activeUnit = null;
            if (entity is HumanUnit unit)
            {
                CreateSkillButtons(unit);
            }   
        }

        /// <summary>
        /// The guard skips only when no button has been activated yet, since nothing in this class
        /// clears _activatedSkillButton. This path leaves the cancel area as it is.
        /// </summary>
        private void TempCancelSkillSignalOnEvent()
        {
            if (_activatedSkillButton != null)
            {
                _mode = Mode.DefaultNoSkillSelected;
                DeactivateAbilityButton();
                NotifyExitSkillApplicationMode();
            }
        }

        /// <summary>
        /// Clicking the already selected button again applies the skill to a locked auto-target if
        /// one exists, then leaves skill mode. Clicking a different button deactivates the previous
        /// one only in SkillSelected mode, then selects the new button.
        /// </summary>
        private void OnClickSkillButton(UIActivateSkillModeButton button)
        {
            if (_mode == Mode.SkillSelected && button == _activatedSkillButton)
            {
                if (_experimentalAutoSkillTargeting.GetLockedTarget() != null)
                {
                    _applySkillToAutoTargetTrigger.Fire(new ApplySkillToAutoTargetSignal.Data());
                }

                _mode = Mode.DefaultNoSkillSelected;
                DeactivateAbilityButton();
                NotifyExitSkillApplicationMode();
                return;
            }

            if (_mode == Mode.SkillSelected)
            {
                DeactivateAbilityButton();
            }

            _mode = Mode.SkillSelected;
            EnterSkillApplicationMode(button);
        }

        /// <summary>
        /// Once a skill is scheduled, every button stays disabled until its cooldown is set, and
        /// the panel returns to no skill selected.
        /// </summary>
        private void OnSkillStartApply(PlayerUnitScheduledSkillSignal.Data data)
        {
            _mode = Mode.DefaultNoSkillSelected;
            DeactivateAbilityButton();
            foreach (var kvp in _buttonSkills)
            {
                kvp.Key.DisableUntilCooldownSet();
            }
            ShowCancelArea(false);
            NotifyExitSkillApplicationMode();
        }

        /// <summary>
        /// Activates the button, then announces its skill together with the cancel drag area. The
        /// cancel skill button is shown only for skills that neither apply immediately on the
        /// caster nor apply in a single click.
        /// </summary>
        private void EnterSkillApplicationMode(UIActivateSkillModeButton buttonToActivate)
        {
            ActivateAbilityButton(buttonToActivate);

            var skill = _buttonSkills[_activatedSkillButton];

            _switchUiModeTrigger.Fire(
                new SwitchUIToSkillModeSignal.Data
                {
                    Skill = skill,
                    CancelSkillArea = _skillCancelDragArea
                });

            if (!skill.IsApplyingImmediatelyOnCaster() && !_experimentalAutoSkillTargeting.IsApplySkillInSingleClick())
            {
                _showCancelSkillButtonTrigger.Fire(true);
            }
        }

        /// <summary>
        /// Leaving skill mode is announced by sending the same mode signal with a null skill and a
        /// null area.
        /// </summary>
        private void NotifyExitSkillApplicationMode()
        {
            _switchUiModeTrigger.Fire(
                new SwitchUIToSkillModeSignal.Data
                {
                    Skill = null,
                    CancelSkillArea = null
                });
        }

        private void ActivateAbilityButton(UIActivateSkillModeButton activatedButton)
        {
            _activatedSkillButton = activatedButton;
            _activatedSkillButton.Activate(true);
        }

        /// <summary>
        /// Needs a previously activated button, and also hides the cancel skill button.
        /// </summary>
        private void DeactivateAbilityButton()
        {
            _activatedSkillButton.Activate(false);
            _showCancelSkillButtonTrigger.Fire(false);
        }

        /// <summary>
        /// For each active skill i, instantiates the prefab through the DI instantiator into slot
        /// i, customizes it, starts it inactive and records its skill. It then marks the unit as
        /// shown and hides the cancel skill button.
        /// </summary>
        private void CreateSkillButtons(HumanUnit unit)
        {
            for (var i = 0; i < unit.ActiveSkills.Length; i++)
            {
                var skill = unit.ActiveSkills[i];
                var button = _instantiator.InstantiatePrefab(_buttonPrefab.gameObject);
                button.transform.SetParent(_skillPositions[i], false);

                var skillButton = button.GetComponent<UIActivateSkillModeButton>();
                skillButton.Customize(skill, unit, _decreaseInactiveButtonOffset);
                skillButton.Activate(false);

                _buttonSkills[skillButton] = skill;
            }

            _activeUnit = unit;
            _showCancelSkillButtonTrigger.Fire(false);
        }

        /// <summary>
        /// Destroys every button's GameObject and clears both the map and the disposables.
        /// _activatedSkillButton still points at its destroyed button until another one is
        /// activated.
        /// </summary>
        private void HideButtons()
        {
            foreach (var kvp in _buttonSkills)
            {
                Destroy(kvp.Key.gameObject);
            }
            _buttonSkills.Clear();
            _disposables.Clear();
        }


        #endregion
    }
}
