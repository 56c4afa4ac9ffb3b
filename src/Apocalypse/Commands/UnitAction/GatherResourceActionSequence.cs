/*
 * Sends a unit back and forth between a resource generator and the player core. Each trip carries
 * one unit of resource and drops the whole bag at the core. Every leg is a fresh self-guarded
 * move, and the state records which leg is underway. If the resource or the core moves after
 * construction, the sequence aborts. It completes when nothing could be taken, or when the
 * resource reports no more left after the last pickup.
 */
using System;
using System.Linq;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Utils;
using UniRx;
using Zenject;
using Unit = Apocalypse.Model.Entity.Unit;

namespace Apocalypse.Commands.UnitAction {
	public class GatherResourceActionSequence : UnitActionSequence {
		public class Factory : Factory<Unit, ResourceGenerator, GatherResourceActionSequence> {
		}

		private readonly CompositeDisposable _disposables;
		private readonly IFactory<Unit, WorldPosition, bool, OldSelfGuardedMoveSequence> _moveUnitFactory;
		private readonly World _world;
		private WorldPosition? _goBackDestination;
		private bool _isAnyPositionChanged;
		private OldSelfGuardedMoveSequence _oldSelfGuardedMovement;
		private State _state;
		private bool _isInitialized;

		public GatherResourceActionSequence(Unit unit, ResourceGenerator resource, World world,
				OldSelfGuardedMoveSequence.Factory moveUnitFactory, UnitCommandProcessor processor) : base(unit,
				processor) {
			Resource = resource;
			_world = world;
			_moveUnitFactory = moveUnitFactory;
			_state = State.GotoResource;
			_disposables = new CompositeDisposable();
			// Skip(1) ignores the value each reactive position emits on subscribe, so only real
			// later moves set the abort flag.
			Resource.Position
					.Skip(1)
					.Merge(_world.GetPlayerCore().Position
							.Skip(1))
					.ProfiledSubscribe(x => { _isAnyPositionChanged = true; }, "GatherResourceActionSequence")
					.AddTo(_disposables);
		}

		public ResourceGenerator Resource { get; private set; }

		protected override ActionStatus Step() {
			if (!_isInitialized) {
				_isInitialized = true;
				SetupMovement(Unit, Resource.Position.Value);
			}

			// Once either end has moved, the planned routes are stale, so the sequence aborts on
			// its next step.
			if (_isAnyPositionChanged) {
				return ActionStatus.Aborted;
			}

			var moveStatus = _oldSelfGuardedMovement.InvokeStep();
			// Any move status other than Complete is passed through, including an abort from the
			// move itself.
			if (moveStatus != ActionStatus.Complete) {
				return moveStatus;
			}

			if (_state == State.GotoResource) {
				if (TakeResource()) {
					// The pickup spot is kept only when the resource still reports stock. A null
					// here ends the sequence after this delivery.
					_goBackDestination = Resource.IsThereAnyResource() ? _oldSelfGuardedMovement.GetDestination() : (WorldPosition?) null;
					SetupMovement(_oldSelfGuardedMovement.Unit, _world.GetPlayerCore().Position.Value);
					_state = State.GotoCore;
					return ActionStatus.InProgress;
				}
			}

			if (_state == State.GotoCore) {
				LeaveResources();
				if (_goBackDestination != null) {
					SetupMovement(_oldSelfGuardedMovement.Unit, _goBackDestination.Value);
					_state = State.GotoResource;
					return ActionStatus.InProgress;
				}
			}

			// This is reached when TakeResource finds nothing on arrival, or after the last
			// delivery.
			return ActionStatus.Complete;
		}

		private bool TakeResource() {
			// This takes the first resource entry with a positive amount and moves exactly one
			// unit of it into the unit's bag.
			var resourceAmount = Resource.Resources.FirstOrDefault(x => x.Value.Amount > 0);

			if (resourceAmount == null)
				return false;

			var numResources = 1;
			ResourceType type = resourceAmount.Value.Resource;
			Unit.Bag.Add(new ResourceAmount {Resource = type, Amount = numResources});
			resourceAmount.Value = new ResourceAmount
			{
				Amount = resourceAmount.Value.Amount - numResources,
				Resource = type
			};
			return true;
		}

		private void LeaveResources() {
			var coreUnit = _world.GetPlayerCore();
			foreach (var resourceAmount in Unit.Bag) {
				// First throws if the core has no entry for a carried resource type.
				var resource = coreUnit.Resources.First(x => x.Value.Resource.Equals(resourceAmount.Resource));
				resource.Value = new ResourceAmount {
					Amount = resource.Value.Amount + resourceAmount.Amount,
					Resource = resourceAmount.Resource
				};
			}

			Unit.Bag.Clear();
		}

		private void SetupMovement(Unit unit, WorldPosition worldPosition) {
			if (_oldSelfGuardedMovement != null) {
				_oldSelfGuardedMovement.Dispose();
			}
			_oldSelfGuardedMovement = _moveUnitFactory.Create(unit, worldPosition, true);
		}

		public override void Dispose() {
			if (_oldSelfGuardedMovement != null) {
				_oldSelfGuardedMovement.Dispose();
			}
			_disposables.Dispose();
		}

		private enum State {
			GotoResource,
			GotoCore,
		}
	}
}
