/*
 * Decides whether a mask lets an actor affect a target. The core passes whenever the mask has
 * CoreUnits; otherwise the alliances from UnitAlianceManager pick the FriendlyUnits or EnemyUnits
 * bit.
 */
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Services.Entity;
using UnityEngine;

namespace Apocalypse.Utils
{
    public class EntityMaskUtil
    {
        private readonly UnitAlianceManager _alianceManager;

        public EntityMaskUtil(UnitAlianceManager alianceManager)
        {
            _alianceManager = alianceManager;
        }

        public bool Matches(EntityMask mask, GameEntity target, GameEntity actor)
        {
            // Разрешаем противникам стрелять в ядро, от уничтожения которого зависит победа
            if (target is CoreUnit && mask.IsDefined(EntityMask.CoreUnits))
            {
                return true;
            }

            var actorAliance = _alianceManager.GetAliance(actor);
            var targetAliance = _alianceManager.GetAliance(target);

            var isFriendly = targetAliance == actorAliance;
            // Example: an actor and target in the same alliance with a mask of only EnemyUnits
            // gives false. A core target without CoreUnits also falls through to this check.
            var result = mask.IsDefined(isFriendly ? EntityMask.FriendlyUnits : EntityMask.EnemyUnits);

            return result;
        }
    }
}
