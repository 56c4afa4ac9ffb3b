/*
 * Zenject signal that carries a unit, its skill, the skill effect and the world position used to
 * activate a totem effect.
 */
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Zenject;

namespace Apocalypse.Signals
{
    public class ActivateTotemEffectSignal : Signal<ActivateTotemEffectSignal.Data>
    {
        public class Trigger : TriggerBase { }
        
        /// <summary>
        /// Data is a struct, so each handler receives its own copy of these four references.
        /// </summary>
        public struct Data
        {
            public Unit Unit;
            public SkillEffect SkillEffect;
            public WorldPosition EffectPosition;
            public UnitSkill Skill;
        }
    }
}
