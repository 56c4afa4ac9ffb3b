/*
 * Zenject signal fired when an inventory slot is clicked; it carries the entity, the inventory
 * slot index and the owner.
 */
using Zenject;

namespace Apocalypse.GameMenu.Service
{
    public class ClickedInventorySlotSignal : Signal<ClickedInventorySlotSignal.Data>
    {
        public class Trigger : TriggerBase { }

        public class Data
        {
            public string EntityToModify;
            public int InventorySlotIndex;
            public string EntityOwner;
        }
    }
}
