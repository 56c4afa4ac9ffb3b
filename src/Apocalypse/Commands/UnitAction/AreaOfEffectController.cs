/*
 * Maps each area-of-effect kind to the matching AffectedEntitySelector query and calls the
 * supplied action once per affected entity. It then returns the end point of the last ray the
 * selector cast. Point, CircleAroundPoint and RayAroundPoint first call the action once with a
 * null entity at the target. For the ray kinds, the radius argument is the ray length from the
 * actor's position toward the target.
 */
using System;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Config;
using UnityEngine;

namespace Apocalypse.Commands.UnitAction
{
    public class AreaOfEffectController
    {
        private readonly AffectedEntitySelector _affectedEntitySelector;

        public AreaOfEffectController(AffectedEntitySelector affectedEntitySelector)
        {
            _affectedEntitySelector = affectedEntitySelector;
        }

        public Vector3? AffectEntities(AreaOfEffect area, GameEntity actor, WorldPosition target, float radius, Action<GameEntity, WorldPosition> action)
        {
            switch (area)
            {
                case AreaOfEffect.Point:
                    action(null, target);
                    break;
                case AreaOfEffect.CircleAroundPoint:
                    action(null, target);
                    var entities = _affectedEntitySelector.GetEntitiesAround(target, radius);
                    foreach (var entity in entities)
                    {
                        action(entity, target);
                    }
                    break;
                case AreaOfEffect.RayThrough:
                    var hitEntities = _affectedEntitySelector.RaycastToAllEntitiesOrToWall(actor.Position.Value.ToVector3(), target.ToVector3(), radius, true);
                    foreach (var entity in hitEntities)
                    {
                        action(entity, target);
                    }
                    break;
                case AreaOfEffect.Ray:
                    var hitEntity = _affectedEntitySelector.RaycastToFirstEntityOrWall(actor.Position.Value.ToVector3(), target.ToVector3(), radius, true);
                    if (hitEntity != null)
                    {
                        // Unlike the other cases, the single-ray case passes the actor's position,
                        // not the target, as the action's position.
                        action(hitEntity, actor.Position.Value);
                    }
                    break;
                case AreaOfEffect.RayAroundPoint:
                    action(null, target);
                    var raycastEntities = _affectedEntitySelector.RaycastEntitiesAround(target, radius);
                    for (int i = 0; i < raycastEntities.Count; i++)
                    {
                        action(raycastEntities[i], target);
                    }
                    break;
                default:
                    // Any enum value not handled above throws.
                    throw new ArgumentOutOfRangeException(area.ToString());
            }

            // After Point or CircleAroundPoint no ray is cast, so this returns whatever an earlier
            // query on the same selector left.
            return _affectedEntitySelector.GetLastPointHit();
        }
    }
}
