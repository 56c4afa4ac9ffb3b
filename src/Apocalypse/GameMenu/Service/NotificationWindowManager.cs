/*
 * Opens the notification list as a modal window and brings back the previously active window when
 * the list is closed. Before showing the list, the handler saves the window manager's current
 * active-window data, and the close handler passes that saved data back to the window manager.
 * NotificationManager also listens to the same close signal and rebuilds its list from that
 * signal's data. The constructor subscribes both handlers and Dispose removes them.
 */
using System;
using Apocalypse.GameMenu.UI.Notifications;
using Apocalypse.Services.UI;
using Apocalypse.Signals;
using UnityEngine;

namespace Apocalypse.GameMenu.Service
{
    public class NotificationWindowManager : IDisposable
    {
        private readonly WindowManager _windowManager;
        private readonly ShowActiveNotificationWindowSignal _showActiveNotificationWindowSignal;
        private readonly CloseActiveNotificationWindowSignal _closeActiveNotificationWindowSignal;

        /// <summary>
        /// This is null until the first show, and each later show overwrites it.
        /// </summary>
        private object _lastActiveWinodwData;

        public NotificationWindowManager(WindowManager windowManager, ShowActiveNotificationWindowSignal showActiveNotificationWindowSignal
            , CloseActiveNotificationWindowSignal closeActiveNotificationWindowSignal)
        {
            _windowManager = windowManager;
            _showActiveNotificationWindowSignal = showActiveNotificationWindowSignal;
            _closeActiveNotificationWindowSignal = closeActiveNotificationWindowSignal;

            _showActiveNotificationWindowSignal.Event += ShowActiveNotificationWindow;
            _closeActiveNotificationWindowSignal.Event += OnCloseActiveNotificationWindow;
        }

        public void Dispose()
        {
            _showActiveNotificationWindowSignal.Event -= ShowActiveNotificationWindow;
            _closeActiveNotificationWindowSignal.Event -= OnCloseActiveNotificationWindow;
        }

        private void ShowActiveNotificationWindow(ShowActiveNotificationWindowSignal.Data data)
        {
            // The capture must happen before ShowModalWindow, so that it records the window being
            // covered rather than the notification window itself.
            _lastActiveWinodwData = _windowManager.TempGetCurrentActiveWindowData();
            var windowData = new UINotificationWindowData
            {
                NotificationList = data.ActiveNotifications
            };
            _windowManager.ShowModalWindow(windowData);
        }

        private void OnCloseActiveNotificationWindow(CloseActiveNotificationWindowSignal.Data data)
        {
            // The close data is ignored. Whatever the last show captured is passed on, which is
            // null if no show came first.
            _windowManager.TempShowLastModalWindow(_lastActiveWinodwData);
        }
    }
}
