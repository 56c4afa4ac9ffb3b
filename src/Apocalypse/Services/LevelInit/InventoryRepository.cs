using System.Collections.Generic;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Registry;
using Apocalypse.Services.Network;
using Zenject;

namespace Apocalypse.Services.LevelInit
{
    /// <summary>
    /// Makes the starting inventory from the inventory configs: one slot per config, in registry order.
    /// </summary>
    public class InventoryRepository
    {
        private readonly List<InventoryConfig> _items = new List<InventoryConfig>();

        [Inject]
        public InventoryRepository(InventoryConfigRegistry inventoryConfig)
        {
            foreach (var item in inventoryConfig)
            {
                _items.Add(item);
            }
            RepositoryUtils.PrintConfig(inventoryConfig);
        }

        /// <summary>
        /// A new inventory with new slots for each call, so a player's changes never reach the configs.
        /// </summary>
        public Inventory GetInventory()
        {
            var slots = new InventorySlot[_items.Count];
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i] = new InventorySlot {ItemId = _items[i].ItemId};
            }
            return new Inventory {Slots = slots};
        }
    }
}
