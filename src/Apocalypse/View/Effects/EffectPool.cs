/*
 * Generic resource pool for effect views that links each created instance to its own completion
 * signal through the base pool's FreeOnEvent; the concrete subclasses only supply the resource
 * group and the parent transform.
 */
using Apocalypse.Utils;
using Apocalypse.View.Utils;
using Apocalypse.View.Entity;
using UnityEngine;
using UniRx;
using Zenject;

namespace Apocalypse.View.Effects
{
    public class EffectPool<TConcrete, TData> : ResourcePool<TConcrete, TData> 
        where TConcrete : class, IEffectView<TData> where TData: class
    {
        public EffectPool(DiContainer container, Apocalypse.Utils.ILogger logger, string resourceGroup, Transform transform) :
            base(container, resourceGroup, 5, logger, transform, true)
        {
        }

        public override TConcrete Create(string resourceId, TData model)
        {
            var instance = base.Create(resourceId, model);
            if (instance == null)
            {
                return null;
            }
            // A failed base Create returns null before this line, so only real instances are
            // linked; the string labels the subscription.
            FreeOnEvent(instance, instance.OnEffectCompleteAsObservable(), "EffectPool.OnEffectCompleteAsObservable()");
            return instance;
        }
    }
}
