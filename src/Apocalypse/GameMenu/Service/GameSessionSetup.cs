/*
 * Mutable set of choices for starting a game: mode, squad, inviter, profile, core-unit flag and
 * friends in the alliance. It is the MenuStartGameSignal payload that GameStarter reads, and
 * LobbyController appends to FriendsInAliance.
 */
namespace Apocalypse.GameMenu.Service
{
    using System.Collections.Generic;
    using Apocalypse.GameMenu.UI;
    using NetClient.Models.Game;
    using Apocalypse.Services.Network;

    public class GameSessionSetup
    {
        public LegacyGameMode LegacyGameMode { get; set; }
        public string[] Units { get; set; }
        public string InvitedByFriend { get; set; }
        public PlayerProfile Profile { get; set; }
        public bool CoreUnit { get; set; }
        public List<BattlePlayerData> FriendsInAliance = new List<BattlePlayerData>();

        /// <summary>
        /// Each get builds and returns a new array of three fixed names.
        /// </summary>
        public string[] FriendList
        {
            get
            {
                string[] list = new[] { "Friend A", "Friend B", "Friend C" };
                return list;
            }
        }
    }
}
