/*
 * Casts bullet rays against the "Bullet Hits" layer and walks them through hits that a fly-through
 * mask allows. The single-ray overload performs one physics raycast and can report it to
 * DumpRaycastService. The two looping overloads call it repeatedly. They classify each hit as a
 * unit (through UnitCollider) or as geometry (through an IBulletCollider on the object or its
 * parents), then restart just past the hit with the remaining distance. One loop collects every
 * object hit and reports the whole path at the end; the other returns only the first hit the mask
 * does not let through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Navigation;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Services.Network.Service;
using Apocalypse.Utils;
using Apocalypse.View.Entity;
using JetBrains.Annotations;
using UnityEngine;

namespace Apocalypse.Commands.UnitAction
{
    public class BulletRaycaster
    {
        [NotNull] private readonly EntityMaskUtil _entityMaskUtil;

        [NotNull] private readonly DumpRaycastService _dumpRaycastService;

        public BulletRaycaster([NotNull] EntityMaskUtil entityMaskUtil, [NotNull] DumpRaycastService dumpRaycastService)
        {
            _entityMaskUtil = entityMaskUtil;
            _dumpRaycastService = dumpRaycastService;
        }

        public RaycastHit? RaycastBullet(Vector3 startPoint, Vector3 vector, float maxDistance, bool isToSendRaycastInfo)
        {
            // Only colliders on the "Bullet Hits" layer are considered, up to maxDistance along
            // vector.
            if (global::Services.Utils.ProfiledPhysics.Raycast3D("BulletRaycaster.RaycastBullet", new Ray(startPoint, vector), out var hit, maxDistance, LayerMask.GetMask("Bullet Hits")))
            {
                if (isToSendRaycastInfo)
                {
                    // hit at least a collider:
                    _dumpRaycastService.DumpRaycastInfo(startPoint, vector, maxDistance, hit);
                }

                return hit;
            }

            if (isToSendRaycastInfo)
            {
                // didn't hit anything at all:
                _dumpRaycastService.DumpRaycastInfo(startPoint, vector, maxDistance, hit);
            }

            return null;
        }

        /// <summary>
        ///     Doing bullet raycast through all entities from unit.
        /// </summary>
        [NotNull]
        public List<object> RaycastBullet(Unit unit, Vector3 vector, EntityMask flyThroughEntities, out Vector3? lastPointHit, float maxDistance)
        {
            // Bounds the walk when every step keeps passing through something; running out throws
            // below.
            const int maxIterations = 300;

            var hittenEntities = new List<object>();

            var startPoint = unit.Position.Value.ToVector3();
            var distance = maxDistance;

            // The direction is normalized so the radius offset and the 0.01 step are measured in
            // world units whatever the length of vector.
            var moveDelta = WorldPosition.FromVector3(vector).Normalized.ToVector3();

            // Moves the start back along the shot by 95% of the unit's radius, e.g. radius 1 moves
            // it 0.95 back. Distance is not lengthened to match.
            startPoint -= moveDelta * unit.Radius * 0.95f;

            var iterationsLeft = maxIterations;
            do
            {
                // Each step casts only the distance still left and always reports that single
                // cast.
                var hitInfo = RaycastBullet(startPoint, vector, distance, true);
                if (hitInfo == null)
                {
                    // reached the end (limit)
                    lastPointHit = null;
                    break;
                }

                // hit a unit or something else?
                var entity = GetIfEnity(hitInfo.Value.transform);
                if (entity != null)
                {
                    lastPointHit = hitInfo.Value.point;
                    hittenEntities.Add(entity);

                    // The mask check also receives the shooting unit. A matching unit is recorded
                    // and passed through; any other unit is recorded and stops the bullet.
                    if (_entityMaskUtil.Matches(flyThroughEntities, entity, unit))
                    {
                        // proceed the recursion
                        startPoint = hitInfo.Value.point + moveDelta * 0.01f;
                        distance -= hitInfo.Value.distance;
                        continue;
                    }

                    break;
                }

                var geometry = GetIfBulletCollider(hitInfo.Value.transform);
                if (geometry != null)
                {
                    lastPointHit = hitInfo.Value.point;
                    // Geometry is recorded as its Obstacle, which is why the result list holds
                    // object rather than GameEntity.
                    hittenEntities.Add(geometry.Obstacle);

                    if (flyThroughEntities.Matches(geometry))
                    {
                        // proceed the recursion
                        startPoint = hitInfo.Value.point + moveDelta * 0.01f;
                        distance -= hitInfo.Value.distance;
                        continue;
                    }

                    break;
                }

                // A collider on the layer that is neither a unit nor an IBulletCollider is treated
                // as an error.
                throw new InvalidOperationException($"Not implemented bullet hit {hitInfo.Value.transform.gameObject}");
            } while (distance > 0f && --iterationsLeft > 0);

            // Zero is reached only when the 300th step still passes through with distance left;
            // break paths never decrement.
            if (iterationsLeft == 0)
            {
                throw new InvalidOperationException($"too many iterations while raycasting. Entities hit: {hittenEntities.Count}");
            }

            // Reports the path split by type into entities and obstacles, with the start point and
            // distance as they stand after the last step.
            _dumpRaycastService.DumpRaycastInfo(startPoint, vector, distance, hittenEntities.OfType<GameEntity>().ToArray(), hittenEntities.OfType<INavObstacle>().ToArray());

            return hittenEntities;
        }

        /// <summary>
        /// Runs the same pass-through walk from the given point without the radius offset,
        /// collecting nothing. Returns the first hit the mask does not allow, or null on a miss or
        /// when distance runs out.
        /// </summary>
        [CanBeNull]
        public RaycastHit? RaycastBullet(Vector3 startPoint, Unit unit, Vector3 vector, EntityMask flyThroughEntities, float maxDistance)
        {
            const int maxIterations = 300;

            var distance = maxDistance;

            var moveDelta = WorldPosition.FromVector3(vector).Normalized.ToVector3();

            var iterationsLeft = maxIterations;
            do
            {
                var hit = RaycastBullet(startPoint, vector, distance, true);
                if (hit == null)
                {
                    return null;
                }

                // hit a unit or something else?
                var entity = GetIfEnity(hit.Value.transform);
                if (entity != null)
                {
                    if (_entityMaskUtil.Matches(flyThroughEntities, entity, unit))
                    {
                        // proceed the recursion
                        startPoint = hit.Value.point + moveDelta * 0.01f;
                        distance -= hit.Value.distance;
                        continue;
                    }

                    return hit;
                }

                var geometry = GetIfBulletCollider(hit.Value.transform);
                if (geometry != null)
                {
                    if (flyThroughEntities.Matches(geometry))
                    {
                        // proceed the recursion
                        startPoint = hit.Value.point + moveDelta * 0.01f;
                        distance -= hit.Value.distance;
                        continue;
                    }

                    return hit;
                }

                throw new InvalidOperationException($"Not implemented bullet hit {hit.Value.transform.gameObject}");
            } while (distance > 0f && --iterationsLeft > 0);

            if (iterationsLeft == 0)
            {
                throw new InvalidOperationException("too many iterations while raycasting");
            }

            return null;
        }

        /// <summary>
        /// A unit is recognised only by a UnitCollider on the hit transform itself, unlike
        /// geometry, which also searches parents.
        /// </summary>
        [CanBeNull]
        public GameEntity GetIfEnity(Transform transform)
        {
            // we can't use flag to easier define if object hit unit or not
            // as geometry layers were fucked up and we can't use it.
            var unitCollider = transform.GetComponent<UnitCollider>();
            if (unitCollider != null)
            {
                return unitCollider.UnitView.GetUnit();
            }

            return null;
        }

        [CanBeNull]
        private IBulletCollider GetIfBulletCollider(Transform transform)
        {
            // Searching parents lets colliders on child objects resolve to their geometry.
            return transform.GetComponentInParent<IBulletCollider>();
        }
    }
}
