/*
 * Finds which game entities an effect reaches in four ways: a single ray that stops at the first
 * thing it hits, a ray that passes through entities until it meets a wall or runs out of range, a
 * plain radius query on the world, and a radius query filtered by line of sight from the center.
 * Every raycast goes through the shared BulletRaycaster. Each raycasting method records where its
 * last ray stopped in a field that GetLastPointHit returns, so callers read the hit point right
 * after the query that produced it.
 */
using System.Collections.Generic;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using UnityEngine;

namespace Apocalypse.Commands.UnitAction
{
    public class AffectedEntitySelector
    {
        private readonly BulletRaycaster _bulletRaycaster;
        private readonly World _world;
        
        /// <summary>
        /// End point of the last ray from the most recent raycasting call, or null when that ray
        /// hit nothing; GetEntitiesAround never writes it, so after that call it still holds an
        /// older value.
        /// </summary>
        private Vector3? _temporaryLastPointHit;
        public AffectedEntitySelector(BulletRaycaster bulletRaycaster, World world)
        {
            _bulletRaycaster = bulletRaycaster;
            _world = world;
        }

        public GameEntity RaycastToFirstEntityOrWall(Vector3 position, Vector3 target, float distance, bool isToSendRaycastInfo)
        {
            // Zeroing y keeps the shot horizontal even when target and shooter stand at different
            // heights; the vector is not made unit length here.
            var directionNormalized = target - position;
            directionNormalized.y = 0f;
            var hit = _bulletRaycaster.RaycastBullet(position, directionNormalized, distance, isToSendRaycastInfo);

            var transform = hit?.transform;
            _temporaryLastPointHit = hit?.point;
            // A miss yields null, and so does a hit whose transform GetIfEnity maps to no entity,
            // which counts as a wall.
            return transform != null ? _bulletRaycaster.GetIfEnity(transform) : null;
        }

        public List<GameEntity> RaycastToAllEntitiesOrToWall(Vector3 position, Vector3 target, float distance, bool isToSendRaycastInfo)
        {
            var result = new List<GameEntity>();
            var directionNormalized = target - position;
            directionNormalized.y = 0f;
            // Unit-length copy of the flat direction, used only to step the start point forward
            // after each hit.
            var worldDirectionNormalized = WorldPosition.FromVector3(directionNormalized).Normalized.ToVector3();
            var raycastsCounter = 100;
            while (true)
            {
                var hit = _bulletRaycaster.RaycastBullet(position, directionNormalized, distance, isToSendRaycastInfo);
                if (hit == null)
                {
                    _temporaryLastPointHit = null;
                    break;
                }

                var entity = _bulletRaycaster.GetIfEnity(hit.Value.transform);
                if (entity == null)
                {
                    _temporaryLastPointHit = hit.Value.point;
                    break;
                }
                result.Add(entity);
                
                // The next ray starts 0.01 units past the hit point, and the range shrinks by the
                // distance already covered; e.g. range 10 with a hit at 4 leaves 6.
                position = hit.Value.point + worldDirectionNormalized * 0.01f;
                distance -= hit.Value.distance;
                if (distance <= 0)
                {
                    break;
                }

                // Caps the loop at 100 entity hits; only this path leaves the counter at 0, which
                // the check below turns into an exception.
                if (--raycastsCounter <= 0)
                {
                    break;
                }
            }

            if (raycastsCounter == 0)
            {
                throw new System.InvalidOperationException($"too many iterations while raycasting. Entities hit: {result.Count}");
            }

            return result;
        }

        public List<GameEntity> GetEntitiesAround(WorldPosition centerPos, float effectRadius)
        {
            return _world.GetDamageableEntitiesAround(centerPos, effectRadius);
        }

        public List<GameEntity> RaycastEntitiesAround(WorldPosition centerPos, float effectRadius)
        {
            var entities = _world.GetDamageableEntitiesAround(centerPos, effectRadius);
            var centerPosInVector3 = centerPos.ToVector3();
            centerPosInVector3.y = 0f;
            var nearestToCenters = new List<GameEntity>();
            for (int i = 0; i < entities.Count; i++)
            {
                var entity = entities[i];
                var entityPos = entity.Position.Value.ToVector3();
                entityPos.y = 0f;
                var direction = entityPos - centerPosInVector3;
                
                // An entity whose radius, plus 0.01, covers the center is included without a ray,
                // since a ray from the center would start at or inside it.
                if (direction.magnitude <= entity.Radius + 0.01f)
                {
                    nearestToCenters.Add(entity);
                    continue;
                }
                
                var hit = _bulletRaycaster.RaycastBullet(centerPosInVector3, direction, effectRadius, true);
                if (hit == null)
                {
                    _temporaryLastPointHit = null;
                    continue;
                }

                var hitEntity = _bulletRaycaster.GetIfEnity(hit.Value.transform);
                // The entity is kept only if the first thing the ray meets is that same entity;
                // anything in between blocks it.
                if (hitEntity == null || hitEntity != entity)
                {
                    _temporaryLastPointHit = hit.Value.point;
                    continue;
                }

                _temporaryLastPointHit = hit.Value.point;
                nearestToCenters.Add(entity);
            }

            return nearestToCenters;
        }

        public Vector3? GetLastPointHit()
        {
            return _temporaryLastPointHit;
        }
    }
}
