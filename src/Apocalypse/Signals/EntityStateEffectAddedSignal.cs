/*
 * Zenject signal that uses StateEffectStorage.Data as its payload when a state effect is added.
 */
using Apocalypse.Model.Entity.Skill;
using Zenject;

namespace Apocalypse.Signals
{
    public class EntityStateEffectAddedSignal : Signal<StateEffectStorage.Data>
    {
        public class Trigger : TriggerBase {}
    }
}
