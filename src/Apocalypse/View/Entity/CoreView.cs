/*
 * Presents a core unit on the map. Init loads its skin and subscribes to the unit's visibility,
 * functional state and visible range, which drive the light. Selection fires the injected signal
 * with the unit, and Dispose frees the skin.
 */
using System;
using Apocalypse.Model.Entity;
using Apocalypse.Services;
using Apocalypse.Services.Entity;
using static Apocalypse.Signals.CoreSelectedSignal;
using Apocalypse.View.Utils;
using UniRx;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Entity
{
    public class CoreView : BaseUnitView<CoreUnit>, ISelectableToExecutePlayerOrders, IDisposable
    {
        [SerializeField]
        private DynamicLight _light;

        [SerializeField]
        private UnitSelectionView _selectionView;

        /// <summary>
        /// This reads activeInHierarchy, so it is false whenever the marker or any of its parents
        /// is inactive.
        /// </summary>
        public bool IsActivatedToExecutePlayerOrder { get { return _selectionView.gameObject.activeInHierarchy; } }

        private Trigger _coreSelectedSignal;
        private bool _isObserver;

        public void ActivateToExecutePlayerOrder(bool isToActivate) {
            _selectionView.gameObject.SetActive(isToActivate);
        }

        public override void Select()
        {
            _coreSelectedSignal.Fire(Entity);
        }

        [Inject]
        public void Construct(Trigger coreSelectedSignal, ResourceSkinLoader resourceSkinLoader)
        {
            _coreSelectedSignal = coreSelectedSignal;
        }

        public override void Init(CoreUnit state)
        {
            base.Init(state);

            _skin = _resourceSkinLoader.LoadSkin(state, transform);

            Entity.IsVisibleForLocalPlayer.ProfiledSubscribe(x => UpdateVisibilty(x, true), "CoreView.1").AddTo(_disposables);
            Entity.IsFunctional.ProfiledSubscribe(x => _light.gameObject.SetActive(x), "CoreView.2").AddTo(_disposables);
            Entity.VisibleRange.ProfiledSubscribe(x => _light.LightRadius = x, "CoreView.3").AddTo(_disposables);
            // The marker starts hidden until ActivateToExecutePlayerOrder turns it on.
            _selectionView.gameObject.SetActive(false);

            // With alliance areas shown, any simple friendly human unit counts as an observer;
            // otherwise only the local player's own units do.
            _isObserver = _session.IsToShowAlianceVisibleArea
                ? _unitAlianceManager.GetAliance(Entity) == Aliance.SimpleFriendlyHuman
                : _playerUnitManager.IsPlayerEntity(Entity);
            _light.EnableRendering(_isObserver);
        }

        public override void TempShowWithLight(bool isToShow) {
            Entity.IsVisibleForLocalPlayer.Value = isToShow;
            // Passing false returns the light to the observer setting, so observers keep their
            // light.
            _light.EnableRendering(_isObserver || isToShow);
        }

		public void Dispose() {
            _resourceSkinLoader.FreeSkin(_skin);
            _skin = null;
        }
	}
}
