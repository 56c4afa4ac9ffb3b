/*
 * Periodically rebuilds, for every human and robot unit, the list of active buff providers found
 * on obstacles in the eight grid cells around the unit. PerformStep counts its own calls and scans
 * only once that count reaches the scheduled tick; it then schedules the next scan
 * TickCountToUpdateGeometryBuff ticks later. Each scan turns the unit's world position into a grid
 * cell and asks the navigation grid for an obstacle in every neighbouring cell. The qualifying
 * providers are then passed to UnitBuffStorage.SetBuffObstacles.
 */
using System.Collections.Generic;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Navigation;
using Apocalypse.Navigation.Core;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services;
using Zenject;

namespace Apocalypse.Commands.Game
{
    public class GeometryBuffActivationCommand : GameCommand
    {
        private static bool _drawDebugLines = false;
        private readonly World _world;
        private readonly GameSettings _settings;
        private readonly NavigationGridHandler _navigationGridHandler;
        private readonly UnitBuffStorage _unitBuffStorage;
        private readonly NavigationTools _navTools;

        /// <summary>
        /// Offsets of the eight cells around a unit's cell. The unit's own cell (0,0) is not in the
        /// list, so an obstacle in exactly that cell is never checked.
        /// </summary>
        private readonly GridPos[] _checkUnitNeiborPositions;

        /// <summary>
        /// _currentTick counts PerformStep calls. _nextTickToUpdate starts at 0, so the first call
        /// scans right away.
        /// </summary>
        private int _currentTick;
        private int _nextTickToUpdate;

        [Inject]
        public GeometryBuffActivationCommand(World world, GameSettings settings, NavigationGridHandler navigationGridHandler, UnitBuffStorage unitBuffStorage, NavigationTools navTools)
        {
            _world = world;
            _settings = settings;
            _navigationGridHandler = navigationGridHandler;
            _unitBuffStorage = unitBuffStorage;
            _navTools = navTools;

            _checkUnitNeiborPositions = new[]
            {
                new GridPos(-1, -1),
                new GridPos(0, -1),
                new GridPos(1, -1),
                
                new GridPos(-1, 0),
                new GridPos(1, 0),
                
                new GridPos(-1, 1),
                new GridPos(0, 1),
                new GridPos(1, 1)
            };
        }

        public override void Dispose()
        {
        }

        protected override GameCommandStatus PerformStep()
        {
            _currentTick++;

            // Example: with TickCountToUpdateGeometryBuff = 5, a scan on tick 1 sets the next scan
            // to tick 6, so ticks 2 to 5 return here.
            if (_currentTick < _nextTickToUpdate)
            {
                return GameCommandStatus.InProgress;
            }
            
            for (int i = 0; i < _world.HumanUnits.Count; i++)
            {
                Unit unit = _world.HumanUnits[i];
                UpdateActiveBuffs(unit);
            }
            for (int i = 0; i < _world.RobotUnits.Count; i++)
            {
                Unit unit = _world.RobotUnits[i];
                UpdateActiveBuffs(unit);
            }

            // If the setting is 0 or negative, the next tick is never greater than the current
            // tick, so every call scans.
            _nextTickToUpdate = _currentTick + _settings.TickCountToUpdateGeometryBuff;

            return GameCommandStatus.InProgress;
        }
        
        private void UpdateActiveBuffs(Unit unit)
        {
            GridPos unitPositionOnGrid = _navTools.WorldPositionToGridPos(unit.Position.Value);
            
            // A fresh list is built for each unit. When no neighbour qualifies, an empty list is
            // still handed to the storage.
            var buffProvider = new List<IBuffProvider>();

            for (var i = 0; i < _checkUnitNeiborPositions.Length; i++)
            {
                var desiredPos = new GridPos
                {
                    X = unitPositionOnGrid.X + _checkUnitNeiborPositions[i].X,
                    Y = unitPositionOnGrid.Y + _checkUnitNeiborPositions[i].Y
                };
                INavObstacle foundObj = _navigationGridHandler.GetObstacle(desiredPos.X, desiredPos.Y);
                
                // Empty cells yield null and are skipped. Only providers whose buff is active
                // right now are kept. Nothing removes duplicates, so one provider whose obstacle
                // covers several neighbouring cells is added once per cell.
                if (foundObj != null && foundObj.BuffProvider != null && foundObj.BuffProvider.IsBuffActive)
                {
                    buffProvider.Add(foundObj.BuffProvider);
                }
            }

            _unitBuffStorage.SetBuffObstacles(unit, buffProvider);
        }

        public class Factory : Factory<GeometryBuffActivationCommand> { }
    }
}
