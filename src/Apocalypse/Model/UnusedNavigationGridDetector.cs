/*
 * Tracks which units use which navigation grid, so that grids with no users can be found.
 * UpdateConsumer moves a unit into one grid's list and drops non-functional robots on each call.
 * GetUnusedGrids reports grids whose list is missing or empty.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Model.Entity;

namespace Apocalypse.Model
{
	public class UnusedNavigationGridDetector
	{
		private readonly World _world;
		private readonly Dictionary<NavigationGridId, List<Unit>> _gridConsumerLists;

		public UnusedNavigationGridDetector(World world)
		{
			_world = world;
			_gridConsumerLists = new Dictionary<NavigationGridId, List<Unit>>();
		}

		public void UpdateConsumer(NavigationGridId id, Unit unit)
		{
			// Removing the unit from every list first means this method leaves it in at most one
			// list, so GetUsedBy has a single answer.
			RemoveUnitFromConsumerLists(unit);

			for (var i = 0; i < _world.RobotUnits.Count; i++)
			{
				var robot = _world.RobotUnits[i];
				if (!robot.IsFunctional.Value)
				{
					RemoveUnitFromConsumerLists(robot);
				}
			}

			// The unit is added even if it is itself a non-functional robot, because the pruning
			// step ran before this line.
			AddUnitToConsumerLists(id, unit);
		}

		public List<NavigationGridId> GetUnusedGrids(NavigationGridId[] grids)
		{
			var unusedGrids = new List<NavigationGridId>();
			
			for (var i = 0; i < grids.Length; i++)
			{
				var navigationGridId = grids[i];
				// A grid counts as unused both when it was never registered and when all its
				// consumers were removed, since lists that become empty stay in the dictionary.
				if (!_gridConsumerLists.ContainsKey(navigationGridId))
				{
					unusedGrids.Add(navigationGridId);
				}
				else if (_gridConsumerLists[navigationGridId].Count == 0)
				{
					unusedGrids.Add(navigationGridId);
				}
			}

			return unusedGrids;
		}

		public void SetAllGridsUnused()
		{
			_gridConsumerLists.Clear();
		}

		public NavigationGridId? GetUsedBy(Unit unit)
		{
			foreach (var navigationGridConsumer in _gridConsumerLists)
			{
				var consumers = navigationGridConsumer.Value;
				if (consumers.Contains(unit))
				{
					return navigationGridConsumer.Key;
				}
			}

			return null;
		}

		private void AddUnitToConsumerLists(NavigationGridId id, Unit unit)
		{
			if (!_gridConsumerLists.ContainsKey(id))
			{
				_gridConsumerLists[id] = new List<Unit>();
			}
			
			_gridConsumerLists[id].Add(unit);
		}

		private void RemoveUnitFromConsumerLists(Unit unit)
		{
			foreach (var navigationGridConsumer in _gridConsumerLists)
			{
				var consumers = navigationGridConsumer.Value;
				if (consumers.Contains(unit))
				{
					consumers.Remove(unit);
				}
			}
		}
	}
}
