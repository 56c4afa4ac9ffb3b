/*
 * Connects a simulation unit to its Unity scene object. Construct receives dependencies by
 * injection. Init then binds the entity, sizes the bullet collider, forwards hit-point changes as
 * signals, places the unit and claims its navigation grid cell, so Construct must run first. For
 * rigidbody units, EarlyFixedTick copies the physics position back into the entity and moves its
 * grid claim when the cell changes. For other units, the entity moves through the collider's
 * transform, and OnUpdate makes the view follow it. Subscriptions kept in _disposables are
 * released on destroy.
 */
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Navigation.Core;
using Apocalypse.Data;
using Apocalypse.Services;
using Apocalypse.Services.Entity;
using Apocalypse.Settings;
using static Apocalypse.Signals.HitPointsChanged;
using Apocalypse.Utils;
using Apocalypse.View.Profiler;
using Apocalypse.View.Utils;
using UniRx;
using UnityEngine;
using Zenject;
using Unit = Apocalypse.Model.Entity.Unit;

namespace Apocalypse.View.Entity
{
    public abstract class BaseUnitView<T> : BaseUnitView, ISelectableView where T : Unit
    {
        /// <summary>
        /// Explicit interface implementation that hands IEntityView callers the typed Entity as a
        /// plain GameEntity.
        /// </summary>
        GameEntity IEntityView.Entity {
            get { return Entity; }
        }

        public T Entity { get; protected set; }

        [SerializeField]
        protected GameObject BlobShadow;

        [SerializeField]
        private CapsuleCollider _bulletHitCollider;

        protected ResourceSkinLoader _resourceSkinLoader;
        protected ISkinResource<T> _skin;
        protected PlayerUnitManager _playerUnitManager;
        protected UnitAlianceManager _unitAlianceManager;
        protected GameSessionData _session;
        protected GameTime _gameTime;

        private Trigger _hitPointsChangedTrigger;
        private NavigationTools _navTools;
        private NavModel _navModel;
        private IPlayerSettings _playerSettings;
        /// <summary>
        /// Last rigidbody position written into the entity. It starts at Vector3.zero, so the first
        /// tick with a non-zero position always syncs.
        /// </summary>
        private Vector3 _cachedPositionOnTick;

        public abstract void Select();
        protected readonly CompositeDisposable _disposables = new CompositeDisposable();

        public Collider GetCollider()
        {
            return _bulletHitCollider;
        }

        public virtual void Init(T entity)
        {
            Entity = entity;

	        if (Entity.IsRigidbodyEnabled) {
		        Entity.RigidBody.mass = Entity.Weight;
		        Entity.RigidBody.drag = Entity.Drag;
	        } else {
				// Without a rigidbody, the entity and the collider share one transform, so moving
				// the entity moves the hit collider.
				Entity.Transform = _bulletHitCollider.transform;
	        }

	        _bulletHitCollider.radius = Entity.Radius;

			// Add collider for bullet and collision detection
			var unitCollider = _bulletHitCollider.gameObject.AddComponent<UnitCollider>();
			// Lets code that only has the collider from a physics hit get back to this view.
			unitCollider.ConnectUnitView(this);

			// Pairwise only emits from the second value on, so the initial hit points produce no
			// signal. The delta uses integer-converted values, so a change that leaves the integer
			// value the same fires nothing. For example, 10 to 7 fires a Delta of -3.
			Entity.HitPoints.ObserveOnUpdate().Pairwise()
				.ProfiledSubscribe(x => {
					var delta = Fixed4X4.ToInt(x.Current) - Fixed4X4.ToInt(x.Previous);
					if (delta != 0) {
						_hitPointsChangedTrigger.Fire(new SignalData {
							Entity = Entity,
							Delta = delta
						});
					}
				}, "BaseUnitView.HitPoints").AddTo(_disposables);

			Vector3 position = Entity.Position.Value.ToVector3();
			if (Entity.IsRigidbodyEnabled) {
				Entity.RigidBody.position = position;
			} else {
				Entity.Transform.localPosition = position;
				// This subscription is tied to the component's lifetime through AddTo(this), not
				// to _disposables.
				Entity.IsFunctional
					.ProfiledSubscribe(x => {
						UpdateColliders();
					}, "BaseUnitView.IsFunctional").AddTo(this);
			}

	        Entity.OccupyGridPosition(_navModel, true);
        }

		[Inject]
        public void Construct(Trigger hitPointsChangedTrigger, ResourceSkinLoader resourceSkinLoader, NavModel navModel, NavigationTools navTools,
            PlayerUnitManager playerUnitManager, UnitAlianceManager unitAlianceManager, GameSessionData session, IPlayerSettings playerSettings, GameTime gameTime) {
            _resourceSkinLoader = resourceSkinLoader;
	        _hitPointsChangedTrigger = hitPointsChangedTrigger;
	        _navModel = navModel;
	        _navTools = navTools;
	        _session = session;
	        _playerSettings = playerSettings;
	        _playerUnitManager = playerUnitManager;
	        _unitAlianceManager = unitAlianceManager;
	        _gameTime = gameTime;
	        // Hooks OnUpdate into the base class's Update delegate.
	        Update = OnUpdate;
        }

		void OnUpdate() {
			// Keeps the visible object on top of the collider, which is what actually moves for
			// non-rigidbody units.
			transform.localPosition = _bulletHitCollider.transform.localPosition;
		}

		public override void EarlyFixedTick()
	    {
		    // Non-rigidbody units move through their transform, so there is no physics position to
		    // sync.
		    if (!Entity.IsRigidbodyEnabled) return;
		    var pos = Entity.RigidBody.position;
		    // Skipping unchanged positions avoids grid lookups for units at rest.
		    bool isPositionChanged = pos != _cachedPositionOnTick;
		    if (isPositionChanged) {
			    var translatedPosition = WorldPosition.FromVector3(pos);
			    UpdateEntityPosition(translatedPosition);
			    _cachedPositionOnTick = pos;
		    }
	    }

	    private void UpdateEntityPosition(WorldPosition newPosition) {
			var prevGrid = _navTools.WorldPositionToGridPos(Entity.Position.Value);
			var newGrid = _navTools.WorldPositionToGridPos(newPosition);
		    // The old cell is released before the position write and the new one claimed after, so
		    // the unit holds exactly one cell. Moves within the same cell touch neither.
		    bool isGridChanged = prevGrid != newGrid;
		    if (isGridChanged) {
				Entity.OccupyGridPosition(_navModel, false);
		    }

		    Entity.Position.Value = newPosition;

			if (isGridChanged) {
				Entity.OccupyGridPosition(_navModel, true);
			}
	    }

	    private void UpdateColliders() {
	        if (Entity.IsFunctional.Value) {
	            EnableColliders(true);
	        } else {
				// A non-functional unit keeps its collider and cell until it has nearly stopped.
				// This runs only when IsFunctional emits, so a unit still moving at that moment
				// keeps both until IsFunctional emits again.
				if (Entity.GetActualVelocity(_gameTime.Tick).magnitude < 0.0001f) {
	                EnableColliders(false);
	                Entity.OccupyGridPosition(_navModel, false);
	            }
	        }
	    }

	    private void EnableColliders(bool isToEnable)
	    {
	        _bulletHitCollider.enabled = isToEnable;
	    }

	    protected void UpdateVisibilty(bool isVisible, bool isFunctionalCheck)
	    {
		    // In debug core mode with fog of war switched off, everything is shown.
		    if (DebugData.IsDebugCoreMode && !_playerSettings.GetOrDefault(PlayerSettingKey.IsFogOfWarEnabled, true)) {
			    isVisible = true;
		    }
		    if (BlobShadow != null) {
			    BlobShadow.SetActive(isVisible);
		    }
		    // The shadow follows visibility alone, while the skin also needs the functional check.
		    var isToEnableSkin = isVisible && isFunctionalCheck;
		    _skin.gameObject.SetActive(isToEnableSkin);
	    }

		public void TempMakeVisibleView(bool isVisible) {
			// Showing needs the unit to be functional and visible to the local player, but hiding
			// always applies.
			if (isVisible && Entity.IsFunctional.Value && Entity.IsVisibleForLocalPlayer.Value) {
				_skin.gameObject.SetActive(true);
			}
			if (!isVisible) {
				_skin.gameObject.SetActive(false);
			}
		}

		public override Unit GetUnit() {
			return Entity;
		}

	    protected override void OnDestroy() {
			// Subscriptions are disposed before base teardown, so no callback runs against a
			// destroyed object.
			_disposables.Dispose();
			base.OnDestroy();
	    }
	}

	/// <summary>
	/// Marker added in Init to the bullet collider's object, mapping a collider back to its unit
	/// view.
	/// </summary>
	public class UnitCollider : ProfiledMonoBehaviour {
		
		public BaseUnitView UnitView { get; private set; }

		public void ConnectUnitView(BaseUnitView unitView) {
			UnitView = unitView;
		}
	}
}
