/*
 * Marks the chest that an open-chest sequence is heading for with a circle labelled "Open chest".
 * The circle has radius 0.3 and sits at the container's position as read when the visualizer is
 * built.
 */
using Apocalypse.Commands.UnitAction;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Effects
{
    /// <summary>
    /// The base receives a Vector3 copy of the position, not the reactive property, so a container
    /// that moves later is not followed.
    /// </summary>
    public class OpenChestVisualizer : CircleActionVisualizer<GotoOpenChestActionSequence>
    {
        [Inject]
        public OpenChestVisualizer(GotoOpenChestActionSequence action)
            : base(action, "Open chest", action.CropContainer.Position.Value.ToVector3(), 0.3f)
        {
        }
    }
}
