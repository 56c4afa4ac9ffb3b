/*
 * Keeps, for each unit, the list of obstacle buff providers affecting it. It fires
 * UnitBuffUpdatedSignal only when a unit switches between having none and having some.
 */
using System.Collections.Generic;
using Apocalypse.Model.Entity;
using Apocalypse.Navigation;
using Apocalypse.Signals;
using UnityEngine;

namespace Apocalypse.Services
{
    /// <summary>
    /// Отвечает за хранение данных о влиянии баффов (в будущем) и оболочек-препятствий на юнитов
    /// </summary>
    public class UnitBuffStorage
    {
        private readonly UnitBuffUpdatedSignal.Trigger _unitBuffUpdatedTrigger;

        private readonly Dictionary<Unit, List<IBuffProvider>> _unitBuffs;

        public UnitBuffStorage(UnitBuffUpdatedSignal.Trigger unitBuffUpdatedTrigger)
        {
            _unitBuffUpdatedTrigger = unitBuffUpdatedTrigger;

            _unitBuffs = new Dictionary<Unit, List<IBuffProvider>>();
        }

        public void SetBuffObstacles(Unit unit, List<IBuffProvider> obstacles)
        {
            var wasBuffed = _unitBuffs.ContainsKey(unit) && _unitBuffs[unit].Count > 0;
            var isBuffed = obstacles.Count > 0;

            _unitBuffs[unit] = obstacles;

            // Example: going from [] to [a] fires, [a] to [a, b] does not, and [a, b] to [] fires.
            // A first call with an empty list stores it without firing.
            if (wasBuffed != isBuffed)
            {
                var data = new UnitBuffUpdatedSignal.Data
                {
                    Unit = unit,
                    ObstacleBuffs = obstacles
                };

                _unitBuffUpdatedTrigger.Fire(data);
            }
        }

        public List<IBuffProvider> GetBuffObstacles(Unit entity)
        {
            // Unknown units get a new empty list, which is not stored.
            return _unitBuffs.ContainsKey(entity) ? _unitBuffs[entity] : new List<IBuffProvider>(0);
        }
    }
}
