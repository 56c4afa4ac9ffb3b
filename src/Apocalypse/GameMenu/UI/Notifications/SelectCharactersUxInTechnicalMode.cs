/*
 * Selection with no count limit: a text click only shows the unit, a checkbox click toggles it
 * freely and shows it once selected, and SelectPredefinedUnitCount changes nothing.
 */
namespace Apocalypse.GameMenu.UI.Notifications {
  public class SelectCharactersUxInTechnicalMode: ISelectCharactersUx {

    private UISelectCharactersWindow _window;

    public void Initialize(UISelectCharactersWindow uiSelectCharactersWindow) {
      _window = uiSelectCharactersWindow;
    }

    public void SelectPredefinedUnitCount() {
      //do nothing
    }

    public void ClickUnitText(UnitEntry unitEntry) {
      _window.ShowCurrentUnit(unitEntry);
    }

    public void ClickCheckbox(UnitEntry unitEntry) {
      bool isToSelect = !_window.GetIfSelected(unitEntry);

      _window.SetSelected(unitEntry.GameObject, isToSelect);

      if (isToSelect) {
        _window.ShowCurrentUnit(unitEntry);
      }
    }
  }
}
