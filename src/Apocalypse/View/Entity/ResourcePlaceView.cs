/*
 * Presents a resource place. It keeps its local position in step with the model and fires the
 * place-selected signal with the bound entity when selected.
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
    [RequireComponent(typeof(SphereCollider))]
    public class ResourcePlaceView : ProfiledMonoBehaviour, ISelectableView
    {
        private ResourcePlace _entity;
        private ResourcePlaceSelectedSignal.Trigger _selectedSignal;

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
        public void Construct(ResourcePlaceSelectedSignal.Trigger selectedSignal)
        {
            _selectedSignal = selectedSignal;
        }

        public void Init(ResourcePlace entity)
        {
            _entity = entity;

            // Position goes to localPosition, so it is relative to the parent; AddTo(this) ends
            // the subscription when this component is destroyed.
            _entity.Position.ProfiledSubscribe(x => transform.localPosition = x.ToVector3(), "ResourcePlaceView")
                   .AddTo(this);
        }
    }
}
