/*
 * Runs one skill use by a unit as a step-driven action. On the first step it checks the movement
 * rule, the cooldown and the energy cost, spends the energy, and starts cooldowns. It then casts
 * until the cast time elapses, or aborts if the unit is hit. At the end it applies the effect,
 * either directly or through an activatable mechanism, and completes. Dispose unsubscribes from
 * hit events, returns the skill to Idle and fires the end signal, whatever state the action
 * reached. Shared dependencies come in through UnitSkillActionParams from the nested factory.
 */
using System;
using System.Linq;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services.Entity;
using Apocalypse.Signals;
using Apocalypse.View.Effects;
using UnityEngine;
using Zenject;

namespace Apocalypse.Commands.UnitAction {
	public class UnitSkillAction : UnitActionSequence {
		public readonly UnitSkill Skill;
		/// <summary>
		/// Public and mutable; skills that apply on the caster overwrite it with the unit's
		/// position, and a delayed apply reads whatever value it holds when it runs.
		/// </summary>
		public WorldPosition Target;
		private readonly AreaOfEffectController _areaOfEffectController;
		private readonly IsGettingHitSignal _isGettingHitSignal;
		private readonly UnitEndApplySkillSignal.Trigger _endApplySkillTrigger;
		private readonly EntityManager _entityManager;
		private readonly TickScheduler _tickScheduler;
		private readonly GameTime _gameTime;
		private readonly GameSettings _gameSettings;
		private readonly UnitStartApplySkillSignal.Trigger _startApplySkillTrigger;
		private readonly SkillEffectPlayer _skillEffectPlayer;
		private readonly TransformateUnitSkillSignal.Trigger _unitTransformSkillTrigger;
		private readonly SkillApplier _skillApplier;
		private readonly World _world;
		/// <summary>
		/// Set by the hit handler, and read on every later step to interrupt casting.
		/// </summary>
		private bool _isHit;
		/// <summary>
		/// Guards the one-time start checks and costs, so they run only on the first step.
		/// </summary>
		private bool _isStarted;
		private ScheduledSkillVisualizer _scheduledSkillVisualizer;
		/// <summary>
		/// The game-time seconds at the first step; the cast duration is measured from here.
		/// </summary>
		private int _startTimeSeconds;
		/// <summary>
		/// Only the SimpleFriendlyHuman alliance counts as own; PlayCastEffect uses this to decide
		/// whether to show the scheduled visualizer.
		/// </summary>
		private bool _isOwnUnit;

		[Inject]
		public UnitSkillAction(Unit unit, UnitSkill skill, WorldPosition target, UnitSkillActionParams fixedParams) 
			: base(unit, fixedParams.Processor) {
			_scheduledSkillVisualizer = fixedParams.ScheduledSkillVisualizer;
			Target = target;
			_areaOfEffectController = fixedParams.AreaOfEffectController;
			_world = fixedParams.World;
			_isGettingHitSignal = fixedParams.IsGettingHitSignal;
			_endApplySkillTrigger = fixedParams.EndApplySkillTrigger;
			_unitTransformSkillTrigger = fixedParams.UnitTransformSkillTrigger;
			_skillEffectPlayer = fixedParams.SkillEffectPlayer;
			_gameSettings = fixedParams.GameSettings;
			_entityManager = fixedParams.EntityManager;
			_tickScheduler = fixedParams.TickScheduler;
			_gameTime = fixedParams.GameTime;
			_startApplySkillTrigger = fixedParams.StartApplySkillTrigger;
			// Each action builds its own applier for this unit and skill.
			_skillApplier = fixedParams.SkillEffectActivatorFactory.Create(Unit, skill);
			Skill = skill;
			_isOwnUnit = fixedParams.AllianceManager.GetAliance(unit) == Aliance.SimpleFriendlyHuman;
			
			// A non-zero target height is only logged, and the action still proceeds.
			if (Target.ToVector3().y != 0) {
				Debug.LogError("skill y " + Target.ToVector3().y);
			}

			// For example, a skill usable while running gets priority 90, and any other skill gets
			// 1000.
			UnitBusyPriority = Skill.UnitCanApplyWhenRunning ? 90 : 1000;
		}

		public override void Dispose() {
			_isGettingHitSignal.Event -= IsGettingHit;
			Skill.State.Value = UnitSkill.SkillState.Idle;
			_endApplySkillTrigger.Fire(new UnitEndApplySkillSignal.Data {
				Unit = Unit,
				Skill = Skill,
				Point = Target.ToVector3()
			});
		}

		/// <summary>
		/// The start checks run in a set order. Moving with a skill that forbids it throws.
		/// Cooldown or energy failures abort before anything is spent. Energy is taken before
		/// cooldowns are applied.
		/// </summary>
		protected override ActionStatus Step() {
			if (!_isStarted) {
				if (Skill.UnitCanApplyWhenRunning == false && Unit.IsMoving.Value) {
					throw new InvalidOperationException("Not allowed for unit to apply skill when running. Skill: " + Skill);
				}

				_startTimeSeconds = _world.GameTime.TotalSeconds.Value;
				if (_startTimeSeconds < Skill.NextTimeToUse) {
					Debug.LogError("Not allowed to use skill this time. Current time: " + _world.GameTime.TotalMinutes + " seconds. Cooldown: " +
									Skill.ConfigCooldownSeconds + " till " + (Skill.NextTimeToUse / 60f) + " skill: " + Skill);
					return ActionStatus.Aborted;
				}

				float energyRequired = GetEnergyRequired();
				if (!ReduceEnergyIfEnough(energyRequired)) {
					Debug.LogError("Energy is not enough to use skill this time. EnergyRequired: " + energyRequired + " Current energy: " + (((HumanUnit) Unit).Energy.Value) + " skill: " + Skill);
					return ActionStatus.Aborted;
				}

				ApplyCooldown(Skill.ConfigCooldownSeconds);
				_isStarted = true;
				_isGettingHitSignal.Event += IsGettingHit;
				Skill.State.Value = UnitSkill.SkillState.Casting;
				PlayCastEffect();
			}

			// An interrupt needs both a hit and a non-zero cast time, so instant skills cannot be
			// cancelled by hits. When one happens, the cooldown becomes half the configured value.
			if (_isHit && Skill.CastTimeSeconds != 0) {
				Skill.SetCooldown(Skill.ConfigCooldownSeconds / 2, _gameTime);
				return ActionStatus.Aborted;
			}

			return PerformSkillStep();
		}

		/// <summary>
		/// On a human unit, every other skill, transformable ones included, gets the global
		/// cooldown, while this skill gets the cooldown passed in. Other units only set this
		/// skill's cooldown.
		/// </summary>
		private void ApplyCooldown(float cooldownSeconds) {
			var humanUnit = Unit as HumanUnit;
			if (humanUnit != null) {
				foreach (var skill in humanUnit.AllSkillsIncludeTransformable) {
					if (skill != Skill) {
						skill.SetCooldown(_gameSettings.SkillGlobalCooldownAfterUse, _gameTime);
					}
				}
			}
			Skill.SetCooldown(cooldownSeconds, _gameTime);
		}

		/// <summary>
		/// SingleOrDefault throws if two cost entries share this skill's id. A skill with no entry
		/// uses the default cost.
		/// </summary>
		private float GetEnergyRequired() {
			var item = _gameSettings.EnergyCostOnApplySkill.SingleOrDefault(x => x.SkillId == Skill.ConfigId);
			return item != null
				? item.Cost
				: _gameSettings.EnergyDefaultCostOnApplySkill;
		}

		/// <summary>
		/// Units that are not HumanUnit always pass and pay nothing. For example, energy 10 against
		/// a cost of 15 returns false and leaves the energy at 10.
		/// </summary>
		private bool ReduceEnergyIfEnough(float energyRequired) {
			HumanUnit humanUnit = Unit as HumanUnit;
			if (humanUnit == null) {
				return true;
			}

			if (humanUnit.Energy.Value < energyRequired) {
				Debug.LogWarning("Energy is not enough. Required: " + energyRequired + " now " + humanUnit.Energy.Value);
				return false;
			}

			humanUnit.Energy.Value -= energyRequired;
			return true;
		}

		private ActionStatus PerformSkillStep() {
			// Runs every step while casting, so the unit keeps turning toward the target until it
			// faces it, unless the skill applies on the caster.
			if (Unit.IsFunctional.Value && IsRotationRequired() && !Unit.IsRotatedTowards(Target)) {
				Unit.RotateTowardsView(Target, _world.GameTime.ConstantTickTime);
			}

			// Called on every casting step, not just once.
			Skill.NotifyApplyOnSource(Unit, Target);

			if (!IsCastTimeElapsed()) {
				return ActionStatus.InProgress;
			}

			if (Skill.IsApplyingImmediatelyOnCaster()) {
				Target = Unit.Position.Value;
			}

			// When the skill has entity activation triggers, the mechanism gets ApplySkill for
			// both callbacks, and the start signal and Apply state are skipped here.
			if (Skill.ActivateTriggers.ActivateByEntities != 0) {
				_entityManager.CreateActivatableMechanism(Unit, Skill.ActivateTriggers, Target, ApplySkill, ApplySkill);
			} else {
				_startApplySkillTrigger.Fire(new UnitStartApplySkillSignal.Data { Unit = Unit, Skill = Skill });
				Skill.State.Value = UnitSkill.SkillState.Apply;
				ApplySkill();
			}

			// The transform signal fires only when the skill has a transform target that is not
			// yet among the unit's active skills.
			bool isSkillTransform = Skill.SkillToTransform != null 
				&& !((HumanUnit)Unit).ActiveSkills.Contains(Skill.SkillToTransform);
			
			if (isSkillTransform) {
				_unitTransformSkillTrigger.Fire(new TransformateUnitSkillSignal.Data { Unit = Unit, Skill = Skill });
			}

			// A jetpack skill aborts at most one running parallel command: the first found among
			// move, hunter and open-chest, in that order.
			if (Skill is JetpackSkill) {
				var parallelCommand = GetParallelCommand(typeof(PrototypeUnitMoveSequence))
					?? GetParallelCommand(typeof(PrototypeUnitHunterSequence))
					?? GetParallelCommand(typeof(GotoOpenChestActionSequence));
				if (parallelCommand != null) {
					parallelCommand.Abort();
				}
			}

			return ActionStatus.Complete;
		}

		private bool IsRotationRequired() {
			return !Skill.IsApplyingImmediatelyOnCaster();
		}

		private bool IsCastTimeElapsed() {
			// For example, with CastTimeSeconds 0.5 and a start of 100, the cast ends once
			// TotalSeconds reaches 130.
			return _world.GameTime.TotalSeconds.Value >= Skill.CastTimeSeconds * 60f + _startTimeSeconds;
		}

		private void ApplySkill() {
			if (Skill.EffectDelay == 0) {
				ApplySkillImmediately();
			} else {
				// The delay is converted to whole ticks by truncation. For example, a delay of
				// 0.35 with a tick time of 0.1 gives about 3.5, which becomes 3 ticks after the
				// current tick.
				int ticks = (int)(Skill.EffectDelay / _gameTime.ConstantTickTime);
				_tickScheduler.ScheduleAtTick(_gameTime.Tick + ticks, ApplySkillImmediately);
			}
		}

		private void PlayCastEffect() {
			_skillEffectPlayer.PlaySkillCastEffect(Unit, Unit.Position.Value, Skill.ConfigId, Target, Skill.EffectRadius);
			// The cast effect always plays, but the scheduled visualizer runs only for units that
			// are not own.
			if (!_isOwnUnit) {
				_scheduledSkillVisualizer.VisualizeSkillAction(Unit, Skill, Target, _isOwnUnit);
			}
		}

		private void ApplySkillImmediately() {
			// The applier's AffectEntity is handed to the area query as the per-entity callback,
			// and the nullable position it returns is passed on to the effect player.
			Vector3? unitTarget = _areaOfEffectController.AffectEntities(Skill.AreaOfEffect, Unit, Target, Skill.EffectRadius, _skillApplier.AffectEntity);
			_skillApplier.ActivateTotemLikeEffects(Target);

			_skillEffectPlayer.PlaySkillEffect(Unit, Unit.Position.Value, Skill.ConfigId, Target, Skill.EffectRadius, unitTarget);
		}

		/// <summary>
		/// The signal is shared by all units, so only hits on this action's unit count.
		/// </summary>
		private void IsGettingHit(IsGettingHitSignal.SignalData data) {
			if (data.Victim == Unit) {
				_isHit = true;
			}
		}

		/// <summary>
		/// Holds one shared params object and passes it to every action it creates.
		/// </summary>
		public class Factory : IFactory<Unit, UnitSkill, WorldPosition, UnitSkillAction> {
			private readonly UnitSkillActionParams _fixedParams;

			public Factory(UnitSkillActionParams fixedParams) {
				this._fixedParams = fixedParams;
			}

			public UnitSkillAction Create(Unit param1, UnitSkill param2, WorldPosition param3) {
				return new UnitSkillAction(param1, param2, param3, _fixedParams);
			}

		}

	}
}
