/*
 * Effect pool for scheduled skill effects; it loads resources from "Effects/ScheduledSkill/" and
 * parents them under SkillEffects, the same parent the skill pool uses.
 */
using Apocalypse.Utils;
using Apocalypse.View.Entity;
using Zenject;

namespace Apocalypse.View.Effects
{
    public class ScheduledEffectPool: EffectPool<IScheduledEffect, ScheduledEffectData>
    {
        public ScheduledEffectPool(DiContainer container, ILogger logger, EffectRootView effectsRoot) : base(container, logger, "Effects/ScheduledSkill/", effectsRoot.SkillEffects.transform)
        {
        }
    }
}
