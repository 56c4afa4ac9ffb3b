/*
 * Zenject signal that uses StateEffectStorage.Data as its payload when a state effect is removed.
 */
using Apocalypse.Model.Entity.Skill;
using Zenject;

namespace Apocalypse.Signals
{
    public class EntityStateEffectRemovedSignal : Signal<StateEffectStorage.Data>
    {
        public class Trigger : TriggerBase {}
    }
}
