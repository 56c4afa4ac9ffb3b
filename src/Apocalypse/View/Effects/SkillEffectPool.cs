/*
 * Effect pool for skill effects; it loads resources from the "Effects/Skill/" group and parents
 * them under the root's SkillEffects object.
 */
using Apocalypse.Utils;
using Apocalypse.View.Entity;
using Zenject;

namespace Apocalypse.View.Effects
{
    public class SkillEffectPool: EffectPool<ISkillEffect, SkillData>
    {
        public SkillEffectPool(DiContainer container, ILogger logger, EffectRootView effectsRoot) : base(container, logger, "Effects/Skill/", effectsRoot.SkillEffects.transform)
        {
        }
    }
}
