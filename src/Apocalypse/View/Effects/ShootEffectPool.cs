/*
 * Effect pool for shoot effects; it loads resources from the "Effects/Shoot/" group and parents
 * them under the root's ShootEffects object.
 */
using Apocalypse.Utils;
using Apocalypse.View.Entity;
using Zenject;

namespace Apocalypse.View.Effects
{
    public class ShootEffectPool: EffectPool<IShootEffect, ShootData>
    {
        public ShootEffectPool(DiContainer container, ILogger logger, EffectRootView effectsRoot) : base(container, logger, "Effects/Shoot/", effectsRoot.ShootEffects.transform)
        {
        }
    }
}
