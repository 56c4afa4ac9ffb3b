/*
 * Zenject signals for skill and entity-icon input from the UI. They cover auto-targeted skill use,
 * skill button clicks, temporary cancel and its button's visibility, and single and double clicks
 * on player entity icons.
 */
using Apocalypse.Model.Entity.Skill;
using Apocalypse.View.UI;
using Zenject;

namespace Apocalypse.Signals
{
    public partial class ApplySkillToAutoTargetSignal : Signal<ApplySkillToAutoTargetSignal.Data>
    {
        public class Trigger : TriggerBase
        {
        }
    }

    public class ClickedUISkillButtonSignal : Signal<UIActivateSkillModeButton>
    {
        public class Trigger : TriggerBase
        {
        }
    }

    /// <summary>
    /// Takes no payload; firing it is the whole message.
    /// </summary>
    public class TempCancelSkillSignal : Signal
    {
        public class Trigger : TriggerBase
        {
        }
    }

    public class TempShowCancelSkillButtonSignal : Signal<bool>
    {
        public class Trigger : TriggerBase
        {
        }
    }

    public class UIClickedPlayerEntitySignal : Signal<UISelectPlayerEntityIcon>
    {
        public class Trigger : TriggerBase
        {
        }
    }
    public class UIDoubleClickedPlayerEntitySignal : Signal<UISelectPlayerEntityIcon>
    {
        public class Trigger : TriggerBase
        {
        }
    }
}
