/*
 * Holds the player's PlayerState in memory and writes it to player settings under
 * PlayerSettingKey.PlayerState whenever UpdatedPlayerStateSignal fires. Initialize must be called
 * before GetState returns anything but null. Initialize either loads the saved state, falling back
 * to a fresh initial state, or resets to a fresh state and saves it at once.
 */
using Apocalypse.Services.Common;
using Apocalypse.Services.LevelInit;
using Apocalypse.Services.Network;
using Apocalypse.Settings;
using Apocalypse.Setup.Settings;

namespace Apocalypse.GameMenu.Service.Storage
{
    public class PlayerStateStorage
    {
        readonly PlayerSettings _playerSettings;
        readonly UpdatedPlayerStateSignal _updatedPlayerStateSignal;
        readonly InventoryRepository _inventoryRepository;
        readonly PlayerInitialStateSettings _playerInitialStateSettings;

        PlayerState _state;

        public PlayerStateStorage(
            PlayerSettings playerSettings,
            UpdatedPlayerStateSignal updatedPlayerStateSignal,
            InventoryRepository inventoryRepository,
            PlayerInitialStateSettings playerInitialStateSettings)
        {
            _playerSettings = playerSettings;
            _updatedPlayerStateSignal = updatedPlayerStateSignal;
            _inventoryRepository = inventoryRepository;
            _playerInitialStateSettings = playerInitialStateSettings;

            // Subscribed at construction, so saving is active from then on until Dispose removes
            // the handler.
            _updatedPlayerStateSignal.Event += Save;
        }

        public void Dispose()
        {
            _updatedPlayerStateSignal.Event -= Save;
        }

        /// <summary>
        /// With isToLoadState false, any previously saved state is overwritten by the initial one.
        /// </summary>
        public void Initialize(bool isToLoadState)
        {
            if (isToLoadState)
            {
                // The fallback state is built before the call even when a saved state exists,
                // because C# evaluates arguments eagerly.
                _state = _playerSettings.GetOrDefault(PlayerSettingKey.PlayerState, GetPlayerInitialState());
            } else
            {
                _state = GetPlayerInitialState();
                _playerSettings.Set(PlayerSettingKey.PlayerState, _state);
            }
        }

        void Save()
        {
            _playerSettings.Set(PlayerSettingKey.PlayerState, _state);
        }

        public PlayerState GetState()
        {
            return _state;
        }

        PlayerState GetPlayerInitialState()
        {
            // The settings template goes through ObjectUtils.DeepClone before its Inventory is
            // replaced with the inventory from InventoryRepository.
            PlayerState initialState = ObjectUtils.DeepClone(_playerInitialStateSettings.PlayerState);
            initialState.Inventory = _inventoryRepository.GetInventory();
            return initialState;
        }
    }
}
