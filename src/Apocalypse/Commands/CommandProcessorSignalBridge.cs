/*
 * Turns two UI signals into queued player commands, once Initialize has attached the handlers and
 * until Dispose detaches them. Each signal's data is passed to the matching factory, and the new
 * command is handed to the player command processor. Apart from the injected references, no state
 * is kept between signals.
 */
using Apocalypse.Commands.Entity;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Signals;
using Zenject;

namespace Apocalypse.Commands
{
    //Listen signals and send command to required unit
    public class CommandProcessorSignalBridge : IInitializable, System.IDisposable
    {
        /// <summary>
        /// Turns weapon-change and clear-container UI signals into commands on the player command
        /// processor.
        /// </summary>
        private readonly PlayerCommandProcessor _playerCommandProcessor;
        private readonly ChangeUnitWeaponCommand.Factory _changeUnitWeaponFactory;
        private readonly ClearCropContainerCommand.Factory _closeCropContainerFactory;

        private readonly ClearContainerSignal _clearContainerSignal;
        private readonly ChangeWeaponSignal _changeWeaponSignal;

        public CommandProcessorSignalBridge(PlayerCommandProcessor playerCommandProcessor, 
            ChangeUnitWeaponCommand.Factory changeUnitWeaponFactory, 
            ClearCropContainerCommand.Factory closeCropContainerFactory,
            ClearContainerSignal clearContainerSignal, 
            ChangeWeaponSignal changeWeaponSignal)
        {
            _playerCommandProcessor = playerCommandProcessor;
            _changeUnitWeaponFactory = changeUnitWeaponFactory;
            _closeCropContainerFactory = closeCropContainerFactory;
            _clearContainerSignal = clearContainerSignal;
            _changeWeaponSignal = changeWeaponSignal;
        }

        /// <summary>
        /// Handlers are attached only here, so signals raised before Initialize produce no
        /// commands.
        /// </summary>
        public void Initialize()
        {
            _clearContainerSignal.Event += OnClearContainerSignal;
            _changeWeaponSignal.Event += OnChangeWeaponSignal;
        }

        /// <summary>
        /// Removes the same two handlers added in Initialize, so signals raised after Dispose queue
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            _clearContainerSignal.Event -= OnClearContainerSignal;
            _changeWeaponSignal.Event -= OnChangeWeaponSignal;
        }

        private void OnChangeWeaponSignal(ChangeWeaponSignal.Data data)
        {
            // Each signal creates a fresh command; this method only queues it through
            // AddGameCommand and does not run it.
            _playerCommandProcessor.AddGameCommand(_changeUnitWeaponFactory.Create(data.Unit, data.NewWeapon));
        }

        private void OnClearContainerSignal(ClearContainerSignal.Data data)
        {
            // The unit and crop container from the signal data are passed to the factory in that
            // order.
            _playerCommandProcessor.AddGameCommand(_closeCropContainerFactory.Create(data.Unit, data.CropContainer));
        }
    }
}
