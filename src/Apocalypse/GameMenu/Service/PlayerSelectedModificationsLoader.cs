/*
 * Assembles the data for the modification-selection window for one unit's weapon. It takes the
 * weapon's slots from the modifications storage, looked up by the unit id as owner and the weapon
 * id. It takes the weapon definition from the weapon repository, and the player's inventory from
 * the inventory storage. A null entity from GetEntity throws NullReferenceException when its Slots
 * are read.
 */
using Apocalypse.GameMenu.Service.Storage;
using Apocalypse.GameMenu.UI.Notifications;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Services.LevelInit;
using Apocalypse.Services.Network;
using UnityEngine;

namespace Apocalypse.GameMenu.Service
{
    public class PlayerSelectedModificationsLoader
    {
        private readonly PlayerInventoryStorage _playerInventoryStorage;
        private readonly PlayerModificationsStorage _playerModificationsStorage;
        private readonly WeaponRepository _weaponRepository;

        public PlayerSelectedModificationsLoader(WeaponRepository weaponRepository,
            PlayerModificationsStorage playerModificationsStorage, PlayerInventoryStorage playerInventoryStorage)
        {
            _weaponRepository = weaponRepository;
            _playerModificationsStorage = playerModificationsStorage;
            _playerInventoryStorage = playerInventoryStorage;
        }

        public SelectModificationsWindowData GetSelectedModifications(HumanUnitConfig unit)
        {
            ModifiableEntity weapon = _playerModificationsStorage.GetEntity(unit.Id, unit.WeaponId);
            // EntitySlots holds the same array the storage's entity holds, so changes the window
            // makes to those slots affect the entity. InventoryItems is a new list on every call.
            var result = new SelectModificationsWindowData
            {
                EntityToModify = _weaponRepository.GetById(unit.WeaponId),
                EntitySlots = weapon.Slots,
                Owner = unit.Id,
                InventoryItems = _playerInventoryStorage.GetInventory(),
            };
            return result;
        }
    }
}
