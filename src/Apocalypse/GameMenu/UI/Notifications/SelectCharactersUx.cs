/*
 * Keeps exactly two units selected in the character selection window, reading and writing
 * selection only through the window passed to Initialize, which must run first.
 * SelectPredefinedUnitCount drops locked selections, then adds from the start of the list or
 * removes from its end until two remain. Clicking a unit's text or checkbox toggles that unit.
 * Selecting a third unit first unselects the window's SelectedUnitEntry. Unselecting below two is
 * refused and only shows the unit.
 */
using System.Collections.Generic;
using System.Linq;

namespace Apocalypse.GameMenu.UI.Notifications {
  public class SelectCharactersUx: ISelectCharactersUx {

    private const int PredefinedSelectedUnitCount = 2;
    
    private UISelectCharactersWindow _window;
    /// <summary>
    /// Read through the window on every access, so it always reflects the window's current list.
    /// </summary>
    private List<UnitEntry> AllUnitEntries => _window.AllUnitEntries;

    public void Initialize(UISelectCharactersWindow uiSelectCharactersWindow) {
      _window = uiSelectCharactersWindow;
    }

    public void SelectPredefinedUnitCount() {
      UnselectLockedUnits();

      int selectedCharactersCount = AllUnitEntries.Count(IsSelected);
      if (selectedCharactersCount == PredefinedSelectedUnitCount) {
        return;
      }

      // Example: with 0 selected, neededCount is 2 and the first two unselected entries get
      // selected; with 3 selected it is -1 and the last selected entry is unselected.
      int neededCount = PredefinedSelectedUnitCount - selectedCharactersCount;
      if (neededCount > 0) {
        for (var i = 0; i < AllUnitEntries.Count; i++) {
          var unitEntry = AllUnitEntries[i];

          if (neededCount == 0) {
            break;
          }

          if (!IsSelected(unitEntry)) {
            SetSelected(unitEntry, true);
            neededCount--;
          }
        }
      }
      else {
        for (int i = AllUnitEntries.Count - 1; i >= 0; i--) {
          var unitEntry = AllUnitEntries[i];

          if (neededCount == 0) {
            break;
          }

          if (IsSelected(unitEntry)) {
            SetSelected(unitEntry, false);
            neededCount++;
          }
        }
      }
    }

    public void ClickUnitText(UnitEntry unitEntry) {
      bool isToSelect = !IsSelected(unitEntry);
      SetSelectedByClick(unitEntry, isToSelect);
    }

    public void ClickCheckbox(UnitEntry unitEntry) {
      bool isToSelect = !IsSelected(unitEntry);
      SetSelectedByClick(unitEntry, isToSelect);
    }

    private void UnselectLockedUnits() {
      // Entries with a non-null LockedReason are unselected, so locked units never count toward
      // the two.
      IEnumerable<UnitEntry> allSelectedEntries = AllUnitEntries.Where(IsSelected);
      foreach(UnitEntry entry in allSelectedEntries) {
        if (entry.LockedReason != null) {
          SetSelected(entry, false);
        }
      }
    }

    private void SetSelectedByClick(UnitEntry unitEntry, bool isToSelect) {
      int selectedCount = AllUnitEntries.Count(IsSelected);

      if (isToSelect) {
        // Example: two are selected and a third is clicked, giving 2+1 > 2, so the window's
        // SelectedUnitEntry is unselected first and the count stays at two.
        if (selectedCount + 1 > PredefinedSelectedUnitCount) {
          SetSelected(_window.SelectedUnitEntry, false);
        }
      }
      else {
        // Example: two are selected and one of them is clicked, giving 2-1 < 2, so it stays
        // selected and is only shown.
        if ((selectedCount - 1 < PredefinedSelectedUnitCount) && IsSelected(unitEntry)) {
          ShowCurrentUnit(unitEntry);
          return;
        }
      }

      SetSelected(unitEntry, isToSelect);

      if (isToSelect) {
        ShowCurrentUnit(unitEntry);
      }
    }

    private bool IsSelected(UnitEntry unitEntry) {
      return _window.GetIfSelected(unitEntry);
    }

    private void SetSelected(UnitEntry unitEntry, bool isToSelect) {
      _window.SetSelected(unitEntry.GameObject, isToSelect);
    }

    private void ShowCurrentUnit(UnitEntry unitEntry) {
      _window.ShowCurrentUnit(unitEntry);
    }
  }
}
