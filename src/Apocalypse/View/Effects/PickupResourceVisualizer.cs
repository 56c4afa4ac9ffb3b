/*
 * Marks the resource a gather sequence is going to pick up with a circle labelled "Pickup". The
 * circle has radius 0.25 and sits at the resource's position, copied once when the visualizer is
 * built.
 */
using Apocalypse.Commands.UnitAction;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Effects
{
    public class PickupResourceVisualizer : CircleActionVisualizer<GatherResourceActionSequence>
    {
        [Inject]
        public PickupResourceVisualizer(GatherResourceActionSequence action)
            : base(action, "Pickup", action.Resource.Position.Value.ToVector3(), 0.25f)
        {
        }
    }
}
