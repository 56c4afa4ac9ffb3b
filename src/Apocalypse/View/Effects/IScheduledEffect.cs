using Apocalypse.View.Utils;
using UnityEngine;

namespace Apocalypse.View.Effects
{
    /// <summary>
    /// Represents contract for to immediate short lifecycle effect.
    /// </summary>
    public interface IScheduledEffect : IEffectView<ScheduledEffectData>
    {
        /// <summary>
        /// Updates target position for this effect (when applicable).
        /// </summary>
        /// <param name="position">Position to set.</param>
        void UpdateTargetPosition(Vector3 position);

        /// <summary>
        /// Schedules completion of this scheduled effect at next frame.
        /// </summary>
        void CompleteNow();
    }
}
