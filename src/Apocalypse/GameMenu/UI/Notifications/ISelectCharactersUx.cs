/*
 * Declares the input handling for the character selection window: it is initialised with the
 * window, then reacts to unit text clicks, checkbox clicks and selection of a predefined unit
 * count.
 */
namespace Apocalypse.GameMenu.UI.Notifications
{
    public interface ISelectCharactersUx
    {
        void Initialize(UISelectCharactersWindow uiSelectCharactersWindow);
        
        void ClickUnitText(UnitEntry unitEntry);

        void SelectPredefinedUnitCount();

        void ClickCheckbox(UnitEntry unitEntry);
    }
}
