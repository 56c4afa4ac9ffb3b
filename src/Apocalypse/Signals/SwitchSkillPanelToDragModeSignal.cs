/*
 * Zenject signal with no parameters that asks the skill panel to switch to drag mode.
 */
using Zenject;

namespace Apocalypse.Signals
{
    public class SwitchSkillPanelToDragModeSignal : Signal
    {
        public class Trigger : TriggerBase {}
    }
}
