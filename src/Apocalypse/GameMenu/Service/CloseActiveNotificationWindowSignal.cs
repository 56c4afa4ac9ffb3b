/*
 * Zenject signal for closing the active notification window; its struct payload carries the array
 * of currently active notifications.
 */
using Apocalypse.GameMenu.UI.Notifications;
using Zenject;

namespace Apocalypse.GameMenu.Service
{
    public class CloseActiveNotificationWindowSignal : Signal<CloseActiveNotificationWindowSignal.Data>
    {
        public class Trigger : TriggerBase { }

        public struct Data
        {
            public UINotificationData[] ActiveNotifications { get; set; }
        }
    }
}
