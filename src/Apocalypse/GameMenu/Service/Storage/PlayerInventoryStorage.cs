/*
 * Returns the current player state's inventory slots as a new list on each call, so adding or
 * removing items in that list leaves the state's slots unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Services.Network;
using UnityEngine;

namespace Apocalypse.GameMenu.Service.Storage
{
    public class PlayerInventoryStorage
    {
        private readonly PlayerStateStorage _playerStateStorage;

        public PlayerInventoryStorage(PlayerStateStorage playerStateStorage)
        {
            _playerStateStorage = playerStateStorage;
        }

        public List<InventorySlot> GetInventory()
        {
            return _playerStateStorage.GetState().Inventory.Slots.ToList();
        }
    }
}
