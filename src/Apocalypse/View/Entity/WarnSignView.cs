/*
 * Presents a warning sign. It binds the model, follows its visibility for the local player by
 * activating or deactivating the object, and fires the warn-sign selected signal with the entity
 * when selected.
 */
using Apocalypse.Model.Entity;
using Apocalypse.Signals;
using Apocalypse.Utils;
using Apocalypse.View.Profiler;
using UnityEngine;
using UniRx;
using Zenject;

namespace Apocalypse.View.Entity
{
    public class WarnSignView : ProfiledMonoBehaviour, ISelectableView
    {
        private WarnSign _entity;
        private WarnSignSelectedSignal.Trigger _selectedSignal;

        private readonly CompositeDisposable _disposables = new CompositeDisposable();

        public GameEntity Entity
        {
            get
            {
                return _entity;
            }
        }

        public void Select()
        {
            _selectedSignal.Fire(_entity);
        }

        [Inject]
        public void Construct(WarnSignSelectedSignal.Trigger selectedSignal)
        {
            _selectedSignal = selectedSignal;
        }

        public void Init(WarnSign entity)
        {
            _entity = entity;

            // Kept alive while the object is inactive so it can turn the object back on; it is
            // disposed in OnDestroy.
            _entity.IsVisibleForLocalPlayer.ProfiledSubscribe(x => gameObject.SetActive(x), "WarnSignView.IsVisibleForLocalPlayer")
                 .AddTo(_disposables);
        }

        protected override void OnDestroy()
        {
            _disposables.Dispose();
            base.OnDestroy();
        }
    }
}
