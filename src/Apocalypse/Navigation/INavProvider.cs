/*
 * Declares the navigation service. It keeps the list of obstacles, marks points as occupied or
 * freed for each occupier, and is bounded by a navigation area. It answers nearest-position,
 * line-of-sight and raycast queries filtered by NavPointFlags, and line-of-sight queries also take
 * vision flags, which default to Bullet.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;

namespace Apocalypse.Navigation
{
	public interface INavProvider : IDisposable
	{
		IList<INavObstacle> Obstacles { get; }

		void AddObstacle(INavObstacle navObstacle);

		void RemoveObstacle(INavObstacle navObstacle);

		void OccupyPoints(INavOccupier occupier, bool isOccupied);
		
		void SetNavigationArea(WorldRect area);
		
		void DrawDebug();

		WorldPosition GetNearestPosition(WorldPosition position, NavPointFlags filterFlags);

        bool IsLineOfSight(WorldPosition from, WorldPosition to, NavPointFlags filterFlags, Apocalypse.NetClient.Models.Config.VisionFlags visionFlags = Apocalypse.NetClient.Models.Config.VisionFlags.Bullet);

		WorldPosition GetRaycastPoint(WorldPosition from, WorldPosition to, NavPointFlags filterFlags);
	}
}
