/*
 * Shows a dynamic-mask marker labelled "PrototypeUnitAttack" at the hunter sequence's target, with
 * radius 0.425. The target position is read once when the visualizer is built, so later target
 * movement does not change the value passed to the base.
 */
using Apocalypse.Commands.UnitAction;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Services;
using Apocalypse.Utils;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Effects
{
    public class PrototypeUnitAttackVisualizer : DynamicMaskActionVisualizer<PrototypeUnitHunterSequence>
    {
        [Inject]
        public PrototypeUnitAttackVisualizer(PrototypeUnitHunterSequence action) : base(action, "PrototypeUnitAttack", action.Target.Position.Value.ToVector3(), 0.425f)
        {
        }
    }
}
