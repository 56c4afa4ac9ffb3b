/*
 * Zenject signal that carries the local unit whose skills were updated.
 */
using Apocalypse.Model.Entity;
using Zenject;

namespace Apocalypse.Signals
{
    public class UpdatedLocalUnitSkillsSignal : Signal<UpdatedLocalUnitSkillsSignal.Data>
    {
        public class Trigger : TriggerBase { }
        
        public struct Data
        {
            public Unit Unit;    
        }
    }
}
