/*
 * Turns game events on units into Play Games event increments through AuthService.ReportEvent.
 * Units that PlayerUnitManager does not count as the player's are ignored. Event ids come from a
 * fixed map built in the constructor, which holds an entry for KillUnit only.
 */
using System.Collections.Generic;
using Apocalypse.Model.Entity;

namespace Apocalypse.Services
{
    public class SocialEventReporter
    {
        private readonly Dictionary<SocialEventType, string> _socialEventIds;
        private readonly AuthService _authService;
        private readonly PlayerUnitManager _playerUnitManager;

        public SocialEventReporter(AuthService authService, PlayerUnitManager playerUnitManager)
        {
            _authService = authService;
            _playerUnitManager = playerUnitManager;
            _socialEventIds = new Dictionary<SocialEventType, string> {[SocialEventType.KillUnit] = "YOUR_KILL_UNIT_EVENT_ID"};
        }

        public void Report(SocialEventType socialEventType, Unit unit)
        {
            if (!_playerUnitManager.IsPlayerEntity(unit))
            {
                return;
            }

            // Only event types present in the map have an id. For any other type, the dictionary
            // indexer throws KeyNotFoundException.
            var eventId = _socialEventIds[socialEventType];
            _authService.ReportEvent(eventId);
            GameLog.Write(GameLog.Category.Social, "Report event " + socialEventType);
        }
    }
}
