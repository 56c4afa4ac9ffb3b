/*
 * Zenject signal with no parameters, fired when a notification is clicked.
 */
using Zenject;
namespace Apocalypse.Signals
{
    public class OnClickNotificationSignal : Signal
    {
        public class Trigger : TriggerBase {}
    }
}
