/*
 * Handles three UI signals that edit the player's loadout. The first moves a modification from an
 * inventory slot into a free slot on an entity. The second moves one from an entity slot into the
 * first empty inventory slot. The third upgrades an entity after deducting its cost from the
 * player's resources. Each handler changes the slot, entity or state objects that the storages
 * return, and then fires the updated-player-state trigger so listeners refresh. The two move
 * handlers return quietly when there is no free destination, while the upgrade handler throws when
 * an upgrade is not available.
 */
using System;
using System.Collections.Generic;
using Apocalypse.GameMenu.Service.Storage;
using Apocalypse.GameMenu.UI.Notifications;
using Apocalypse.Services;
using Apocalypse.Services.Network;
using UnityEngine;

namespace Apocalypse.GameMenu.Service
{
    public class PlayerModificationsController : IDisposable
    {
        private readonly PlayerModificationsStorage _playerModificationsStorage;
        private readonly PlayerInventoryStorage _playerInventoryStorage;
        private readonly PlayerStateStorage _playerStateStorage;
        private readonly ClickedInventorySlotSignal _clickedInventorySlotSignal;
        private readonly ClickedEntitySlotSignal _clickedEntitySlotSignal;
        private readonly UpgradeEntitySignal _upgradeEntitySignal;
        private readonly UpdatedPlayerStateSignal.Trigger _updatedPlayerStateTrigger;

        public PlayerModificationsController(PlayerModificationsStorage playerModificationsStorage, PlayerInventoryStorage playerInventoryStorage,
            PlayerStateStorage playerStateStorage, ClickedInventorySlotSignal clickedInventorySlotSignal, ClickedEntitySlotSignal clickedEntitySlotSignal,
            UpdatedPlayerStateSignal.Trigger updatedPlayerStateTrigger, UpgradeEntitySignal upgradeEntitySignal)
        {
            _playerModificationsStorage = playerModificationsStorage;
            _playerInventoryStorage = playerInventoryStorage;
            _playerStateStorage = playerStateStorage;
            _clickedInventorySlotSignal = clickedInventorySlotSignal;
            _updatedPlayerStateTrigger = updatedPlayerStateTrigger;
            _upgradeEntitySignal = upgradeEntitySignal;
            _clickedEntitySlotSignal = clickedEntitySlotSignal;

            _upgradeEntitySignal.Event += UpgradeEntity;
            _clickedInventorySlotSignal.Event += OnClickedInventorySlot;
            _clickedEntitySlotSignal.Event += OnClickedEntitySlot;
        }

        public void Dispose()
        {
            _upgradeEntitySignal.Event -= UpgradeEntity;
            _clickedInventorySlotSignal.Event -= OnClickedInventorySlot;
            _clickedEntitySlotSignal.Event -= OnClickedEntitySlot;
        }

        private void OnClickedInventorySlot(ClickedInventorySlotSignal.Data data)
        {
            // A null slot means the target entity has no free modification slot. Nothing moves and
            // no update is fired.
            SlotInEntity slot = _playerModificationsStorage.GetFreeItemSlot(data.EntityOwner, data.EntityToModify);
            if (slot == null)
            {
                return;
            }

            List<InventorySlot> playerInventory = _playerInventoryStorage.GetInventory();
            int idx = data.InventorySlotIndex;
            // The index comes straight from the signal. An index outside the inventory throws
            // ArgumentOutOfRangeException from the list indexer.
            InventorySlot itemInInventory = playerInventory[idx];
            // The id is copied to the entity slot before the inventory slot is cleared, so the
            // item moves rather than being duplicated or lost.
            slot.ModificatorId = itemInInventory.ItemId;
            itemInInventory.ItemId = null;
            _updatedPlayerStateTrigger.Fire();
        }

        private void OnClickedEntitySlot(ClickedEntitySlotSignal.Data data)
        {
            // A destination is looked for first, so a removed modification always has somewhere to
            // go. With a full inventory, the click does nothing.
            InventorySlot emptyInventorySlot = GetFreeInventorySlot();
            if (emptyInventorySlot == null)
            {
                return;
            }

            SlotInEntity[] slots = _playerModificationsStorage.GetEntity(data.EntityOwner, data.EntityToModify).Slots;
            int slotIndex = data.SlotIndex;
            // The slot index from the signal indexes the array directly. An out-of-range value
            // throws IndexOutOfRangeException before anything changes.
            SlotInEntity slot = slots[slotIndex];
            emptyInventorySlot.ItemId = slot.ModificatorId;
            slot.ModificatorId = null;
            _updatedPlayerStateTrigger.Fire();
        }

        private void UpgradeEntity(UpgradeEntitySignal.Data data)
        {
            // An unavailable upgrade throws InvalidOperationException naming the owner and entity,
            // and resources and level stay untouched.
            bool isUpgradeAvailable = _playerModificationsStorage.IsUpgradeAvailable(data.OwnerId, data.EntityId);
            if (!isUpgradeAvailable)
            {
                throw new InvalidOperationException($"Upgrade is not available for {data.OwnerId} {data.EntityId}");
            }
            
            PlayerResources cost = _playerModificationsStorage.GetEntityUpgradeCost(data.OwnerId, data.EntityId);
            PlayerState state = _playerStateStorage.GetState();
            // The cost is applied through PlayerResources subtraction and assigned back to the
            // state. The level rise follows, and both changes happen before the trigger fires, so
            // listeners see them together.
            state.PlayerResources -= cost;
            
            ModifiableEntity entity = _playerModificationsStorage.GetEntity(data.OwnerId, data.EntityId);
            entity.UpgradeLevel++;
            _updatedPlayerStateTrigger.Fire();
        }

        /// <summary>
        /// Scans the inventory in index order and returns the first slot whose IsEmpty is true, or
        /// null if there is none or the inventory has no slots. For example, slots [full, empty,
        /// empty] return the slot at index 1.
        /// </summary>
        private InventorySlot GetFreeInventorySlot()
        {
            List<InventorySlot> playerInventory = _playerInventoryStorage.GetInventory();
            for (int i = 0; i < playerInventory.Count; i++)
            {
                if (playerInventory[i].IsEmpty())
                {
                    return playerInventory[i];
                }
            }

            return null;
        }
    }
}
