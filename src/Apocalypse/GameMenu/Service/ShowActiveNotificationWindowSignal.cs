/*
 * Zenject signal to show the active notification window; its struct payload carries the active
 * notifications.
 */
using Apocalypse.GameMenu.UI.Notifications;
using Zenject;

namespace Apocalypse.GameMenu.Service
{
    public class ShowActiveNotificationWindowSignal : Signal<ShowActiveNotificationWindowSignal.Data>
    {
        public class Trigger : TriggerBase { }

        public struct Data
        {
            public UINotificationData[] ActiveNotifications { get; set; }
        }
    }
}
