/*
 * Turns a check-container signal into the weapon-swap modal. Once initialized, each signal for a
 * player-owned unit builds ChangeWeaponWindowData and passes it to WindowManager, which closes any
 * current modal and opens the window registered for that data type.
 */
using System;
using Apocalypse.Signals;
using Zenject;

namespace Apocalypse.Services.UI
{
    public class UISignalBridge : IInitializable, IDisposable
    {
        private readonly WindowManager _windowManager;
        private readonly PlayerUnitManager _playerUnitManager;
        private readonly CheckContainerSignal _checkContainerSignal;

        public UISignalBridge(WindowManager windowManager, PlayerUnitManager playerUnitManager, CheckContainerSignal checkContainerSignal)
        {
            _windowManager = windowManager;
            _playerUnitManager = playerUnitManager;
            _checkContainerSignal = checkContainerSignal;
        }

        public void Dispose()
        {
            _checkContainerSignal.Event -= OnCheckContainer;
        }

        public void Initialize()
        {
            _checkContainerSignal.Event += OnCheckContainer;
        }

        private void OnCheckContainer(CheckContainerSignal.Data data)
        {
            // Signals for units the player does not own are ignored, so no window opens for them.
            if (!_playerUnitManager.IsPlayerEntity(data.Unit))
            {
                return;
            }

            var windowData = new ChangeWeaponWindowData(data.Unit, data.CropContainer);
            _windowManager.ShowModalWindow(windowData);
        }
    }
}
