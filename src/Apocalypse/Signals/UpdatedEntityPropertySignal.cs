/*
 * Zenject signal that carries an entity, the affected property, its new value and whether the
 * change is applied.
 */
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Zenject;

namespace Apocalypse.Signals
{
    public class UpdatedEntityPropertySignal : Signal<UpdatedEntityPropertySignal.Data>
    {
        public class Trigger : TriggerBase { }
        
        public struct Data
        {
            public GameEntity Entity;
            public AffectedProperty Property;
            /// <summary>
            /// NewValue is typed as object so that a value of any type fits, and handlers must cast
            /// it back.
            /// </summary>
            public object NewValue;
            public bool IsApplied;
        }
    }
}
