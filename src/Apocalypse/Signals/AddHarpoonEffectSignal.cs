/*
 * Zenject signal that requests a harpoon effect from an actor toward a target point.
 */
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Zenject;

namespace Apocalypse.Signals
{
    public class AddHarpoonEffectSignal : Signal<AddHarpoonEffectSignal.Data>
    {
        public class Trigger : TriggerBase { }
        
        /// <summary>
        /// Speed, hook size and damage are plain floats, and nothing in this struct limits their
        /// range.
        /// </summary>
        public struct Data
        {
            public Unit Actor;
            public WorldPosition TargetPoint;
            public float Speed;
            public float HookSize;
            public float Damage;
        }
    }
}
