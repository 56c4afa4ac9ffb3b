using Apocalypse.Model;
using Apocalypse.Utils;
using Apocalypse.View.Entity;
using Apocalypse.View.Utils;
using UniRx;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Effects
{
    /// <summary>
    /// A pool for markers that follow a reactive world position, using the same Effects/Ux
    /// resources and root as UxEffectFactory.
    /// </summary>
    public class UxFollowEffectFactory : ResourcePool<UxFollowEffectView, ReactiveProperty<WorldPosition>>
    {
        [Inject]
        public UxFollowEffectFactory(DiContainer container, Apocalypse.Utils.ILogger logger, EffectRootView effectRoot) 
            : base(container, "Effects/Ux", maxPreloadAmount: 0, logger: logger, containerTransform: effectRoot.UxEffects.transform)
        {
        }
    }
}
