/*
 * Maps each drone to the unit owning it, with a reverse lookup by owner.
 */
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Model.Entity;

namespace Apocalypse.Services.Entity
{
  public class DronePosessionManager
  {
    private readonly Dictionary<RobotUnit, Unit> _drones = new Dictionary<RobotUnit, Unit>();

    public void RegisterDrone(RobotUnit droneUnit, Unit owner)
    {
      // Dictionary.Add throws if the drone is already registered.
      _drones.Add(droneUnit, owner);
    }

    public RobotUnit GetDrone(Unit actor)
    {
      if (!_drones.ContainsValue(actor)) return null;

      // Single throws if this owner holds more than one drone.
      return _drones.Single(x => x.Value == actor).Key;
    }

    public void Remove(RobotUnit droneUnit)
    {
      _drones.Remove(droneUnit);
    }
  }
}
