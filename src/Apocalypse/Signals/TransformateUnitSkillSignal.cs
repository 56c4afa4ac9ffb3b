/*
 * Zenject signal that carries a unit and the UnitSkill involved in a skill transformation.
 */
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Zenject;

namespace Apocalypse.Signals
{
    public class TransformateUnitSkillSignal : Signal<TransformateUnitSkillSignal.Data>
    {
        public class Trigger : TriggerBase { }
        
        public struct Data
        {
            public Unit Unit;
            public UnitSkill Skill;
        }
    }
}
