/*
 * Tracks units per player. Every registered unit goes into its player's list, keyed by player id,
 * and units flagged as local also go into a separate local list. The local list answers
 * IsPlayerEntity and GetPlayerUnits, while the per-player lists serve the PvP lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Model.Entity;

namespace Apocalypse.Services
{
    public class PlayerUnitManager : NotifyOnDispose
    {
        private readonly List<Unit> _localPlayerUnits = new List<Unit>();
        private readonly Dictionary<Guid, List<Unit>> _units = new Dictionary<Guid, List<Unit>>();

        public void RegisterPlayerUnit(Unit unit, bool isLocalPlayerUnit, Guid playerId)
        {
            if (isLocalPlayerUnit)
            {
                _localPlayerUnits.Add(unit);
            }

            if (!_units.ContainsKey(playerId))
            {
                _units[playerId] = new List<Unit>();
            }
            _units[playerId].Add(unit);
        }

        public bool IsPlayerEntity(GameEntity entity)
        {
            return _localPlayerUnits.Contains(entity as Unit);
        }

        public Unit[] GetPlayerUnits(Predicate<Unit> predicate = null)
        {
            // With no predicate, core units are left out, so the result is the local player's
            // non-core units.
            predicate = predicate ?? IsNotCoreUnitPredicate;

            return _localPlayerUnits
                .Where(x => predicate(x))
                .ToArray();
        }

        private bool IsNotCoreUnitPredicate(Unit unit)
        {
            return !(unit is CoreUnit);
        }

        public Guid GetPvpPlayer(Unit unit)
        {
            // SingleOrDefault throws InvalidOperationException if the unit appears in more than
            // one player's list.
            return _units.SingleOrDefault(x => x.Value.Contains(unit)).Key;
        }

        public List<Unit> GetPvpPlayerUnits(Guid playerId)
        {
            // Throws KeyNotFoundException for a player id that never registered a unit.
            return _units[playerId];
        }

        public CoreUnit GetPvpPlayerCore(Guid playerId)
        {
            return (CoreUnit) _units[playerId].SingleOrDefault(x => x is CoreUnit);
        }
    }
}
