/*
 * Bundles the character-selection and game-mode data so the new lobby window receives both in one
 * object. The setters are private, so both values are fixed at construction.
 */
using Apocalypse.GameMenu.UI.Notifications;

namespace Apocalypse.GameMenu.UI
{
    public class NewLobbyWindowData
    {
        public NewLobbyWindowData(SelectCharacterWindowData characterData, SelectGameModeWindowData gameModeData)
        {
            CharacterData = characterData;
            GameModeData = gameModeData;
        }

        public SelectCharacterWindowData CharacterData { get; private set; }
        public SelectGameModeWindowData GameModeData { get; private set; }
    }
}
