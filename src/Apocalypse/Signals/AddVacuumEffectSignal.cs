/*
 * Zenject signal that carries a vacuum effect together with its actor, the entity it affects and
 * the effect's world position.
 */
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.Navigation.Core;
using Zenject;

namespace Apocalypse.Signals
{
    public class AddVacuumEffectSignal : Signal<AddVacuumEffectSignal.Data>
    {
        public class Trigger : TriggerBase { }
        
        /// <summary>
        /// Speed and TimeToReachCenter are two separate floats, so the sender decides whether they
        /// agree with each other.
        /// </summary>
        public struct Data
        {
            public Unit Actor;
            public VacuumEffect Effect;
            public GameEntity Entity;
            public WorldPosition EffectPosition;
            public float Speed;
            public float TimeToReachCenter;
        }
    }
}
