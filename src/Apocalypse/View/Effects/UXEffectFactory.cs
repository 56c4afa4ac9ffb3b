/*
 * Pools UxEffectView instances loaded from the "Effects/Ux" resource path, parenting them under
 * the effect root's UxEffects transform. It passes zero as the maximum preload amount, and Zenject
 * supplies the container, logger and root view.
 */
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Utils;
using Apocalypse.View.Entity;
using Apocalypse.View.Utils;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Effects
{
    public class UxEffectFactory : ResourcePool<UxEffectView, IVisualizableAction>
    {
        [Inject]
        public UxEffectFactory(DiContainer container, Apocalypse.Utils.ILogger logger, EffectRootView effectRootView) 
            : base(container, "Effects/Ux", maxPreloadAmount: 0, logger: logger, containerTransform: effectRootView.UxEffects.transform)
        {
        }
    }
}
