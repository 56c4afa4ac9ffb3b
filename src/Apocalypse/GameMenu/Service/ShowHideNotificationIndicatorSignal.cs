/*
 * Zenject signal to show or hide the notification indicator; it carries the new notification and
 * the show flag.
 */
using Apocalypse.GameMenu.UI.Notifications;
using Zenject;

namespace Apocalypse.GameMenu.Service
{
    public class ShowHideNotificationIndicatorSignal : Signal<ShowHideNotificationIndicatorSignal.Data>
    {
        public class Trigger : TriggerBase { }

        public struct Data
        {
            public UINotificationData NewNotificationData { get; set; }
            public bool IsToShow;
        }
    }
}
