/*
 * Effect pool for powerup effects; it loads resources from the "Effects/Powerup/" group and
 * parents them under the root's PowerupEffects object.
 */
using Apocalypse.Utils;
using Apocalypse.View.Entity;
using Zenject;

namespace Apocalypse.View.Effects
{
    public class PowerupEffectViewPool: EffectPool<IPowerupViewEffect, PowerupEffectData>
    {
        public PowerupEffectViewPool(DiContainer container, ILogger logger, EffectRootView effectsRoot) : base(container, logger, "Effects/Powerup/", effectsRoot.PowerupEffects.transform)
        {
        }
    }
}
