/*
 * Opens UI windows built by factories chosen from the type of the window data. A modal window
 * closes the previous active one, becomes active and has its data saved for reopening. A popup is
 * only added on top. Both go under the canvas child named Windows, bring that container and the
 * notification button to the front, and report the screen name.
 */
using System;
using Apocalypse.GameMenu.UI;
using Apocalypse.GameMenu.UI.Notifications;
using Apocalypse.Reports;
using Apocalypse.View;
using UnityEngine;

using Zenject;

namespace Apocalypse.Services.UI
{
    /// <summary>
    /// Сервис управления окнами пользовательского интерфейса
    /// </summary>
    public class WindowManager
    {
        private readonly GameObject _uiWindows;
        private readonly UINotificationButton _uiNotificationButton;

        private UIWindowView _activeWindow;
        private readonly IUIWindowFactories _uiWindowFactories;
        private readonly IBusinessEventReporter _reporter;

        public WindowManager(Canvas canvas, UINotificationButton uiNotificationButton, IUIWindowFactories uiWindowFactories, IBusinessEventReporter reporter)
        {
            // The canvas must have a direct child named Windows; otherwise the lookup returns null
            // and this line throws.
            _uiWindows = canvas.transform.FindChild("Windows").gameObject;
            _uiNotificationButton = uiNotificationButton;
            _uiWindowFactories = uiWindowFactories;
            _reporter = reporter;
        }

        public void ShowModalWindow<T>(T windowData, bool reparent = true, Action onGoBackAction = null)
        {
            if (_activeWindow != null)
                _activeWindow.Close();

            // The factory is chosen by windowData's runtime type, not by T. A call with T inferred
            // as object, as in TempShowLastModalWindow, therefore still finds the right factory.
            var factory = _uiWindowFactories.GetFactory(windowData.GetType());
            var container = factory.Create();

            if (reparent)
            {
                // Passing false keeps the window's local layout values instead of preserving its
                // world position.
                container.transform.SetParent(_uiWindows.transform, false);
            }

            OrderUIElements();

            container.TempShow(windowData, onGoBackAction);
            SetActiveWindow(container);

            // Only modal windows are recorded here; popups never change what
            // TempGetCurrentActiveWindowData returns.
            _tempLastActiveWindowData = new TempWindowData
            {
                WindowData = windowData,
                OnGoBack = onGoBackAction
            };

            if (container is UINewLobbyWindow)
            {
                _reporter.ReportUserScreen("Game Lobby");
            }
            else if (container is UISelectCharactersWindow)
            {
                _reporter.ReportUserScreen("Character Select");
            }
            else
            {
                _reporter.ReportUserScreen(container.GetType().Name);
            }
        }

        public void ShowPopupWindow<T>(T windowData, bool reparent = true, Action onGoBackAction = null)
        {
            var factory = _uiWindowFactories.GetFactory(windowData.GetType());
            var uiWindow = factory.Create();

            if (reparent)
            {
                uiWindow.transform.SetParent(_uiWindows.transform, false);
            }

            OrderUIElements();

            uiWindow.TempShow(windowData, onGoBackAction);

            _reporter.ReportUserScreen(uiWindow.GetType().Name);
        }

        private void OrderUIElements()
        {
            // Moving the Windows container and then the notification button to the end of the
            // sibling list draws them above the canvas's other children, with the button over
            // every window.
            _uiWindows.transform.SetAsLastSibling();

            if (_uiNotificationButton != null)
            {
                _uiNotificationButton.transform.SetAsLastSibling();
            }
        }

        private void SetActiveWindow(UIWindowView newWindow)
        {
            _activeWindow = newWindow;
        }

        private TempWindowData _tempLastActiveWindowData;

        public object TempGetCurrentActiveWindowData()
        {
            return _tempLastActiveWindowData;
        }

        /// <summary>
        /// Expects an object obtained from TempGetCurrentActiveWindowData. It builds a fresh window
        /// instance, closes the current active one and reports the screen again.
        /// </summary>
        public void TempShowLastModalWindow(object savedWindowData)
        {
            var tempData = (TempWindowData) savedWindowData;
            ShowModalWindow(tempData.WindowData, true, tempData.OnGoBack);
        }

        private class TempWindowData
        {
            public Action OnGoBack { get; set; }

            public object WindowData { get; set; }
        }
    }
}
