/*
 * Zenject signal for an incoming battle invitation: the game mode, the notification time and the
 * inviter's id.
 */
using System;
using Zenject;

namespace Apocalypse.GameMenu.Service
{
    public class ReceivedInvitationSignal : Signal<ReceivedInvitationSignal.Data>
    {
        public class Trigger : TriggerBase { }

        public class Data
        {
            public string GameMode;
            public DateTime NotificationTime;
            public Guid WhoInvites ;
        }
    }
}
