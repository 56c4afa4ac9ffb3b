/*
 * Empty base for notification payloads. UIInviteNotification.Customize tells the two subclasses
 * apart by runtime type.
 */
using System;
using Apocalypse.Services;

namespace Apocalypse.GameMenu.UI.Notifications
{
    public class UINotificationData
    {
    }

    class UIInviteToBattleNotificationData : UINotificationData
    {
        public string WhoInvites;
        public string GameMode;
        public DateTime NotificationTime;
    }

    class UIPlayersFailedBattleNotificationData : UINotificationData {
        public string[] PlayerNames;
    }
}
