/*
 * Routes log output to both the engine console and an in-game debug panel. Static Write, Warning
 * and Error are the entry points. Console warnings and errors are caught from
 * Application.logMessageReceived and copied to the panel with their stack traces. Unhandled
 * exceptions from any thread are queued under a lock and replayed through the engine log on the
 * next Update, which then feeds them to the panel. Panel writes are deferred to the next frame.
 * The constructor stores debug settings in a static field, so the latest instance's settings apply
 * to every static call.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Utils;
using UniRx;
using UnityEngine;
using Zenject;

namespace Apocalypse
{
    public class GameLog : IDisposable
    {
        public enum Category
        {
            System,
            Warning,
            Error,
            Social,
            Network,
            Player,
            PlayerAll,
            Command,
            Matchmaking,
            Floats,
        }
        /// <summary>
        /// Optional, so it stays null when no settings are bound. In that case only the Player
        /// category is enabled on a locked panel.
        /// </summary>
        private static Apocalypse.Setup.Settings.DebugSettings _settings;

        private readonly object _exceptionLock = new object();
        /// <summary>
        /// Holds exception objects, which need not derive from Exception, until the next Update
        /// logs them.
        /// </summary>
        private readonly List<object> _exceptions = new List<object>();

        private readonly CompositeDisposable _disposables;

        public GameLog([InjectOptional] Apocalypse.Setup.Settings.DebugSettings settings)
        {
            _settings = settings;
            _disposables = new CompositeDisposable();
            Observable.EveryUpdate().Subscribe(_ => CheckExceptionsOnUpdate()).AddTo(_disposables);

            Application.logMessageReceived += ApplicationOnLogMessageReceived;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;
        }

        public void Dispose()
        {
            _disposables.Dispose();

            AppDomain.CurrentDomain.UnhandledException -= CurrentDomainOnUnhandledException;
            Application.logMessageReceived -= ApplicationOnLogMessageReceived;
        }

        private void CheckExceptionsOnUpdate()
        {
            // This count check runs without the lock, so frames with nothing queued skip locking.
            if (_exceptions.Count > 0)
            {
                lock (_exceptionLock)
                {
                    for (int i = 0; i < _exceptions.Count; i++)
                    {
                        var exception = _exceptions[i];
                        if (exception is Exception)
                        {
                            Debug.LogException((Exception)exception);
                        }
                        else
                        {
                            Debug.LogError(exception);
                        }
                    }
                    // Cleared while the lock is still held, so no exception can be added between
                    // the loop and the clear and then disappear unlogged.
                    _exceptions.Clear();
                }
            }
        }

        private void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs eventArgs)
        {
            lock (_exceptionLock)
            {
                _exceptions.Add(eventArgs.ExceptionObject);
            }
        }

        public static void Warning(object message)
        {
            Debug.LogWarning(message);
        }

        public static void Error(object message)
        {
            Debug.LogError(message);
        }

        /// <summary>
        /// Without a group, the message goes to the console and the timestamped text goes to the
        /// panel. The console echo arrives as LogType.Log, which the log handler ignores, so the
        /// panel gets one entry. With a group, nothing reaches the console, and the message is
        /// returned without a timestamp and logged under the group.
        /// </summary>
        public static string Write(Category category, object message, string groupAll = null)
        {
            if (groupAll == null)
            {
                Debug.Log(message);
            }

            return ShowOnLogPanel(GetTimeString(), category, message, null, groupAll);
        }

        /// <summary>
        /// Removal is deferred to the next frame, like panel writes.
        /// </summary>
        public static void Remove(string message)
                {
                    Observable.NextFrame()
                              .ProfiledSubscribe(_ =>
                                                 {
                                                     DebugPanelViewport.RemoveField(message);
                                                     DebugPanel.Break(message);
                                                 },
                                                 $"{nameof(GameLog)}.RemoveMessage");
                }

        private static void ApplicationOnLogMessageReceived(string logString, string stackTrace, LogType type)
        {
            switch (type)
            {
            // Errors, asserts and exceptions all go to the Error category. Plain logs are skipped
            // because Write already puts them on the panel.
            case LogType.Error:
            case LogType.Assert:
            case LogType.Exception:
                RegisterError(logString, stackTrace);
                break;
            case LogType.Warning:
                RegisterWarning(logString, stackTrace);
                break;
            case LogType.Log:
                break;
            }
        }

        private static void RegisterWarning(object message, string stackTrace)
        {
            ShowOnLogPanel(GetTimeString(), Category.Warning, message, stackTrace);
        }

        private static void RegisterError(object message, string stackTrace)
        {
            // The stack trace is appended to the message text and also passed on separately.
            string output = message + stackTrace;
            ShowOnLogPanel(GetTimeString(), Category.Error, output, stackTrace);
        }

        private static string ShowOnLogPanel(string caption, Category category, object message, string stackTrace, string groupAll = null)
        {
            // Example: caption "14:03:09:1234" and message "hit" give "14:03:09:1234 hit". With a
            // group, the message is used as it is.
            string messageToOutput = groupAll == null ? caption + " " + message : message.ToString();

            Observable.NextFrame().ProfiledSubscribe(_ =>
                                                      {
                                                          WriteOnLogPanel(category, stackTrace, messageToOutput, groupAll);

                                                          // While the panel's UI lock is on, each write resets
                                                          // the visible categories to Player, plus System when
                                                          // the debug settings enable the system panel.
                                                          if (DebugPanelViewport.main.uiLock)
                                                          {
                                                              if ( _settings != null && _settings.IsDebugSettingsEnabled && _settings.GetIsToShowSystemDebugPanel() )
                                                              {
                                                                  EnableOnlyCategories(Category.System, Category.Player);
                                                              }
                                                              else
                                                              {
                                                                  EnableOnlyCategories(Category.Player);
                                                              }
                                                          }
                                                      }, $"{nameof(GameLog)}.{nameof(ShowOnLogPanel)}");
            return messageToOutput;
        }

        private static void WriteOnLogPanel(Category category, string stackTrace, string message, string groupAll)
        {
            if (string.IsNullOrEmpty(stackTrace))
            {
                // With a group, the group string goes first and the message comes after the
                // category. Without one, the message goes first.
                if (groupAll != null) DebugPanel.Log(groupAll, category.ToString(), message);
                else                  DebugPanel.Log(message, category.ToString(), string.Empty);
            }
            else
            {
                if (groupAll != null) DebugPanel.Log(groupAll, category.ToString(), stackTrace, message);
                else                  DebugPanel.Log(message, category.ToString(), stackTrace, string.Empty);
            }
        }

        private static void EnableOnlyCategories(params Category[] categories)
        {
            // All categories are turned off first, so only the ones passed in end up visible.
            DebugPanel.TurnAll(false);
            for (int i = 0; i < categories.Length; i++)
            {
                var category = categories[i];
                DebugPanel.main.categories[category.ToString()] = true;
            }
        }

        private static string GetTimeString()
        {
            DateTime time = DateTime.UtcNow;
            // Ticks count 100-nanosecond units, so the remainder is the fraction of the current
            // second in ticks. Dividing by 1000 gives tenths of a millisecond, from 0 to 9999, so
            // a remainder of 1234567 prints as 1234.
            long rest = time.Ticks % 10000000;

            return string.Format("{0:00}:{1:00}:{2:00}:{3:0000}", time.Hour, time.Minute, time.Second, rest / 1000);
        }
    }
}
