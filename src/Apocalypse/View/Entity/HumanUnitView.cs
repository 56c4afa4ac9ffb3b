/*
 * Presents a human unit. It loads the unit's skin under this transform, keeps a field-of-view
 * light in step with the unit's visible range and alive state, and forwards state-effect signals
 * to the skin. Whether the light renders depends on whether the local player counts as an observer
 * of this unit, which Init decides once. Construct must run before Init so the signals and game
 * settings are in place, and Dispose undoes the skin load and the signal hooks.
 */
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.Services.Entity;
using Apocalypse.Signals;
using Apocalypse.Utils;
using Apocalypse.View.Effects;
using Apocalypse.View.Utils;
using System;
using UniRx;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Entity
{
    public class HumanUnitView : BaseUnitView<HumanUnit>, ISelectableToExecutePlayerOrders, IDisposable
    {
        /// <summary>
        /// Reparented under the loaded skin in Init so it follows the skin's transform.
        /// </summary>
        public DisableAfter TempShield;

        [SerializeField]
        private DynamicLight _light;

        private PlayerUnitSelectedSignal.Trigger _selectedSignal;
        private bool _isObserver;
        private EntityStateEffectRemovedSignal _stateEffectRemoved;
        private EntityStateEffectAddedSignal _stateEffectAdded;
        /// <summary>
        /// The loaded skin cast to HumanUnitSkin2, or null when the skin is another type; in that
        /// case state effects are not forwarded.
        /// </summary>
        private HumanUnitSkin2 _humanUnitSkin;
        private NetClient.Models.Settings.GameSettings _gameSettings;

        public void Dispose()
        {
            // Either skin component type may be present, and each one found is returned to the
            // loader.
            var skin = _skin.GetComponent<HumanUnitSkin>();
            if (skin != null)
            {
                _resourceSkinLoader.FreeSkin(skin);
            }

            var skin2 = _skin.GetComponent<HumanUnitSkin2>();
            if (skin2 != null)
            {
                _resourceSkinLoader.FreeSkin(skin2);
            }
            if (_stateEffectAdded != null)
            {
                _stateEffectAdded.Event -= StateEffectAddedOnEvent;
            }
            if (_stateEffectRemoved != null)
            {
                _stateEffectRemoved.Event -= StateEffectRemovedOnEvent;
            }
        }

        public bool IsActivatedToExecutePlayerOrder
        {
            get;
            private set;
        }

        public void ActivateToExecutePlayerOrder(bool isToActivate)
        {
            IsActivatedToExecutePlayerOrder = isToActivate;
            // Forwards the activation to the HumanUnitSkin2 taken in Init.
            _humanUnitSkin.Activate(isToActivate);
        }

        public override void Select()
        {
            _selectedSignal.Fire(Entity);
        }

        public override void Init(HumanUnit state)
        {
            base.Init(state);
            _skin = _resourceSkinLoader.LoadSkin(state, transform);

            TempShield.transform.SetParent(_skin.transform);

            _humanUnitSkin = _skin as HumanUnitSkin2;

            Entity.IsVisibleForLocalPlayer.ObserveOnUpdate()
                 .ProfiledSubscribe(isVisible => UpdateVisibilty(isVisible, isFunctionalCheck: true), "HumanUnitView.IsVisibleForLocalPlayer")
                 .AddTo(_disposables);

            // No ObserveOnUpdate here, so light changes follow IsFunctional directly.
            Entity.IsFunctional.ProfiledSubscribe(OnUpdateIsFunctional, "HumanUnitView.IsFunctional")
                 .AddTo(_disposables);

            // The light radius tracks the unit's visible range.
            Entity.VisibleRange.ProfiledSubscribe(x => _light.LightRadius = x, "HumanUnitView.VisibleRange").AddTo(_disposables);

            // With the alliance view on, every unit of the SimpleFriendlyHuman alliance counts as
            // an observer; otherwise only the local player's own units do.
            _isObserver = _session.IsToShowAlianceVisibleArea
                              ? _unitAlianceManager.GetAliance(Entity) == Aliance.SimpleFriendlyHuman
                              : _playerUnitManager.IsPlayerEntity(Entity);
            _light.EnableRendering(_isObserver);

            // The signals are null-checked before subscribing, and Dispose mirrors the same checks
            // when unsubscribing.
            if (_stateEffectAdded != null)
            {
                _stateEffectAdded.Event += StateEffectAddedOnEvent;
            }
            if (_stateEffectRemoved != null)
            {
                _stateEffectRemoved.Event += StateEffectRemovedOnEvent;
            }
        }

        private void OnUpdateIsFunctional(bool isFunctional)
        {
            // Functional units always show the light. A non-functional unit with lives left keeps
            // it. At zero lives it turns off after DelayUnitLoseFovAfterDeath seconds, and
            // AddTo(this) cancels that timer if this component is destroyed first.
            if (isFunctional)
            {
                _light.gameObject.SetActive(true);
            }
            else if (Entity.LifeCount.Value == 0)
            {
                Observable.Timer(TimeSpan.FromSeconds(_gameSettings.DelayUnitLoseFovAfterDeath))
                    .ProfiledSubscribe(x => { _light.gameObject.SetActive(false); }, "HUmanUnitView.OnUpdateIsFunctional").AddTo(this);
            }
        }

        private void StateEffectRemovedOnEvent(StateEffectStorage.Data data)
        {
            if (_humanUnitSkin != null)
            {
                _humanUnitSkin.RemoveStateEffect(data);
            }
        }

        private void StateEffectAddedOnEvent(StateEffectStorage.Data data)
        {
            if (_humanUnitSkin != null)
            {
                _humanUnitSkin.AddStateEffect(data);
            }
        }

        public override void TempShowWithLight(bool isToShow)
        {
            // Manual visibility sets the visible flag directly, and the light renders while the
            // unit is shown or when it is observed anyway.
            Entity.HasManualVisibility = isToShow;
            Entity.IsVisibleForLocalPlayer.Value = isToShow;
            _light.EnableRendering(_isObserver || isToShow);
        }

        [Inject]
        public void Construct(
            PlayerUnitSelectedSignal.Trigger selectedSignal,
            EntityStateEffectAddedSignal stateEffectAdded,
            EntityStateEffectRemovedSignal stateEffectRemoved,
            NetClient.Models.Settings.GameSettings gameSettings)
        {
            _selectedSignal = selectedSignal;
            _stateEffectRemoved = stateEffectRemoved;
            _stateEffectAdded = stateEffectAdded;
            _gameSettings = gameSettings;
        }
    }
}
