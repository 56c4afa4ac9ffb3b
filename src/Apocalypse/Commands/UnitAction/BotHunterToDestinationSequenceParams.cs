/*
 * Bundles every dependency the hunter sequence needs, so its Factory can take one object and pass
 * it to each new sequence. Each constructor argument is stored unchanged in a read-only field of
 * the same meaning.
 */
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Signals;

namespace Apocalypse.Commands.UnitAction {
	public class BotHunterToDestinationSequenceParams {
		public readonly UnitMoveAction.Factory MoveUnitFactory;
		public readonly UnitStartHunterSignal.Trigger UnitStartHunterTrigger;
		public readonly NavModel NavModel;
		public readonly UnitCommandProcessor Processor;
		public readonly PrototypeAutoAttackController.Factory AutoAttackFactory;
		/// <summary>
		/// This holds a factory and not a chooser. Each hunter calls Create on it, so each sequence
		/// gets its own chooser, while the other members are shared by every sequence built from
		/// this bundle.
		/// </summary>
		public readonly BotPositionChooser.Factory BotPositionChooser;
		public readonly GameTime GameTime;
		public readonly StateEffectStorage StateEffectStorage;
		public readonly BotSkillApplier BotSkillApplier;
		public readonly ActiveBotSettings BotSettings;
		public readonly BotDelayController BotDelayController;

		public BotHunterToDestinationSequenceParams(
				UnitMoveAction.Factory moveUnitFactory,
				UnitStartHunterSignal.Trigger unitStartHunterTrigger, NavModel navModel,
				UnitCommandProcessor processor, PrototypeAutoAttackController.Factory autoAttackFactory, BotPositionChooser.Factory botPositionChooser,
				GameTime gameTime, StateEffectStorage stateEffectStorage, BotSkillApplier botSkillApplier,
				ActiveBotSettings botSettings, BotDelayController botDelayController) {
			MoveUnitFactory = moveUnitFactory;
			UnitStartHunterTrigger = unitStartHunterTrigger;
			NavModel = navModel;
			Processor = processor;
			AutoAttackFactory = autoAttackFactory;
			BotPositionChooser = botPositionChooser;
			GameTime = gameTime;
			StateEffectStorage = stateEffectStorage;
			BotSkillApplier = botSkillApplier;
			BotSettings = botSettings;
			BotDelayController = botDelayController;
		}
	}
}
