/*
 * Zenject signal that carries the harpoon actor, the victim entity and a Unity Vector3 direction.
 */
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using UnityEngine;
using Zenject;

namespace Apocalypse.Signals
{
    public class IsHarpoonedSignal : Signal<IsHarpoonedSignal.Data>
    {
        public class Trigger : TriggerBase { }
        
        public struct Data
        {
            public Unit Actor;
            public GameEntity Victim;
            public Vector3 Direction;
        }
    }
}
