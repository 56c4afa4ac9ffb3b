/*
 * Plain data for a modifications window; the empty constructor leaves all four fields null for the
 * caller to fill.
 */
using System.Collections.Generic;
using Apocalypse.Model;
using Apocalypse.Services.Network;

namespace Apocalypse.GameMenu.UI.Notifications {
  public class SelectModificationsWindowData {

    public string Owner;
    public Weapon EntityToModify;
    public SlotInEntity[] EntitySlots;
    public List<InventorySlot> InventoryItems;

    public SelectModificationsWindowData() {
      
    }
  }
}
