/*
 * Repairs a damaged geometry through a small state machine that owns one child action at a time. A
 * unit without building materials walks to a supply that the World finds, takes one unit, walks to
 * the geometry's repair position, spends that unit and runs a repair action. When the repair
 * finishes, it decides again and repeats while the geometry is still damaged. Step passes the
 * child's status up until the child completes, then switches state, and Idle ends the sequence.
 */
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Spatial;
using Zenject;

namespace Apocalypse.Commands.UnitAction
{
	public class RepairGeometryActionSequence : UnitActionSequence
	{
		private enum State
		{
			GotoResource,
			GotoWall,
			Repair,
			Idle
		}

		public class Factory : Factory<Unit, IRepairableGeometry, RepairGeometryActionSequence>
		{
		}

		private const ResourceType NeededResource = ResourceType.BuildingMaterials;

		private readonly RepairGeometryAction.Factory _repairWallFactory;

		private readonly IFactory<Unit, WorldPosition, bool, OldSelfGuardedMoveSequence> _selfGuardedMoveFactory;

		private readonly World _world;

		private UnitActionSequence _currentAction;

		/// <summary>
		/// The supply from the last search may be empty by the time the unit arrives;
		/// PickupResource then searches again.
		/// </summary>
		private IHaveResources _resourceSupply;

		private State _state;

		private bool _isInitialized;

		public IRepairableGeometry Geometry { get; private set; }

		public RepairGeometryActionSequence(Unit unit, IRepairableGeometry geometry, World world, OldSelfGuardedMoveSequence.Factory selfGuardedMoveFactory, RepairGeometryAction.Factory repairWallFactory, UnitCommandProcessor processor)
			: base(unit, processor)
		{
			_world = world;
			Geometry = geometry;
			_selfGuardedMoveFactory = selfGuardedMoveFactory;
			_repairWallFactory = repairWallFactory;
		}

		private bool HasBuildingMaterials()
		{
			return base.Unit.Bag.HasResource(ResourceType.BuildingMaterials, 1);
		}

		/// <summary>
		/// Not damaged leads to Idle, materials in the bag lead to the wall, and anything else
		/// leads to a supply.
		/// </summary>
		private void DecideWhatToDo()
		{
			if (!Geometry.IsDamaged)
			{
				_state = State.Idle;
			}
			else if (HasBuildingMaterials())
			{
				GoToWall();
			}
			else
			{
				GoToResourceSupply();
			}
		}

		private void GoToWall()
		{
			_state = State.GotoWall;
			DisposeCurrentAction();
			_currentAction = _selfGuardedMoveFactory.Create(base.Unit, Geometry.GetRepairPosition(base.Unit.Position.Value), false);
		}

		private void GoToResourceSupply()
		{
			// If no supply is found, the state becomes Idle and the sequence completes without
			// repairing.
			_resourceSupply = _world.FindResourcePlace(base.Unit.Position.Value, ResourceType.BuildingMaterials);
			if (_resourceSupply != null)
			{
				_state = State.GotoResource;
				DisposeCurrentAction();
				_currentAction = _selfGuardedMoveFactory.Create(base.Unit, _resourceSupply.Position.Value, false);
			}
			else
			{
				_state = State.Idle;
			}
		}

		private void PickupResource()
		{
			DisposeCurrentAction();
			if (_resourceSupply != null && _resourceSupply.Resources.HasResource(ResourceType.BuildingMaterials, 1))
			{
				int num = 1;
				_resourceSupply.Resources.TakeResource(ResourceType.BuildingMaterials, num);
				base.Unit.Bag.Add(new ResourceAmount
				{
					Resource = ResourceType.BuildingMaterials,
					Amount = num
				});
				DecideWhatToDo();
			}
			else
			{
				GoToResourceSupply();
			}
		}

		private void StartWallFix()
		{
			if (!HasBuildingMaterials())
			{
				DecideWhatToDo();
				return;
			}
			// Each repair action costs one unit of building materials, taken before the repair
			// starts.
			base.Unit.Bag.TakeResource(ResourceType.BuildingMaterials, 1);
			DisposeCurrentAction();
			_state = State.Repair;
			_currentAction = _repairWallFactory.Create(base.Unit, Geometry);
		}

		protected override ActionStatus Step()
		{
			if (!base.Unit.IsFunctional.Value)
			{
				return ActionStatus.Aborted;
			}
			// The first decision, and with it the first child action, is made on the first Step,
			// not at construction.
			if (!_isInitialized)
			{
				_isInitialized = true;
				DecideWhatToDo();
			}
			if (_state == State.Idle)
			{
				return ActionStatus.Complete;
			}
			if (_currentAction != null)
			{
				ActionStatus actionStatus = _currentAction.InvokeStep();
				// Aborted and InProgress from the child are returned as they are, so an aborted
				// move aborts the whole sequence.
				if (actionStatus != ActionStatus.Complete)
				{
					return actionStatus;
				}
			}
			if (_state == State.GotoWall)
			{
				StartWallFix();
			}
			else if (_state == State.GotoResource)
			{
				PickupResource();
			}
			else if (_state == State.Repair)
			{
				// A finished repair loops back, which means another trip for materials or another
				// repair while damage remains.
				DecideWhatToDo();
			}
			else if (_state == State.Idle)
			{
				return ActionStatus.Complete;
			}
			// If a transition above set Idle, this call still reports InProgress, and the Idle
			// check at the top returns Complete on the next call.
			return ActionStatus.InProgress;
		}

		private void DisposeCurrentAction()
		{
			if (_currentAction != null)
			{
				_currentAction.Dispose();
				_currentAction = null;
			}
		}

		public override void Dispose()
		{
			DisposeCurrentAction();
		}
	}
}
