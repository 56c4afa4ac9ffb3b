/*
 * Presents a resource generator. It binds the model, toggles the object's active state with the
 * local player's visibility, and has the skin loader place the resource skin under this transform.
 * Selecting it fires the generator-selected signal with the bound entity. Subscriptions live until
 * the component is destroyed.
 */
using Apocalypse.Model.Entity;
using Apocalypse.Signals;
using Apocalypse.Utils;
using Apocalypse.View.Profiler;
using Apocalypse.View.Utils;
using UniRx;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Entity
{
    public class ResourceGeneratorView : ProfiledMonoBehaviour, ISelectableView
    {
        private ResourceGenerator _entity;
        private ResourceSkinLoader _resourceSkinLoader;
        private ResourceGeneratorSelectedSignal.Trigger _selectedSignal;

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
        public void Construct(
            ResourceGeneratorSelectedSignal.Trigger selectedSignal, ResourceSkinLoader resourceSkinLoader)
        {
            _selectedSignal = selectedSignal;
            _resourceSkinLoader = resourceSkinLoader;
        }

        public void Init(ResourceGenerator entity)
        {
            _entity = entity;

            // The subscription stays live while the object is inactive, so it can reactivate the
            // object.
            _entity.IsVisibleForLocalPlayer.ProfiledSubscribe(x => gameObject.SetActive(x), "ResourceGeneratorView.IsVisibleForLocalPlayer")
                 .AddTo(_disposables);

            _resourceSkinLoader.LoadResourceSkin(entity, transform);
        }

        protected override void OnDestroy()
        {
            // Disposing before the base teardown stops callbacks into the destroyed object.
            _disposables.Dispose();
            base.OnDestroy();
        }
    }
}
