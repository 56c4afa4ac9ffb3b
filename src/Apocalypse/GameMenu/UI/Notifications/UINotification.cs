/*
 * Base type for notification views that adds nothing to ProfiledMonoBehaviour;
 * UIInviteNotification derives from it.
 */
using Apocalypse.View.Profiler;

namespace Apocalypse.GameMenu.UI.Notifications {
    public class UINotification : ProfiledMonoBehaviour {
    }
}
