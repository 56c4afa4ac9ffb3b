/*
 * Keeps the nav provider, the navigation system and the light collider provider in step with the
 * level's obstacles. Initialize sets their shared navigation area and then watches level pages.
 * Each obstacle on an added page gets its own subscription, and every update removes the obstacle
 * from all three consumers and adds it back. Dispose releases both the per-obstacle subscriptions
 * and the page subscriptions. It also answers queries for the nearest free position, line of
 * sight, observer visibility and the nearest obstacle along a segment, and computes a static
 * turn-and-travel path cost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Data.Spatial;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Spatial;
using Apocalypse.Navigation;
using Apocalypse.NetClient.Metrics;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Utils;
using Apocalypse.Services;
using Apocalypse.Services.LevelGen.Generators;
using Apocalypse.Setup.Settings;
using Apocalypse.Utils;
using Light2D.Core;
using UniRx;
using UnityEngine;
using Zenject;
using ILogger = Apocalypse.Utils.ILogger;

namespace Apocalypse.Model
{
    public class NavModel : IVisibilityProvider, IDisposable, IInitializable
    {
        private const string MetricsName = "NavModel";

        private readonly Level _level;
        private readonly IColliderProvider _lightColliderProvider;
        private readonly ILogger _logger;
        private readonly NavigationSettings _navigationSettings;
        private readonly NavigationSystem _navigationSystem;
        private readonly LevelGeneratorContext _levelGeneratorContext;
        private readonly WorldManager _worldManager;
        private readonly INavProvider _navProvider;
        private readonly World _world;

        private readonly CompositeDisposable _compositeDisposable;

        /// <summary>
        /// One update subscription per obstacle, so removing an obstacle can stop its updates.
        /// </summary>
        private readonly Dictionary<ObstacleData, IDisposable> _reactiveObstacles = new Dictionary<ObstacleData, IDisposable>();

        private static readonly MetricsMetaFactory MetricsFactory = new MetricsMetaFactory(MetricsName, new[] {"method"});

        [Inject]
        public NavModel(
            INavProvider navProvider,
            World world,
            ILogger logger,
            IColliderProvider lightColliderProvider,
            NavigationSettings navigationSettings,
            NavigationSystem navigationSystem,
            LevelGeneratorContext levelGeneratorContext
            )
        {
            _navProvider = navProvider;
            _level = world.Level;
            _world = world;
            _logger = logger;
            _lightColliderProvider = lightColliderProvider;
            _navigationSettings = navigationSettings;
            _navigationSystem = navigationSystem;
            _levelGeneratorContext = levelGeneratorContext;

            _compositeDisposable = new CompositeDisposable();
        }

        #region IDisposable impl

        public void Dispose()
        {
            // Ends each per-obstacle subscription before clearing the map, then the page and
            // obstacle-list subscriptions held in the composite.
            foreach (var key in _reactiveObstacles.Keys)
            {
                _reactiveObstacles[key].Dispose();
            }
            _reactiveObstacles.Clear();
            _compositeDisposable.Dispose();
        }

        #endregion

        #region IInitializable impl

        public void Initialize()
        {
            // The area is set before the page subscriptions exist, so obstacles from later pages
            // land in an area that is already sized.
            UpdateNavigationArea(_levelGeneratorContext.WorldRect);
            
            _level.Pages.ObserveAdd()
                .ProfiledSubscribe(_ => OnLevelPageAdded(_.Value), "NavModel.OnLevelPageAdded")
                .AddTo(_compositeDisposable);
            _level.Pages.ObserveRemove()
                .ProfiledSubscribe(_ => OnLevelPageRemoved(_.Value),"NavModel.OnLevelPageRemoved")
                .AddTo(_compositeDisposable);
        }

        #endregion

        #region Public Methods

        private void UpdateNavigationArea(WorldRect worldRect)
        {
            // A rect with area below 1 leaves the current area unchanged.
            if (worldRect.SizeX * worldRect.SizeY < 1)
                return;

            // Passes twice the padding as the growth for each axis, for example 10 for a padding
            // of 5.
            var navigationArea = worldRect.ExpandFromCenter(2 * _navigationSettings.NavigationAreaPadding, 2 * _navigationSettings.NavigationAreaPadding);
            _logger.Info($"NavModel > UpdateNavigationArea ({navigationArea})");
            _navProvider.SetNavigationArea(navigationArea);
            _navigationSystem.SetNavigationArea(navigationArea);
            _lightColliderProvider.SetNavigationArea(navigationArea);

            // After the area changes, robot and human units that are not moving mark their points
            // as occupied again, in the nav provider only; moving units are skipped.
            for (int i = 0; i < _world.RobotUnits.Count; i++)
            {
                var unit = _world.RobotUnits[i];
                if (!unit.IsMoving.Value)
                    _navProvider.OccupyPoints(unit, true);
            }
            for (int i = 0; i < _world.HumanUnits.Count; i++)
            {
                var unit = _world.HumanUnits[i];
                if (!unit.IsMoving.Value)
                    _navProvider.OccupyPoints(unit, true);
            }
        }

        private void RemoveObstacle(ObstacleData obstacle)
        {
            // Removal goes to all three consumers, and the caster collider is removed whatever the
            // obstacle's flags.
            _navProvider.RemoveObstacle(obstacle);
            _navigationSystem.RemoveObstacle(obstacle);
            _lightColliderProvider.RemoveCollider(obstacle.CasterCollider);
        }

        public void OccupyPoints(INavOccupier occupier, bool isOccupied)
        {
            // Keeps the provider and the navigation system in step; the light collider provider is
            // not involved.
            _navProvider.OccupyPoints(occupier, isOccupied);
            _navigationSystem.OccupyPoints(occupier, isOccupied);
        }

        public WorldPosition ClampPosition(WorldPosition position, NavPointFlags moveBlockerFlags = NavPointFlags.MoveBlocker)
        {
            var closestPosition = WorldPosition.Zero;
            // PlacementBlocker is always OR-ed into the given mask, so with the default the search
            // uses MoveBlocker | PlacementBlocker.
            closestPosition = _navProvider.GetNearestPosition(position, moveBlockerFlags | NavPointFlags.PlacementBlocker);
            return closestPosition;
        }

        private void AddReactiveObstacle(ObstacleData obstacle)
        {
            // Every update from the obstacle removes it from all three consumers and adds it back,
            // so changed flags or shape reach all of them. No direct add is made here; this
            // callback does the adding.
            _reactiveObstacles[obstacle] = obstacle.ProfiledSubscribe(o =>
            {
                RemoveObstacle(obstacle);
                AddObstacle(obstacle);
            }, "NavModel.AddReactiveObstacle.Update");
        }

        private void RemoveReactiveObstacle(ObstacleData obstacle)
        {
            // Takes the obstacle out of the consumers even when no subscription is tracked, then
            // stops its updates so the callback cannot add it back.
            RemoveObstacle(obstacle);
            if (_reactiveObstacles.ContainsKey(obstacle))
            {
                _reactiveObstacles[obstacle].Dispose();
                _reactiveObstacles.Remove(obstacle);
            }
        }

        private void AddObstacle(ObstacleData obstacle)
        {
            _navProvider.AddObstacle(obstacle);
            _navigationSystem.AddObstacle(obstacle);
            // Only view blockers get a light collider; the provider and the navigation system
            // still receive every obstacle.
            if (obstacle.Flags.Match(NavPointFlags.ViewBlocker))
                _lightColliderProvider.AddCollider(obstacle.CasterCollider);
        }

        private void OnLevelPageRemoved(Page page)
        {
            // Takes each of the page's obstacles out of the consumers and ends its subscription.
            for (int i = 0; i < page.Obstacles.Count; i++)
            {
                var obstacle = page.Obstacles[i];
                RemoveReactiveObstacle(obstacle);
            }
        }

        private void OnLevelPageAdded(Page page)
        {
            for (int i = 0; i < page.Obstacles.Count; i++)
            {
                var obstacle = page.Obstacles[i];
                AddReactiveObstacle(obstacle);
            }
            // Later changes to the page's obstacle list are followed too. These subscriptions live
            // in the composite and end in Dispose.
            page.Obstacles.ObserveAdd()
                .ProfiledSubscribe(x => AddReactiveObstacle(x.Value), "NavModel.Obstacles.ObserveAdd")
                .AddTo(_compositeDisposable);
            page.Obstacles.ObserveRemove()
                .ProfiledSubscribe(x => RemoveReactiveObstacle(x.Value), "NavModel.Obstacles.ObserveRemove")
                .AddTo(_compositeDisposable);
        }

        #endregion

        #region Path Planning

        /// <summary>
        /// Estimates time along a path by adding, for each segment, the turn from the current
        /// heading divided by turnSpeed and the length divided by moveSpeed. A path with fewer than
        /// two points costs 0, and headings are in degrees.
        /// </summary>
        public static float CalculateRawCost(WorldPosition[] path, float currentHeading, float moveSpeed, float turnSpeed)
        {
            // Atan2 returns radians, and multiplying by 180/π turns them into degrees to match
            // currentHeading; Atan2(X, Y) measures from +Y toward +X, so direction (1, 0) gives
            // 90.
            const float degreesToRadians = 180f / Mathf.PI;
            var pathCost = 0f;
            for (int i = 0; i < path.Length - 1; i++)
            {
                var segmentStart = path[i];
                var segmentEnd = path[i+1];
                var segmentDir = (segmentEnd - segmentStart).Normalized;
                float heading = Mathf.Atan2(segmentDir.X, segmentDir.Y) * degreesToRadians;

                // Wraps the difference into ±180 so the shorter turn is charged: going from 170 to
                // -170 makes the heading 190, a 20° turn rather than 340°.
                if (heading - currentHeading > 180)
                    heading -= 360f;
                else if (heading - currentHeading < -180)
                    heading += 360f;
                var turnDelta = Mathf.Abs(heading - currentHeading);
                pathCost += turnDelta / turnSpeed;

                var distance = WorldPosition.Distance(segmentStart, segmentEnd);
                pathCost += distance / moveSpeed;
                currentHeading = heading;
            }
            return pathCost;
        }

        public INavObstacle GetObstacleBetweenPoints(WorldPosition startPosition, WorldPosition endPosition)
        {
            // Normalizes the segment, then searches from the start to 0.3 past its end, within a
            // cone where the direction to an obstacle has a dot product of at least 0.75 with the
            // heading.
            var heading = endPosition - startPosition;
            const float collisionSize = 0.3f;
            const float collisionAngle = 0.75f;
            var distance = heading.Magnitude;
            heading /= distance;
            var collision = GetObstacleInRange(startPosition, heading, collisionSize + distance, collisionAngle);
            return collision;
        }

        /// <summary>
        /// Returns the nearest active obstacle whose closest point lies within maxDistance of
        /// position and ahead of it. Here direction is the minimum dot product between heading and
        /// the direction to that point, and predicate can filter further; the result is null when
        /// nothing qualifies.
        /// </summary>
        private INavObstacle GetObstacleInRange(WorldPosition position, WorldPosition heading, float maxDistance, float direction, Predicate<INavObstacle> predicate = null)
        {
            // Only pages overlapping the segment's bounding rect are searched, and each adds its
            // walls and structures within range.
            var rect = WorldRect.BoundingPoints(new[]{position, position + heading * maxDistance});

            var range = new WorldRange(position, maxDistance);
            var pages = _level.EnumeratePagesForRect(rect);

            var obstacles = new List<INavObstacle>();
            foreach (var page in pages)
            {
                var walls = page.EnumerateWallsInRange(range);
                obstacles.AddRange(walls.Select(wall => wall.Obstacle));
                var structures = page.EnumerateStructuresInRange(range);
                obstacles.AddRange(structures.Select(structure => structure.Obstacle));
            }

            INavObstacle found = null;
            float foundDistance = float.MaxValue;
            for (int i = 0; i < obstacles.Count; i++)
            {
                var obstacle = obstacles[i];
                if (!obstacle.Active) continue;
                if (predicate != null && !predicate(obstacle)) continue;
                // Distance is measured to the nearest point of the obstacle rect, not its center:
                // a rect spanning x 2 to 4 seen from x 0 is 2 away.
                var closestPosition = obstacle.Rect.ClampPoint(position);
                var closestDistance = WorldPosition.Distance(closestPosition, position);
                if (closestDistance > maxDistance) continue;
                var closestDirection = (closestPosition - position) / closestDistance;
                if (WorldPosition.Dot(closestDirection, heading) < direction) continue;
                if (found == null || foundDistance > closestDistance)
                {
                    found = obstacle;
                    foundDistance = closestDistance;
                }
            }

            return found;
        }

        #endregion

        #region Visibility

        public bool IsLineOfSight(WorldPosition @from, WorldPosition to, NavPointFlags filterFlags)
        {
            return _navProvider.IsLineOfSight(@from, to, filterFlags);
        }

        public bool IsPointVisibleToObservers(WorldPosition position, List<FovObserverCollection.Observer> observers)
        {
            // Null or empty observers mean the point is not visible.
            if(observers == null)
                return false;
            var isVisible = false;
            for (int i = 0; i < observers.Count; i++)
            {
                var observer = observers[i];
                var observerPosition = observer.Entity.Position.Value;
                var distanceSqr = WorldPosition.DistanceSqr(position, observerPosition);
                // Only observers strictly inside their radius are tested, comparing squared
                // distances. The loop stops at the first observer with a clear ViewBlocker line of
                // sight.
                if (distanceSqr < observer.Radius * observer.Radius)
                {
                    isVisible = _navProvider.IsLineOfSight(position, observerPosition, NavPointFlags.ViewBlocker);
                    if(isVisible)
                        break;
                }
            }
            return isVisible;
        }

        #endregion
    }
}
