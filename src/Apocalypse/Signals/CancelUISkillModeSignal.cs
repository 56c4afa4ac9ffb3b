/*
 * Zenject signal with no parameters that asks the UI to leave skill mode.
 */
using Zenject;

namespace Apocalypse.Signals
{
    public class CancelUISkillModeSignal : Signal
    {
        public class Trigger : TriggerBase { }
    }
}
