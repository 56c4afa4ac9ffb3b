using Apocalypse.View.Entity;
using Apocalypse.View.Utils;
using System;
using UniRx;

namespace Apocalypse.View.Effects
{
    /// <summary>
    /// Represents contract for a view that visualizes a specific persistent effect.
    /// </summary>
    /// <typeparam name="TData">Data type.</typeparam>
    public interface IEffectView<in TData> : ISkinResource<TData>, IComponentSkin
    {
        /// <summary>
        /// Gets observable of effect completion (sent when effect is to be stopped).
        /// Remember: end of one loop of animation, inspecting fx will not trigger this event.
        /// </summary>
        /// <returns>Scheduling observable.</returns>
        IObservable<Unit> OnEffectCompleteAsObservable();
    }
}
