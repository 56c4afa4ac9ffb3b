/*
 * Data passed to UILobbyWindow.Show: the team name it displays and the game mode that sets the
 * number of squad slots.
 */
using Apocalypse.GameMenu.Service;
using GameMenu.UI;
using Zenject;

namespace Apocalypse.GameMenu.UI.Notifications
{
    public class UILobbyWindowData
    {
        public string[] FriendIdList { get; set; }
        public string PlayerTeamName { set; get;}
        public LegacyGameMode LegacyGameMode { set; get;}
    }
}
