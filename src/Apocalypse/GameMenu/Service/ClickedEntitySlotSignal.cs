/*
 * Zenject signal fired when an entity slot is clicked; it carries the entity, the slot index and
 * the owner.
 */
using Zenject;

namespace Apocalypse.GameMenu.Service
{
    public class ClickedEntitySlotSignal : Signal<ClickedEntitySlotSignal.Data>
    {
        public class Trigger : TriggerBase { }

        public class Data
        {
            public string EntityToModify;
            public int SlotIndex;
            public string EntityOwner;
        }
    }
}
