/*
 * Scene object for a crop container. Construct injects the selection trigger, and Init stores the
 * entity and shows or hides the game object as its visibility to the local player changes. Select
 * fires the trigger with the entity, and the visibility subscription is disposed on destroy.
 */
using Apocalypse.Model.Entity;
using static Apocalypse.Signals.CropContainerSelectedSignal;
using Apocalypse.View.Profiler;
using UniRx;
using Zenject;

namespace Apocalypse.View.Entity {
	public class CropContainerView : ProfiledMonoBehaviour, ISelectableView {
		private CropContainer _entity;
		private Trigger _selectedSignal;
		private readonly CompositeDisposable _disposables = new CompositeDisposable();
		public GameEntity Entity { get { return _entity; } }

	    public void Select()
		{
			_selectedSignal.Fire(_entity);
		}

		[Inject]
		public void Construct(Trigger selectedSignal)
		{
			_selectedSignal = selectedSignal;
		}

		public void Init(CropContainer entity) {
			_entity = entity;

			_entity.IsVisibleForLocalPlayer.ProfiledSubscribe(x => gameObject.SetActive(x), "CropContainerView.IsVisibleForLocalPlayer").AddTo(_disposables);
		}

		protected override void OnDestroy() {
			_disposables.Dispose();
			base.OnDestroy();
		}
	}
}
