/*
 * Bundles the dependencies the enemy bot sequence needs, so its Factory can hand the same object
 * to every bot it creates. Each argument is stored unchanged.
 */
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model;
using Apocalypse.Services;
using Apocalypse.Services.Entity;

namespace Apocalypse.Commands.UnitAction {
	public class EnemyBotSequenceParams {
		public readonly PlayerUnitManager PlayerUnitManager;
		/// <summary>
		/// The session data supplies the PVP player lists used to work out each bot's index.
		/// </summary>
		public readonly GameSessionData SessionData;
		public readonly UnitAlianceManager AlianceManager;
		public readonly World World;
		public readonly UnitCommandProcessor Processor;
		public readonly BotHunterToDestinationSequence.Factory HunterFactory;
		public readonly BotDelayController BotDelayController;

		public EnemyBotSequenceParams(PlayerUnitManager playerUnitManager, GameSessionData sessionData, UnitAlianceManager alianceManager,
				World world, UnitCommandProcessor processor, BotHunterToDestinationSequence.Factory hunterFactory, BotDelayController botDelayController) {
			PlayerUnitManager = playerUnitManager;
			SessionData = sessionData;
			AlianceManager = alianceManager;
			World = world;
			Processor = processor;
			HunterFactory = hunterFactory;
			BotDelayController = botDelayController;
		}
	}
}
