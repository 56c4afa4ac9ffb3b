/*
 * Maps a human, focus point or robot config into one private constructor. Only the human config
 * supplies move and hit event ids; the other two pass null. Every path gives the base null armor,
 * a default WorldPosition and no nav shape. These constructors never assign Weapon, so it keeps
 * its default. Config fields such as ArmorId, WeaponId and SkillIds are not read here.
 */
using Apocalypse.Data.Spatial;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Setup.Settings;

namespace Apocalypse.Model.Entity.ConstructionParams
{
    /// <summary>
    /// The values a Unit is built from, read off its config; armor and weapon are set later by the
    /// repositories that make the unit.
    /// </summary>
    public class UnitConstructionParams : EntityConstructionParams
    {
        public readonly float MovementSpeed;
        public readonly float TurnSpeed;
        public readonly Weapon Weapon;
        public readonly float VisibleRange;
        /// <summary>
        /// MoveBlockerFlags comes from the caller, not from any config.
        /// </summary>
        public readonly NavPointFlags MoveBlockerFlags;
        public readonly float Drag;
        public readonly float Radius;
        public readonly float PushDamageModifier;
        public readonly float PushFragileModifier;

        /// <summary>
        /// Human units are the only source of MovementEventId and OnHitEventId.
        /// </summary>
        public UnitConstructionParams(HumanUnitConfig config, NavPointFlags moveBlockerFlags, NavigationSettings navigationSettings)
            : this(config.HitPoints, config.Weight, config.MovementEventId, config.OnHitEventId, config.MovementSpeed, config.TurnSpeed,
                config.VisibleRange, config.Drag, config.Radius, config.PushDamageModifier, config.PushFragileModifier, moveBlockerFlags, navigationSettings)
        {
        }

        public UnitConstructionParams(FocusPointConfig config, NavPointFlags moveBlockerFlags, NavigationSettings navigationSettings)
            : this(config.HitPoints, config.Weight, null, null, config.MovementSpeed, config.TurnSpeed,
                config.VisibleRange, config.Drag, config.Radius, config.PushDamageModifier, config.PushFragileModifier, moveBlockerFlags, navigationSettings)
        {
        }

        /// <summary>
        /// The robot config has its own NavPointFlags field, but the flags stored here are the
        /// moveBlockerFlags argument.
        /// </summary>
        public UnitConstructionParams(RobotUnitConfig config, NavPointFlags moveBlockerFlags, NavigationSettings navigationSettings)
            : this(config.HitPoints, config.Weight, null, null, config.MovementSpeed, config.TurnSpeed,
                config.VisibleRange, config.Drag, config.Radius, config.PushDamageModifier, config.PushFragileModifier, moveBlockerFlags, navigationSettings)
        {
        }

        /// <summary>
        /// Private, so every instance comes from one of the three config overloads above.
        /// </summary>
        private UnitConstructionParams(int hitPoints, float weight, string onMoveEventId, string onHitEventId, float movementSpeed,
            float turnSpeed, float visibleRange, float drag, float radius, float pushDamageModifier, float pushFragileModifier,
            NavPointFlags moveBlockerFlags, NavigationSettings navigationSettings)
            : base(null, hitPoints, new WorldPosition(), navigationSettings, weight, onMoveEventId, onHitEventId)
        {
            MovementSpeed = movementSpeed;
            TurnSpeed = turnSpeed;
            VisibleRange = visibleRange;
            Drag = drag;
            Radius = radius;
            PushDamageModifier = pushDamageModifier;
            PushFragileModifier = pushFragileModifier;
            MoveBlockerFlags = moveBlockerFlags;
        }
    }
}
