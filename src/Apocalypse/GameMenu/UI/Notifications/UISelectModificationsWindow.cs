/*
 * Shows the weapon being modified as one row per slot and the inventory as one row per item. Each
 * row is a clone of a hidden template button. A click does not change any state here; it fires a
 * signal with the owner, the entity id and the index. The window redraws when
 * UpdatedPlayerStateSignal fires. Construct subscribes Redraw, and Redraw reads the data that Show
 * stores, so Show has to run before that redraw path has anything to draw.
 */
using System.Collections.Generic;
using Apocalypse.GameMenu.Service;
using Apocalypse.GameMenu.Service.Storage;
using Apocalypse.Utils;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Apocalypse.GameMenu.UI.Notifications
{
    /// <summary>
    /// Shows a unit's weapon with its modification slots and the player's inventory. A click on an
    /// inventory item puts it into a free slot, a click on a slot takes its item back; the window
    /// redraws from the stored state after each change.
    /// </summary>
    public class UISelectModificationsWindow : UIWindowView<SelectModificationsWindowData>
    {
        /// <summary>
        /// Also implementing IFactory&lt;UIWindowView&gt; lets code that holds the general window
        /// factory create this window. The explicit method forwards to the typed Create.
        /// </summary>
        public new class Factory : Factory<UISelectModificationsWindow>, IFactory<UIWindowView>
        {
            UIWindowView IFactory<UIWindowView>.Create()
            {
                return Create();
            }
        }

        [SerializeField] private Text _caption;
        [SerializeField] private Button _entry;
        [SerializeField] private Transform _slotList;
        [SerializeField] private Transform _inventoryList;
        [SerializeField] private Button _upgradeButton;
        /// <summary>
        /// This text appears for any slot or inventory item that IsEmpty reports as empty.
        /// </summary>
        [SerializeField] private string _emptySlotText = "-";

        private ClickedInventorySlotSignal.Trigger _clickedInventorySlotTrigger;
        private ClickedEntitySlotSignal.Trigger _clickedEntitySlotTrigger;
        private UpgradeEntitySignal.Trigger _upgradeEntityTrigger;
        private UpdatedPlayerStateSignal _updatedPlayerStateSignal;
        private PlayerModificationsStorage _playerModificationsStorage;
        private SelectModificationsWindowData _data;
        /// <summary>
        /// Holds the clones made by AddEntry, so each Redraw can destroy the previous set before
        /// building a new one.
        /// </summary>
        private readonly List<GameObject> _entries = new List<GameObject>();

        [Inject]
        public void Construct(ClickedInventorySlotSignal.Trigger clickedInventorySlotTrigger,
            ClickedEntitySlotSignal.Trigger clickedEntitySlotTrigger, UpgradeEntitySignal.Trigger upgradeEntityTrigger,
            UpdatedPlayerStateSignal updatedPlayerStateSignal, PlayerModificationsStorage playerModificationsStorage)
        {
            _clickedInventorySlotTrigger = clickedInventorySlotTrigger;
            _clickedEntitySlotTrigger = clickedEntitySlotTrigger;
            _upgradeEntityTrigger = upgradeEntityTrigger;
            _updatedPlayerStateSignal = updatedPlayerStateSignal;
            _playerModificationsStorage = playerModificationsStorage;
            // OnDestroy removes this subscription. Without that, the signal would keep calling
            // Redraw on a destroyed window.
            _updatedPlayerStateSignal.Event += Redraw;
        }

        protected override void OnDestroy()
        {
            // The null check covers a window that is destroyed before injection ran.
            if (_updatedPlayerStateSignal != null)
            {
                _updatedPlayerStateSignal.Event -= Redraw;
            }
            base.OnDestroy();
        }

        public override void Show(SelectModificationsWindowData data)
        {
            _data = data;
            // The template stays inactive so that it never shows up as a row in the lists. Only
            // its clones are visible.
            _entry.gameObject.SetActive(false);
            // AddTo(this) ties the click subscription to this window's lifetime. The upgrade
            // request carries the same owner and entity id that Redraw uses.
            _upgradeButton.SubscribeOnClick(() => _upgradeEntityTrigger.Fire(new UpgradeEntitySignal.Data
            {
                EntityId = EntityId,
                OwnerId = _data.Owner
            })).AddTo(this);
            Redraw();
        }

        /// <summary>
        /// EntityId is the config id of the entity being modified. It is the caption text, the
        /// storage key and the id sent in every signal.
        /// </summary>
        private string EntityId => _data.EntityToModify.ConfigId;

        private void Redraw()
        {
            _caption.text = _data.Owner + ": " + EntityId;
            // The button is enabled only when storage reports that an upgrade is available for
            // this owner and entity.
            _upgradeButton.interactable = _playerModificationsStorage.IsUpgradeAvailable(_data.Owner, EntityId);

            // Old rows are destroyed and the list is cleared first, so repeated redraws don't
            // stack duplicate rows.
            foreach (var entry in _entries)
            {
                Destroy(entry);
            }
            _entries.Clear();

            // Slots are re-read from storage on every redraw, so changes show up. Inventory items
            // come from _data, which only Show sets.
            var slots = _playerModificationsStorage.GetEntity(_data.Owner, EntityId).Slots;
            for (var i = 0; i < slots.Length; i++)
            {
                // Each iteration gets its own copy of the index. A C# for loop shares i across
                // iterations, so a closure that captured i would see slots.Length after the loop
                // ends.
                var index = i;
                AddEntry(_slotList, slots[i].IsEmpty() ? _emptySlotText : slots[i].ModificatorId, () =>
                    _clickedEntitySlotTrigger.Fire(new ClickedEntitySlotSignal.Data
                    {
                        EntityToModify = EntityId,
                        SlotIndex = index,
                        EntityOwner = _data.Owner
                    }));
            }

            for (var i = 0; i < _data.InventoryItems.Count; i++)
            {
                var index = i;
                var item = _data.InventoryItems[i];
                // Inventory rows follow the same pattern as slot rows, but they send the inventory
                // signal with the item's position in InventoryItems.
                AddEntry(_inventoryList, item.IsEmpty() ? _emptySlotText : item.ItemId, () =>
                    _clickedInventorySlotTrigger.Fire(new ClickedInventorySlotSignal.Data
                    {
                        EntityToModify = EntityId,
                        InventorySlotIndex = index,
                        EntityOwner = _data.Owner
                    }));
            }
        }

        private void AddEntry(Transform list, string text, System.Action onClick)
        {
            // The clone starts inactive because the template is inactive, so it is switched on.
            // SetParent with worldPositionStays false keeps its local layout values relative to
            // the list.
            var entry = Instantiate(_entry);
            entry.gameObject.SetActive(true);
            entry.transform.SetParent(list, false);
            entry.GetComponentInChildren<Text>().text = text;
            // AddTo(entry) disposes the click subscription when Redraw destroys this clone.
            entry.SubscribeOnClick(onClick).AddTo(entry);
            _entries.Add(entry.gameObject);
        }
    }
}
