/*
 * Zenject signal switching the UI into skill mode, carrying the skill and the drag area that
 * cancels it.
 */
using Apocalypse.Model.Entity.Skill;
using Apocalypse.View.UI;
using Zenject;

namespace Apocalypse.Signals
{
    public class SwitchUIToSkillModeSignal : Signal<SwitchUIToSkillModeSignal.Data>
    {
        public class Trigger : TriggerBase
        {
        }

        public struct Data
        {
            public UnitSkill Skill;
            public UiSkillCancelDragArea CancelSkillArea;
        }
    }
}
