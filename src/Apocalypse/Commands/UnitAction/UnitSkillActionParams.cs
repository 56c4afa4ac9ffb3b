/*
 * Bundles the services a UnitSkillAction needs, so the factory injects one object and can pass it
 * to every action. The constructor only stores its arguments in read-only fields, and each action
 * copies the ones it uses. SkillEffectActivatorFactory differs from the rest: the action calls it
 * to build its own applier for this unit and skill, rather than sharing one instance. Processor is
 * handed to the base action sequence as the owning unit command processor.
 */
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services.Entity;
using Apocalypse.Signals;
using Apocalypse.View.Effects;
 
 namespace Apocalypse.Commands.UnitAction {
	/// <summary>
	/// Holds shared dependencies only and keeps no per-skill state.
	/// </summary>
	public class UnitSkillActionParams {
		public readonly AreaOfEffectController AreaOfEffectController;
		public readonly World World;
		public readonly IsGettingHitSignal IsGettingHitSignal;
		public readonly UnitEndApplySkillSignal.Trigger EndApplySkillTrigger;
		public readonly TransformateUnitSkillSignal.Trigger UnitTransformSkillTrigger;
		public readonly SkillEffectPlayer SkillEffectPlayer;
		public readonly GameSettings GameSettings;
		public readonly EntityManager EntityManager;
		/// <summary>
		/// Used once per action to create that action's applier.
		/// </summary>
		public readonly SkillApplier.Factory SkillEffectActivatorFactory;
		public readonly TickScheduler TickScheduler;
		public readonly GameTime GameTime;
		public readonly UnitStartApplySkillSignal.Trigger StartApplySkillTrigger;
		public readonly ScheduledSkillVisualizer ScheduledSkillVisualizer;
		public readonly UnitAlianceManager AllianceManager;
		/// <summary>
		/// Passed to the base sequence by every UnitSkillAction constructor.
		/// </summary>
		public readonly UnitCommandProcessor Processor;

		public UnitSkillActionParams(AreaOfEffectController areaOfEffectController, World world, IsGettingHitSignal isGettingHitSignal,
			UnitEndApplySkillSignal.Trigger endApplySkillTrigger, TransformateUnitSkillSignal.Trigger unitTransformSkillTrigger,
			SkillEffectPlayer skillEffectPlayer, GameSettings gameSettings, EntityManager entityManager, SkillApplier.Factory skillEffectActivatorFactory,
			TickScheduler tickScheduler, GameTime gameTime, UnitStartApplySkillSignal.Trigger startApplySkillTrigger, ScheduledSkillVisualizer scheduledSkillVisualizer, UnitAlianceManager allianceManager,
			UnitCommandProcessor processor) {
			this.AreaOfEffectController = areaOfEffectController;
			this.World = world;
			this.IsGettingHitSignal = isGettingHitSignal;
			this.EndApplySkillTrigger = endApplySkillTrigger;
			this.UnitTransformSkillTrigger = unitTransformSkillTrigger;
			this.SkillEffectPlayer = skillEffectPlayer;
			this.GameSettings = gameSettings;
			this.EntityManager = entityManager;
			this.SkillEffectActivatorFactory = skillEffectActivatorFactory;
			this.TickScheduler = tickScheduler;
			this.GameTime = gameTime;
			this.StartApplySkillTrigger = startApplySkillTrigger;
			this.ScheduledSkillVisualizer = scheduledSkillVisualizer;
			this.AllianceManager = allianceManager;
			this.Processor = processor;
		}
	}
}
