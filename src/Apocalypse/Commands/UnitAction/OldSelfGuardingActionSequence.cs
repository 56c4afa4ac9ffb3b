/*
 * Keeps one unit attacking enemies for as long as it runs, never completing by itself. Each step
 * it handles reloading, drops any attack while the unit cannot be seen by enemies, and every
 * StepsToUpdateEnemy steps asks the unit's behaviour to select a target. An attack on a new target
 * replaces the old one, and an attack that stops running is discarded. IsGuarding tells the caller
 * whether an attack is still held after the step.
 */
namespace Apocalypse.Commands.UnitAction
{
	using Infrastructure;
	using Model.Entity;
	using Services.Entity;
	using Zenject;

	public class OldSelfGuardingActionSequence : UnitActionSequence
	{
		private readonly IFactory<Unit, GameEntity, UnitAttackAction> _unitAttackFactory;
		private readonly VisibilityProperties _visibilityProperties;
		private readonly UnitBehaviorManager _unitBehaviorManager;
		private readonly int _maxStepsToUpdateEnemy;
		private readonly WeaponHandler _weaponHandler;
		private UnitAttackAction _unitAttack;
		/// <summary>
		/// Starts at 0, so the first step that reaches target selection decrements it to -1 and
		/// selects at once.
		/// </summary>
		private int _stepsToUpdateEnemy;

		public OldSelfGuardingActionSequence(Unit unit, SelfGuardingActionSequenceParams selfGuardingActionSequenceParams)
			: base(unit, selfGuardingActionSequenceParams.Processor)
		{
			_unitAttackFactory = selfGuardingActionSequenceParams.UnitAttackFactory;
			_visibilityProperties = selfGuardingActionSequenceParams.VisibilityProperties;
			_unitBehaviorManager = selfGuardingActionSequenceParams.UnitBehaviorManager;
			_weaponHandler = selfGuardingActionSequenceParams.WeaponHandler;
			_maxStepsToUpdateEnemy = selfGuardingActionSequenceParams.GameSettings.StepsToUpdateEnemy;
		}

		public bool IsGuarding { get; private set; }

		protected override ActionStatus Step()
		{
			if (!Unit.IsFunctional.Value)
			{
				// The sequence ends only here or by disposal; every other path returns InProgress.
				return ActionStatus.Aborted;
			}
			// Reset every step, so the flag is true only on steps where a reload was required.
			Unit.IsReloading = false;
			if (_weaponHandler.IsReloadingRequired(Unit))
			{
				_weaponHandler.ReloadWeapon(Unit);
				Unit.IsReloading = true;
			}

			var invisible = !_visibilityProperties.GetVisibleForEnemy(Unit);
			if (invisible)
			{
				// An unseen unit does not attack; returning early also skips the target countdown,
				// so it does not advance while hidden.
				RemoveAttack();
				IsGuarding = false;
				return ActionStatus.InProgress;
			}
			var enemy = UpdateEnemy();
			// A null enemy, between updates or when no target is chosen, keeps the current attack.
			if (enemy != null)
			{
				if (_unitAttack == null || _unitAttack.Target != enemy)
				{
					RemoveAttack();
					_unitAttack = _unitAttackFactory.Create(Unit, enemy);
				}
			}
			if (_unitAttack != null)
			{
				var result = _unitAttack.InvokeStep();
				if (result != ActionStatus.InProgress)
				{
					RemoveAttack();
				}
			}
			// True only if an attack was still running after this step.
			IsGuarding = _unitAttack != null;
			return ActionStatus.InProgress;
		}

		public override void Dispose()
		{
			Unit.IsReloading = false;
			RemoveAttack();
		}

		private GameEntity UpdateEnemy()
		{
			// With StepsToUpdateEnemy 5, selection runs on the first counted step, then the 6th,
			// the 11th and so on; a setting of 0 or less selects on every step.
			_stepsToUpdateEnemy--;
			if (_stepsToUpdateEnemy <= 0)
			{
				_stepsToUpdateEnemy = _maxStepsToUpdateEnemy;
				var behavior = _unitBehaviorManager.GetBehavior(Unit);
				var enemyUnit = behavior.SelectTargetStrategy.Execute();
				return enemyUnit;
			}
			return null;
		}

		private void RemoveAttack()
		{
			if (_unitAttack != null)
				_unitAttack.Dispose();
			_unitAttack = null;
		}

		public class Factory : IFactory<Unit, OldSelfGuardingActionSequence>
		{
			private readonly SelfGuardingActionSequenceParams _selfGuardingActionSequenceParams;

			public Factory(SelfGuardingActionSequenceParams selfGuardingActionSequenceParams)
			{
				_selfGuardingActionSequenceParams = selfGuardingActionSequenceParams;
			}



			public OldSelfGuardingActionSequence Create(Unit param)
			{
				return new OldSelfGuardingActionSequence(param, _selfGuardingActionSequenceParams);
			}
		}
	}

	/// <summary>
	/// Bundles the guarding sequence's dependencies so the factory takes a single object.
	/// </summary>
	public class SelfGuardingActionSequenceParams
	{
		private readonly UnitAttackAction.Factory _unitAttackFactory;
		private readonly VisibilityProperties _visibilityProperties;
		private readonly UnitBehaviorManager _unitBehaviorManager;
		private readonly NetClient.Models.Settings.GameSettings _gameSettings;
		private readonly WeaponHandler _weaponHandler;
		private readonly UnitCommandProcessor _processor;

		public SelfGuardingActionSequenceParams(UnitAttackAction.Factory unitAttackFactory, VisibilityProperties visibilityProperties, UnitBehaviorManager unitBehaviorManager, NetClient.Models.Settings.GameSettings gameSettings, WeaponHandler weaponHandler, UnitCommandProcessor processor)
		{
			_unitAttackFactory = unitAttackFactory;
			_visibilityProperties = visibilityProperties;
			_unitBehaviorManager = unitBehaviorManager;
			_gameSettings = gameSettings;
			_weaponHandler = weaponHandler;
			_processor = processor;
		}

		public UnitAttackAction.Factory UnitAttackFactory
		{
			get { return _unitAttackFactory; }
		}
		public VisibilityProperties VisibilityProperties
		{
			get { return _visibilityProperties; }
		}
		public UnitBehaviorManager UnitBehaviorManager
		{
			get { return _unitBehaviorManager; }
		}
		public NetClient.Models.Settings.GameSettings GameSettings
		{
			get { return _gameSettings; }
		}
		public WeaponHandler WeaponHandler
		{
			get { return _weaponHandler; }
		}
		public UnitCommandProcessor Processor
		{
			get { return _processor; }
		}
	}
}
