/*
 * Fans analytics events out to every registered IBusinessEventSender and shapes each call for the
 * sender's type. The constructor subscribes to scene-change and dispose signals. Scene changes
 * become screen or battle-load events, and the disposal of a PlayerUnitManager records how many
 * functional human units remained. AmplitudeAnalyticsAdapter senders get meta events whole, with
 * their ReportOptions, while other senders get a flat category such as "Meta 2x2" or "Meta Bots",
 * an action and a label; the SkipAmplitude variants leave Amplitude out. Dispose detaches the
 * handlers, reports the quit and then ends the session on each sender.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Bootstrap;
using Apocalypse.GameMenu.UI;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Utils;
using Apocalypse.Services;
using Apocalypse.Services.Network;
using Apocalypse.Signals;
using Apocalypse.View.Entity;
using Apocalypse.View.Utils;

namespace Apocalypse.Reports
{

    public class BusinessEventReporter : IBusinessEventReporter, IDisposable
    {

        private readonly List<IBusinessEventSender> _senders;

        private readonly SceneChangedSignal _sceneChangedSignal;
        private readonly NotifyOnDisposeSignal _notifyOnDisposeSignal;
        private readonly GameSessionData _sessionData;
        private readonly IPlayerIdentifier _playerIdentifier;
        /// <summary>
        /// Functional human units counted when the PlayerUnitManager was last disposed. It stays 0
        /// until then and is sent as the value of a quit from the Battle scene.
        /// </summary>
        private int _lastRemainedUnitCount;

        public BusinessEventReporter(List<IBusinessEventSender> senders, SceneChangedSignal sceneChangedSignal,
            NotifyOnDisposeSignal notifyOnDisposeSignal, GameSessionData sessionData, IPlayerIdentifier playerIdentifier)
        {

            _senders = senders;
            _sceneChangedSignal = sceneChangedSignal;
            _notifyOnDisposeSignal = notifyOnDisposeSignal;
            _sessionData = sessionData;
            _playerIdentifier = playerIdentifier;

            // These handlers stay attached until Dispose runs, so signals keep producing reports
            // until then.
            _sceneChangedSignal.Event += OnSceneChangedSignal;
            _notifyOnDisposeSignal.Event += OnNotifyOnDisposeSignal;
        }

        public void Dispose()
        {
            _sceneChangedSignal.Event -= OnSceneChangedSignal;
            _notifyOnDisposeSignal.Event -= OnNotifyOnDisposeSignal;

            // The quit event is tagged with the scene active at shutdown. Only a quit from Battle
            // carries the remaining unit count and an extra BattleInterrupt meta event.
            Scene activeScene = SceneLoader.GetActiveScene();
            if (activeScene == Scene.Battle) {
                ReportEvent(eventAction: "[System] Quit Game", eventLabel: activeScene.ToString(), value: _lastRemainedUnitCount, isHighLevel: true);
                ReportMetaEvent("BattleInterrupt");
            } else {
                ReportEvent(eventAction: "[System] Quit Game", eventLabel: activeScene.ToString(), value: 0, isHighLevel: true);
            }

            // SendEndSession is called only after the quit events above have been handed to every
            // sender.
            for (int i = 0; i < _senders.Count; i++)
            {
                IBusinessEventSender sender = _senders[i];
                sender.SendEndSession();
            }
        }

        private void OnNotifyOnDisposeSignal(NotifyOnDisposeSignal.Data data)
        {
            // Other disposed objects are ignored. The count covers human units whose IsFunctional
            // is true, e.g. three human units with one non-functional store 2.
            if (data.Object is PlayerUnitManager) {
                var playerUnitManager = (PlayerUnitManager) data.Object;
                _lastRemainedUnitCount = playerUnitManager
                    .GetPlayerUnits(x => x is HumanUnit && x.IsFunctional.Value)
                    .Count();
            }
        }

        private void OnSceneChangedSignal(SceneChangedSignal.Data data)
        {
            // Lobby and Battle produce no screen event; Battle instead triggers a meta event that
            // carries the game mode and the squad.
            if (data.Scene != Scene.GameLobby && data.Scene != Scene.Battle) {
                ReportUserScreen(data.Scene.ToString());
            }

            if (data.Scene == Scene.Battle) {
                ReportMetaEventAndSquad("Battle loaded");
            }
        }

        public void ReportUserId() {
            for (int i = 0; i < _senders.Count; i++)
            {
                IBusinessEventSender sender = _senders[i];
                sender.SendUserId(_playerIdentifier.PlayerId.ToString(), _playerIdentifier.Profile.Name);
            }
        }

        public void ReportUserScreen(string screen)
        {
            for (int i = 0; i < _senders.Count; i++)
            {
                IBusinessEventSender sender = _senders[i];
                // Amplitude senders get the screen name with a "[Screen] " prefix; every other
                // sender gets the bare name.
                if (sender is AmplitudeAnalyticsAdapter) {
                    sender.SendUserScreen("[Screen] " + screen);
                } else {
                    sender.SendUserScreen(screen);
                }
            }
        }

        /// <summary>
        /// Shorthand that sends the event with empty ReportOptions to every sender.
        /// </summary>
        public void ReportEvent(string businessEvent)
        {
            ReportEvent(businessEvent, new ReportOptions());
        }

        public void ReportEvent(string businessEvent, ReportOptions reportOptions)
        {
            for (int i = 0; i < _senders.Count; i++)
            {
                IBusinessEventSender sender = _senders[i];
                sender.SendBusinessEvent(businessEvent, reportOptions);
            }
        }

        public void ReportEvent(string eventAction, string eventLabel, int value, bool isHighLevel)
        {
            // Events with isHighLevel false are dropped for all senders.
            if (isHighLevel) {
                for (int i = 0; i < _senders.Count; i++)
                {
                    IBusinessEventSender sender = _senders[i];
                    sender.SendBusinessEvent(eventAction, eventLabel, value);
                }
            }
        }

        public void ReportMetaEventAndSquad(string eventAction)
        {
            // Nothing is reported while DebugData.IsDebugCoreMode is set.
            if (DebugData.IsDebugCoreMode) {
                return;
            }

            // Building ReportSquad needs exactly one PvpPlayers entry with the local PlayerId.
            // Enumerable.Single throws otherwise, before any sender is called.
            var reportOptions = new ReportOptions(new ReportGameMode(_sessionData), new ReportSquad(_sessionData));

            for (int i = 0; i < _senders.Count; i++)
            {
                IBusinessEventSender sender = _senders[i];
                if (sender is AmplitudeAnalyticsAdapter) {
                    sender.SendBusinessEvent(eventAction, reportOptions);
                } else {
                    // For non-Amplitude senders the options are flattened. The category comes from
                    // the game mode value, which ends in "bots" when playing with bots (e.g.
                    // "Pvp2X2 bots"). The label is the local squad's unit ids formatted by
                    // Formatter.ToString.
                    var gameModeReport = reportOptions.PassParams.OfType<ReportGameMode>().SingleOrDefault();
                    if (gameModeReport == null)
                    {
                        sender.SendBusinessEvent(eventAction, reportOptions);
                    } else {
                        var localBattlePlayerData =
                            _sessionData.PvpPlayers.Single(x => x.PlayerId == _sessionData.PlayerId);

                        var unitIds = localBattlePlayerData.Units.Select(x => x.UnitId);
                        string unitsIdsString = Formatter.ToString(unitIds);
                        // Any mode without bots, 1x1 included, is sent under "Meta 2x2"; the event
                        // value is always 0.
                        if (!gameModeReport.Value.Contains("bots")) {
                            sender.SendBusinessEvent("Meta 2x2",
                                eventAction: eventAction,
                                eventLabel: unitsIdsString,
                                0);
                        } else {
                            sender.SendBusinessEvent("Meta Bots",
                                eventAction: eventAction,
                                eventLabel: unitsIdsString,
                                0);
                        }
                    }
                }
            }
        }

        public void ReportMetaEvent(string eventAction)
        {
            if (DebugData.IsDebugCoreMode) {
                return;
            }

            // Sends only the game mode, with an empty label, through the routing overload below.
            ReportEvent(eventAction: eventAction, eventLabel: string.Empty, options: new ReportOptions(new ReportGameMode(_sessionData)));
        }

        /// <summary>
        /// Routes like ReportMetaEventAndSquad but uses the caller's label. Options without a
        /// ReportGameMode go to every sender unchanged, and SingleOrDefault throws if they hold
        /// more than one.
        /// </summary>
        public void ReportEvent(string eventAction, string eventLabel, ReportOptions options)
        {
            for (int i = 0; i < _senders.Count; i++)
            {
                IBusinessEventSender sender = _senders[i];
                if (sender is AmplitudeAnalyticsAdapter) {
                    sender.SendBusinessEvent(eventAction, options);
                } else {
                    var gameModeReport = options.PassParams.OfType<ReportGameMode>().SingleOrDefault();
                    if (gameModeReport == null)
                    {
                        sender.SendBusinessEvent(eventAction, options);
                    } else if (!gameModeReport.Value.Contains("bots")) {
                        sender.SendBusinessEvent("Meta 2x2", eventAction: eventAction, eventLabel: eventLabel, 0);
                    } else {
                        sender.SendBusinessEvent("Meta Bots", eventAction: eventAction, eventLabel: eventLabel, 0);
                    }
                }
            }
        }

        public void ReportMetaEventSkipAmplitude(string eventAction, string eventLabel, int counter)
        {
            if (DebugData.IsDebugCoreMode) {
                return;
            }

            // The category comes straight from IsPlayingWithBots rather than from a ReportGameMode
            // value, and counter is passed through as the event value.
            string category = !_sessionData.IsPlayingWithBots ? "Meta 2x2" : "Meta Bots";
            for (int i = 0; i < _senders.Count; i++)
            {
                IBusinessEventSender sender = _senders[i];
                if (sender is AmplitudeAnalyticsAdapter) {
                    continue;
                }

                sender.SendBusinessEvent(category, eventAction: eventAction, eventLabel: eventLabel, counter);
            }
        }

        public void ReportBattleEventSkipAmplitude(string eventAction, string eventLabel)
        {
            if (DebugData.IsDebugCoreMode) {
                return;
            }

            // Same routing as ReportMetaEventSkipAmplitude, but with "Battle" categories and a
            // fixed value of 0.
            string category = !_sessionData.IsPlayingWithBots ? "Battle 2x2" : "Battle Bots";
            for (int i = 0; i < _senders.Count; i++)
            {
                IBusinessEventSender sender = _senders[i];
                if (sender is AmplitudeAnalyticsAdapter) {
                    continue;
                }

                sender.SendBusinessEvent(category, eventAction: eventAction, eventLabel: eventLabel, 0);
            }
        }
    }
}
