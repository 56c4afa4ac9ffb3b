/*
 * Carries the notifications that UINotificationWindow.Show turns into rows.
 */
namespace Apocalypse.GameMenu.UI.Notifications {
  public class UINotificationWindowData {
    public UINotificationData[] NotificationList { get; set; }
  }
}
