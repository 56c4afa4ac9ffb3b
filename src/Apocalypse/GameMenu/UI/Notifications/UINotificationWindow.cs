/*
 * Lists notifications in a window: Show builds a row for each invite-to-battle or failed-battle
 * notification, then wires the close button. Each row clones the entry template under the list
 * container and places an invite-notification prefab inside it, which Customize fills from that
 * notification's data. After the loop both templates are destroyed. Closing fires the close signal
 * with an empty notification array, then closes the window.
 */
using Apocalypse.GameMenu.Service;
using Apocalypse.Utils;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Apocalypse.GameMenu.UI.Notifications {
  public class UINotificationWindow: UIWindowView<UINotificationWindowData> {

    [SerializeField] private Button _closeButton;
    [SerializeField] private GameObject _notificationList;
    [SerializeField] private GameObject _notificationEntry;
    [SerializeField] private UIInviteNotification _inviteNotification;
    
    
    private CloseActiveNotificationWindowSignal.Trigger _closeActiveNotificationWindowTrigger;
    private IInstantiator _container;


    /// <summary>
    /// Zenject supplies the close trigger and the instantiator; InstantiatePrefab through the
    /// instantiator also injects the created notification's dependencies.
    /// </summary>
    [Inject]
    private void Construct(CloseActiveNotificationWindowSignal.Trigger closeActiveNotificationWindowTrigger, IInstantiator container) {
      _closeActiveNotificationWindowTrigger = closeActiveNotificationWindowTrigger;
      _container = container;
    }
    
    public override void Show(UINotificationWindowData data) {
      FillNotificationList(data.NotificationList);
      
      // AddTo(this) ties the click subscription to this window's lifetime.
      _closeButton.SubscribeOnClick(CloseNotificationWindow).AddTo(this);
    }
    
    private void CloseNotificationWindow() {
      var data = new CloseActiveNotificationWindowSignal.Data() {
        ActiveNotifications  = new UINotificationData[]{}
      };
      _closeActiveNotificationWindowTrigger.Fire(data);
      Close();
    }

    private void FillNotificationList(UINotificationData[] notificationDataList) {
      for (int i = 0; i < notificationDataList.Length; i++) {
        var notificationData = notificationDataList[i];
        // Notifications of any other type get no row.
        if (notificationData is UIInviteToBattleNotificationData) {

          var notificationEntry = Instantiate(_notificationEntry);
          // worldPositionStays false keeps the clone's local layout values when re-parented under
          // the list.
          notificationEntry.transform.SetParent(_notificationList.transform, false);

          var instance = _container.InstantiatePrefab(_inviteNotification.gameObject);
          var notification = instance.GetComponent<UIInviteNotification>();
          notification.transform.SetParent(notificationEntry.transform, false);

          notification.Customize(notificationData);

        }

        // Failed-battle notifications use the same invite notification prefab, which receives the
        // data unchanged.
        if (notificationData is UIPlayersFailedBattleNotificationData) {
          var notificationEntry = Instantiate(_notificationEntry);
          notificationEntry.transform.SetParent(_notificationList.transform, false);
          
          var instance = _container.InstantiatePrefab(_inviteNotification.gameObject);
          var notification = instance.GetComponent<UIInviteNotification>();
          notification.transform.SetParent(notificationEntry.transform, false);

          notification.Customize(notificationData);
        }
      }
      // The templates are destroyed only after the loop, since every row is cloned from them.
      Destroy(_notificationEntry.gameObject);
      Destroy(_inviteNotification.gameObject);
      
    }

    /// <summary>
    /// Lets the window be created through IFactory&lt;UIWindowView&gt; by forwarding to the typed
    /// Create.
    /// </summary>
    public class Factory : Factory<UINotificationWindow>, IFactory<UIWindowView> {
      UIWindowView IFactory<UIWindowView>.Create() {
        return base.Create();
      }
    }

  }
}
