/*
 * Zenject signal and trigger that carry an action which can be visualized as a hint.
 */
using Zenject;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Commands.UnitAction;

namespace Apocalypse.Signals
{
    public class HintActionSignal : Signal<IVisualizableAction>
    {
        public class Trigger : TriggerBase { }
    }
}
