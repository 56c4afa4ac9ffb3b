/*
 * Keeps the list of pending menu notifications and uses it to drive the notification indicator and
 * window through signals. An incoming invitation or failed-start signal appends a notification
 * object and fires the indicator trigger with IsToShow true and the new item. A click on the
 * indicator hides it and fires the window trigger with a copy of the list. When the window closes,
 * the list is replaced by the array the close signal carries, and the indicator stays visible only
 * if that array is non-empty. The constructor subscribes all four handlers and Dispose removes
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.GameMenu.UI.Notifications;
using Apocalypse.Signals;
using Apocalypse.TempCode;
using UnityEngine;

namespace Apocalypse.GameMenu.Service
{
    public class NotificationManager : IDisposable
    {
        private readonly ReceivedInvitationSignal _receivedInvitationSignal;
        private readonly ShowHideNotificationIndicatorSignal.Trigger _showNotificationIndicatorTrigger;
        private readonly ShowActiveNotificationWindowSignal.Trigger _showNotificationWindowTrigger;
        private readonly CloseActiveNotificationWindowSignal _closeActiveNotificationWindow;
        private readonly ShowPlayersFailedToStartSignal _showPlayersFailedToStartSignal;
        private readonly OnClickNotificationSignal _onClickNotificationSignal;

        /// <summary>
        /// Holds notifications in arrival order. It is not readonly because
        /// OnCloseNotificationWindow swaps in a whole new list built from what the window hands
        /// back.
        /// </summary>
        private List<UINotificationData> _activeNotifications;

        public NotificationManager(ReceivedInvitationSignal receivedInvitationSignal, ShowHideNotificationIndicatorSignal.Trigger showNotificationIndicatorTrigger,
            OnClickNotificationSignal onClickNotificationSignal,
            ShowActiveNotificationWindowSignal.Trigger showNotificationWindowTrigger,
            CloseActiveNotificationWindowSignal closeActiveNotificationWindow, ShowPlayersFailedToStartSignal showPlayersFailedToStartSignal)
        {
            _receivedInvitationSignal = receivedInvitationSignal;
            _showNotificationIndicatorTrigger = showNotificationIndicatorTrigger;
            _onClickNotificationSignal = onClickNotificationSignal;
            _showNotificationWindowTrigger = showNotificationWindowTrigger;
            _closeActiveNotificationWindow = closeActiveNotificationWindow;
            _showPlayersFailedToStartSignal = showPlayersFailedToStartSignal;

            _activeNotifications = new List<UINotificationData>();

            // Subscribing here means signals fired before this object is constructed are not
            // recorded.
            _receivedInvitationSignal.Event += OnReceivedInvitation;
            _onClickNotificationSignal.Event += OnClickNotification;
            _closeActiveNotificationWindow.Event += OnCloseNotificationWindow;
            _showPlayersFailedToStartSignal.Event += OnShowPlayersFailedToStart;
        }

        public void Dispose()
        {
            _receivedInvitationSignal.Event -= OnReceivedInvitation;
            _onClickNotificationSignal.Event -= OnClickNotification;
            _closeActiveNotificationWindow.Event -= OnCloseNotificationWindow;
            _showPlayersFailedToStartSignal.Event -= OnShowPlayersFailedToStart;
        }

        private void OnShowPlayersFailedToStart(ShowPlayersFailedToStartSignal.Data showFailToStartPlayersData)
        {
            // The player names are passed through as the signal gives them, with no formatting,
            // unlike the inviter id in OnReceivedInvitation.
            UIPlayersFailedBattleNotificationData newNotification = new UIPlayersFailedBattleNotificationData
            {
                PlayerNames = showFailToStartPlayersData.Players
            };

            _activeNotifications.Add(newNotification);

            ShowHideNotificationIndicatorSignal.Data showHideData = new ShowHideNotificationIndicatorSignal.Data
            {
                NewNotificationData = newNotification,
                IsToShow = true
            };
            // The new item is sent with the indicator event so the indicator can present it
            // without reading the list.
            _showNotificationIndicatorTrigger.Fire(showHideData);
        }

        private void OnReceivedInvitation(ReceivedInvitationSignal.Data receivedInvitation)
        {
            // DateTime.ToLocalTime treats an Unspecified kind as UTC and leaves a Local kind
            // unchanged, so the stored time is always in the device's local zone.
            DateTime localTime = receivedInvitation.NotificationTime.ToLocalTime();
            UIInviteToBattleNotificationData newNotification = new UIInviteToBattleNotificationData
            {
                WhoInvites = TempPlayerUtils.FormatId(receivedInvitation.WhoInvites),
                GameMode = receivedInvitation.GameMode,
                NotificationTime = localTime
            };

            _activeNotifications.Add(newNotification);

            ShowHideNotificationIndicatorSignal.Data showHideData = new ShowHideNotificationIndicatorSignal.Data
            {
                NewNotificationData = newNotification,
                IsToShow = true
            };
            _showNotificationIndicatorTrigger.Fire(showHideData);
        }

        private void OnClickNotification()
        {
            // NewNotificationData is left at its default, because hiding the indicator needs no
            // item.
            ShowHideNotificationIndicatorSignal.Data showHideData = new ShowHideNotificationIndicatorSignal.Data
            {
                IsToShow = false
            };
            _showNotificationIndicatorTrigger.Fire(showHideData);

            // ToArray gives the window a snapshot. Notifications added while the window is open go
            // into the list but not into the array already sent.
            ShowActiveNotificationWindowSignal.Data showActiveNotificationData = new ShowActiveNotificationWindowSignal.Data
            {
                ActiveNotifications = _activeNotifications.ToArray()
            };
            _showNotificationWindowTrigger.Fire(showActiveNotificationData);
        }

        private void OnCloseNotificationWindow(CloseActiveNotificationWindowSignal.Data data)
        {
            // The window's returned array becomes the new list, so items the window removed are
            // dropped here as well. ToList copies the array, so later changes to the array do not
            // reach the list.
            _activeNotifications = data.ActiveNotifications.ToList();
            // The count decides visibility. For example, 2 remaining items keep the indicator
            // shown, and 0 items hide it.
            ShowHideNotificationIndicatorSignal.Data showHideData = new ShowHideNotificationIndicatorSignal.Data
            {
                IsToShow = _activeNotifications.Count > 0
            };
            _showNotificationIndicatorTrigger.Fire(showHideData);
        }
    }
}
