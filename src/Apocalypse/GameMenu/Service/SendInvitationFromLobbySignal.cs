/*
 * Zenject signal asking to invite a friend by id to a given game mode.
 */
using System;
using Zenject;

namespace Apocalypse.GameMenu.Service
{
    public class SendInvitationFromLobbySignal : Signal<SendInvitationFromLobbySignal.Data>
    {
        public class Trigger : TriggerBase { }

        public class Data
        {
            public Guid FriendId;
            public string GameMode; 
        }
    }
}
