/*
 * Effect pool for hit effects; it loads resources from the "Effects/Hit/" group and parents them
 * under the root's HitEffects object.
 */
using Apocalypse.Utils;
using Apocalypse.View.Entity;
using Zenject;

namespace Apocalypse.View.Effects
{
    public class HitEffectPool:EffectPool<IHitEffect, HitData>
    {
        public HitEffectPool(DiContainer container, ILogger logger, EffectRootView effectsRoot) : base(container, logger, "Effects/Hit/", effectsRoot.HitEffects.transform)
        {
        }
    }
}
