/*
 * Marks a prototype unit's move destination with the pooled "MoveEffect" resource, placed 0.1
 * above the destination. The label is "Move to " followed by the destination's string form, and
 * the pool comes from the injected UxEffectFactory.
 */
using Apocalypse.Commands.UnitAction;
using Apocalypse.View.Effects;
using Apocalypse.View.Utils;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Effects
{
    public class UnitMovementVisualizer : ResourceActionVizualizer<PrototypeUnitMoveSequence>
    {
        [Inject]
        public UnitMovementVisualizer(PrototypeUnitMoveSequence action, UxEffectFactory effectFactory)
            : base(action, "Move to " + action.GetDestination(), "MoveEffect", action.GetDestination().ToVector3() + Vector3.up * 0.1f, effectFactory)
        {
        }
    }
}
