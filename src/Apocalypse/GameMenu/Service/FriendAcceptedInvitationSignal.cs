/*
 * Zenject signal raised when a friend accepts an invitation; it carries the friend's id, the game
 * mode and that friend's alliance players.
 */
using System;
using Apocalypse.Services.Network;
using Zenject;

namespace Apocalypse.GameMenu.Service
{
    public class FriendAcceptedInvitationSignal : Signal<FriendAcceptedInvitationSignal.Data>
    {
        public class Trigger : TriggerBase { }

        public class Data
        {
            public Guid FriendId;
            public string GameMode;
            public BattlePlayerData[] PlayersInAliance;
        }
    }
}
