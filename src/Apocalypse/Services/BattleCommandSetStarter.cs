/*
 * Builds the battle's standing set of commands and hands them to the shared CommandProcessor when
 * Zenject calls Initialize on this IInitializable. The constructor only stores the processor, the
 * World and one Zenject factory per command type, so no command exists until Initialize runs.
 * Initialize makes one instance from each factory, plus a GameTimeTickCommand built directly from
 * the world's GameTime. It adds them in a fixed sequence grouped as core ticking, activation, unit
 * state, special effects, resurrection and doors. The order of the AddCommand calls is the only
 * place that sequence is set, so adding a command means choosing its slot in that list.
 */
using Apocalypse.Model;
using Apocalypse.Commands;
using Apocalypse.Commands.Game;
using Zenject;

namespace Apocalypse.Services
{
    public class BattleCommandSetStarter : IInitializable
    {
        /// <summary>
        /// One factory per command type. Each is used once per Initialize call, so every command
        /// except the game-time tick gets a fresh instance created through Zenject.
        /// </summary>
        private readonly CheckGameOverCommand.Factory _checkGameOverFactory;
        private readonly ContainerActivationCommand.Factory _containerActivationCommandFactory;
        private readonly GlobalVisibilityCommand.Factory _globalVisibilityCommandFactory;
        private readonly WeaponWarmupStateCommand.Factory _weaponWarmupStateCommandFactory;
        private readonly SetUnitIsAttackingCommand.Factory _setUnitIsAttackingCommandFactory;
        private readonly TickSchedulerCommand.Factory _tickSchedulerCommandFactory;
        private readonly ActivatableMechanismsCommand.Factory _activatableMechanismsCommandFactory;
        private readonly ResurrectUnitCommand.Factory _resurrectUnitCommandFactory;
        /// <summary>
        /// Receives every command built in Initialize. This class keeps no reference to the
        /// commands after adding them.
        /// </summary>
        private readonly CommandProcessor _commandProcessor;
        private readonly StateEffectsCommand.Factory _stateEffectsCommandFactory;
        private readonly EnergyMechanicsCommand.Factory _energyMechanicsCommandFactory;
        private readonly GeometryBuffActivationCommand.Factory _geometryBuffActivationCommandFactory;
        private readonly DoorOpenCloseCommand.Factory _doorOpenCloseCommandFactory;
        private readonly PowerupMechanicsCommand.Factory _powerupMechanicsCommandFactory;
        private readonly TotemEffectCommand.Factory _totemEffectCommandFactory;
        private readonly VacuumEffectCommand.Factory _vacuumEffectCommandFactory;
        private readonly HarpoonEffectCommand.Factory _harpoonEffectCommandFactory;
        /// <summary>
        /// Read only for its GameTime, which goes to the one command not made through a factory.
        /// </summary>
        private readonly World _world;

        /// <summary>
        /// Zenject fills these parameters by type. The parameter order differs from the field
        /// order, so match the assignments by name, not by position.
        /// </summary>
        [Inject]
        public BattleCommandSetStarter(CommandProcessor commandProcessor,
                                       World model,
                                       CheckGameOverCommand.Factory checkGameOverFactory,
                                       StateEffectsCommand.Factory stateEffectsCommandFactory,
                                       GlobalVisibilityCommand.Factory globalVisibilityCommandFactory,
                                       WeaponWarmupStateCommand.Factory weaponWarmupStateCommandFactory,
                                       SetUnitIsAttackingCommand.Factory setUnitIsAttackingCommandFactory,
                                       TickSchedulerCommand.Factory tickSchedulerCommandFactory,
                                       ActivatableMechanismsCommand.Factory activatableMechanismsCommandFactory,
                                       ResurrectUnitCommand.Factory resurrectUnitCommandFactory,
                                       EnergyMechanicsCommand.Factory energyMechanicsCommandFactory,
                                       GeometryBuffActivationCommand.Factory geometryBuffActivationCommandFactory,
                                       DoorOpenCloseCommand.Factory doorOpenCloseCommandFactory,
                                       TotemEffectCommand.Factory totemEffectCommandFactory,
                                       PowerupMechanicsCommand.Factory powerupMechanicsCommandFactory,
                                       ContainerActivationCommand.Factory containerActivationCommandFactory,
                                       VacuumEffectCommand.Factory vacuumEffectCommandFactory,
                                       HarpoonEffectCommand.Factory harpoonEffectCommandFactory)
        {
            _commandProcessor = commandProcessor;
            _world = model;
            _checkGameOverFactory = checkGameOverFactory;
            _stateEffectsCommandFactory = stateEffectsCommandFactory;
            _energyMechanicsCommandFactory = energyMechanicsCommandFactory;
            _geometryBuffActivationCommandFactory = geometryBuffActivationCommandFactory;
            _doorOpenCloseCommandFactory = doorOpenCloseCommandFactory;
            _powerupMechanicsCommandFactory = powerupMechanicsCommandFactory;
            _containerActivationCommandFactory = containerActivationCommandFactory;
            _vacuumEffectCommandFactory = vacuumEffectCommandFactory;
            _harpoonEffectCommandFactory = harpoonEffectCommandFactory;
            _globalVisibilityCommandFactory = globalVisibilityCommandFactory;
            _weaponWarmupStateCommandFactory = weaponWarmupStateCommandFactory;
            _setUnitIsAttackingCommandFactory = setUnitIsAttackingCommandFactory;
            _tickSchedulerCommandFactory = tickSchedulerCommandFactory;
            _activatableMechanismsCommandFactory = activatableMechanismsCommandFactory;
            _resurrectUnitCommandFactory = resurrectUnitCommandFactory;
            _totemEffectCommandFactory = totemEffectCommandFactory;
        }


        /// <summary>
        /// Each call creates and adds a complete new set. Nothing here checks whether it already
        /// ran, so calling it again would hand the processor a second instance of every command.
        /// </summary>
        public void Initialize()
        {
            // Main Game Mechanics
            _commandProcessor.AddCommand(new GameTimeTickCommand(_world.GameTime));
            // Added right after the game-time tick and ahead of all the others. The tick command
            // before it is the only one built with new, and it takes the world's GameTime
            // directly.
            _commandProcessor.AddCommand(_tickSchedulerCommandFactory.Create());
            _commandProcessor.AddCommand(_globalVisibilityCommandFactory.Create());
            _commandProcessor.AddCommand(_stateEffectsCommandFactory.Create());
            _commandProcessor.AddCommand(_energyMechanicsCommandFactory.Create());

            // Activation
            _commandProcessor.AddCommand(_checkGameOverFactory.Create());
            _commandProcessor.AddCommand(_powerupMechanicsCommandFactory.Create());
            _commandProcessor.AddCommand(_containerActivationCommandFactory.Create());
            _commandProcessor.AddCommand(_geometryBuffActivationCommandFactory.Create());
            _commandProcessor.AddCommand(_activatableMechanismsCommandFactory.Create());

            // UnitMechanics: order is important for setting unit state
            _commandProcessor.AddCommand(_setUnitIsAttackingCommandFactory.Create());
            // Kept directly after the attacking-state command. The note above says these two set
            // unit state in an order-dependent way, so move them together or not at all.
            _commandProcessor.AddCommand(_weaponWarmupStateCommandFactory.Create());

            // special
            _commandProcessor.AddCommand(_totemEffectCommandFactory.Create());
            _commandProcessor.AddCommand(_vacuumEffectCommandFactory.Create());
            _commandProcessor.AddCommand(_harpoonEffectCommandFactory.Create());

            // Resurrect
            _commandProcessor.AddCommand(_resurrectUnitCommandFactory.Create());

            // Mechanism
            _commandProcessor.AddCommand(_doorOpenCloseCommandFactory.Create());
        }
    }
}
