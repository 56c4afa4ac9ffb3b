/*
 * Zenject signal carrying the lobby's current list of friends in the alliance, as fired by
 * LobbyController.
 */
namespace Apocalypse.GameMenu.Service
{
    using System.Collections.Generic;
    using Apocalypse.Services.Network;
    using Zenject;

    public class UpdateFriendAlianceInLobbySignal : Signal<UpdateFriendAlianceInLobbySignal.Data>
    {
        public class Trigger : TriggerBase { }

        public class Data
        {
            public List<BattlePlayerData> FriendsInAliance { get; set; }
        }
    }
}
