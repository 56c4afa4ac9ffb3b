/*
 * Opens and closes level doors based on how close human units are. On the first step it scans
 * every page of the level for obstacles flagged as door move blockers and creates a sensor centred
 * on each obstacle's rectangle, starting closed. Every step after that, each sensor checks whether
 * any human unit is inside its zone. A sensor only acts when its state changes: it fires the
 * open/close door signal, toggles the obstacle's view blocking, and stores the new state, so each
 * opening or closing is signalled once.
 */
using System.Collections.Generic;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Spatial;
using Apocalypse.Signals;
using Zenject;

namespace Apocalypse.Commands.Game
{
    public class DoorOpenCloseCommand : GameCommand
    {
        public class Factory : Factory<DoorOpenCloseCommand>
        {
        }

        /// <summary>
        /// Compared against squared distances, so the zone radius is about 1.095 (the square root
        /// of 1.2). The check is strict, so a unit exactly on the edge is outside.
        /// </summary>
        private const float _sensorDistanceSqr = 1.2f;

        private readonly World _world;

        /// <summary>
        /// Built once, on the first PerformStep, from the level loaded at that moment.
        /// </summary>
        private DoorSensorData[] _doorSensors;
        private readonly OpenCloseDoorSignal.Trigger _openCloseDoorTrigger;

        private bool _isInitialized;

        public class DoorSensorData
        {
            public DoorState State;
            public WorldPosition SensorCenter;
            public ObstacleData Door;
        }

        public enum DoorState
        {
            IsClosed,
            IsOpened
        }

        public DoorOpenCloseCommand(World world, OpenCloseDoorSignal.Trigger openCloseDoorTrigger)
        {
            _world = world;
            _openCloseDoorTrigger = openCloseDoorTrigger;
        }

        public override void Dispose()
        {
        }

        protected override GameCommandStatus PerformStep()
        {
            if (!_isInitialized)
            {
                InitializeDoorSensors();
                _isInitialized = true;
            }

            CheckSensors();
            return GameCommandStatus.InProgress;
        }
        
        private void InitializeDoorSensors()
        {
            List<DoorSensorData> datas = new List<DoorSensorData>();
            for (int index = 0; index < _world.Level.Pages.Count; index++)
            {
                Page page = _world.Level.Pages[index];
                //first we try to find gates
                for (int i = 0; i < page.Obstacles.Count; i++)
                {
                    ObstacleData data = page.Obstacles[i];
                    // Every obstacle carrying the DoorMoveBlocker flag becomes a door, on every
                    // page.
                    if (data.Flags.Match(NavPointFlags.DoorMoveBlocker))
                    {
                        datas.Add(new DoorSensorData { Door = data, SensorCenter = data.Rect.Center, State = DoorState.IsClosed });
                    }
                }
            }

            _doorSensors = datas.ToArray();
        }

        private void CheckSensors()
        {
            for (int i = 0; i < _doorSensors.Length; i++)
            {
                DoorSensorData sensor = _doorSensors[i];
                ObstacleData doorObstacle = sensor.Door;
                // Every entry in HumanUnits counts here, with no check on whether the unit is
                // functional.
                bool detectSomething = IsAnyUnitInSensorZone(sensor);
                // The two checks are exclusive per step: a sensor moves closed to opened when
                // occupied and opened to closed when empty, and does nothing while its state
                // already matches.
                if (detectSomething && sensor.State == DoorState.IsClosed)
                {
                    _openCloseDoorTrigger.Fire(new OpenCloseDoorSignal.Data { IsOpened = true, Door = doorObstacle });
                    // An open door stops blocking view. Closing it below restores view blocking.
                    doorObstacle.UpdateIsViewBlockerAndNotify(false);
                    sensor.State = DoorState.IsOpened;
                }

                if (!detectSomething && sensor.State == DoorState.IsOpened)
                {
                    _openCloseDoorTrigger.Fire(new OpenCloseDoorSignal.Data { IsOpened = false, Door = doorObstacle });
                    doorObstacle.UpdateIsViewBlockerAndNotify(true);
                    sensor.State = DoorState.IsClosed;
                }
            }
        }

        private bool IsAnyUnitInSensorZone(DoorSensorData sensor)
        {
            for (int index = 0; index < _world.HumanUnits.Count; index++)
            {
                HumanUnit humanUnit = _world.HumanUnits[index];
                // Stops at the first unit found, so several units in the zone have the same effect
                // as one.
                if (WorldPosition.DistanceSqr(humanUnit.Position.Value, sensor.SensorCenter) < _sensorDistanceSqr)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
