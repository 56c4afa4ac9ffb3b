/*
 * Resolves a hit on a unit or other entity, or on destructible geometry. For entities, HitSettings
 * are turned into DamageSettings, and EntityDamager applies the damage, which covers
 * invincibility, life counts and the kill signal. A random roll may then push the target through
 * PushController, and the hit and dodge signals fire last. Geometry hits skip EntityDamager and
 * call DamageCalculator directly.
 */
using Apocalypse.Data;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Spatial;
using static Apocalypse.Signals.GeometryDamagedSignal;
using static Apocalypse.Signals.IsDodgedSignal;
using static Apocalypse.Signals.IsGettingHitSignal;
using Apocalypse.Services.Common;
using JetBrains.Annotations;

namespace Apocalypse.Commands.UnitAction
{
    /// <summary>
    /// All switches are named so that false is the normal case. A default instance applies armor,
    /// dodge and cover, runs the push logic and does not allow crits.
    /// </summary>
    public class HitSettings
    {
        public bool IgnorArmor;
        public bool IgnorDodge;
        public bool NoPushLogic;
        public bool IgnoreGeometryBuffs;
        
        /// <summary>
        /// If not provided, attacker's position is used for this parameter
        /// </summary>
        public Model.WorldPosition? BulletLaunchPosition;
        public bool IsCritPossible;
    }

    public class HitController
    {
        [NotNull]
        private readonly DamageCalculator _damageCalculator;

        [NotNull]
        private readonly PushController _pushController;

        private readonly Signals.IsGettingHitSignal.Trigger _isGettingHitSignal;
        private readonly Signals.IsDodgedSignal.Trigger _isDodgedSignal;
        private readonly Signals.GeometryDamagedSignal.Trigger _wallDamagedTrigger;
        /// <summary>
        /// Handles every entity hit. _damageCalculator is used only by the geometry overload.
        /// </summary>
        private readonly EntityDamager _entityDamager;

        /// <summary>
        /// Used only for the push roll.
        /// </summary>
        [NotNull]
        private readonly IRandom _random;

        public HitController(
            [NotNull] DamageCalculator damageCalculator, 
            [NotNull] PushController pushController,
            [NotNull] Signals.IsGettingHitSignal.Trigger isGettingHitSignal, 
            [NotNull] Signals.GeometryDamagedSignal.Trigger wallDamagedTrigger,
            [NotNull] Signals.IsDodgedSignal.Trigger isDodgedSignal,
            [NotNull] EntityDamager entityDamager,
            [NotNull] IRandom random)
        {
            _isGettingHitSignal = isGettingHitSignal;
            _isDodgedSignal = isDodgedSignal;
            _wallDamagedTrigger = wallDamagedTrigger;
            _entityDamager = entityDamager;
            _random = random;
            _damageCalculator = damageCalculator;
            _pushController = pushController;
        }

        /// <summary>
        /// Works out the damage first, then the push, then the signals. A dodged hit can still
        /// push.
        /// </summary>
        public void Hit(Unit attacker, GameEntity target, IntRange damageRange, HitSettings settings)
        {
            // IgnoreGeometryBuffs is inverted into ApplyGeometryBuffs. A missing launch position
            // falls back to the attacker's current position, so DamageSettings always gets a
            // value.
            var damageSettings = new DamageSettings
            {
                IgnoreArmor = settings.IgnorArmor,
                IgnoreDodge = settings.IgnorDodge,
                IsCritPossible = settings.IsCritPossible,
                ApplyGeometryBuffs = !settings.IgnoreGeometryBuffs,
                BulletLaunchPosition = settings.BulletLaunchPosition ?? attacker.Position.Value
            };

            // DamageValue here is what the target really took after rounding. It is 0 for an
            // invincible target, so that case fires no hit signal below.
            var result = _entityDamager.ApplyDamage(attacker, target, damageRange, damageSettings);

            if (!settings.NoPushLogic)
            {
                // Passes the nullable launch position as given. ApplyPushLogic does its own
                // fallback to the attacker's position.
                ApplyPushLogic(attacker, target, settings.BulletLaunchPosition);
            }

            if (result.DamageValue > 0)
            {
                _isGettingHitSignal.Fire(new Signals.IsGettingHitSignal.SignalData() { Attacker = attacker, Victim = target, Damage = result });
            }

            // Checked apart from the damage check above, so each signal depends only on its own
            // field of the result.
            if (result.IsDodged)
            {
                _isDodgedSignal.Fire(new Signals.IsDodgedSignal.SignalData() { Attacker = attacker, Target = target });
            }
        }
        
        /// <summary>
        /// Geometry damage ignores dodge, crit and cover. The signal fires only when damage was
        /// really applied.
        /// </summary>
        public void Hit(Unit attacker, IDestroyableGeometry target, IntRange damageRange, bool isIgnoreArmor)
        {
            var result = _damageCalculator.CalculateDamage(attacker, target, damageRange, isIgnoreArmor);
            // The value returned by the geometry, not the calculated one, decides the signal. If
            // the geometry reports 0 applied, nothing fires.
            var appliedDamage = target.ApplyDamage(result.DamageValue);

            if (appliedDamage > 0)
            {
                _wallDamagedTrigger.Fire(new Signals.GeometryDamagedSignal.SignalData { Geometry = target });
            }
        }

        private void ApplyPushLogic(Unit attacker, GameEntity target, Model.WorldPosition? pushingSourcePosition)
        {
            // Without a weapon, or with PushChance 0, this returns before any random value is
            // drawn.
            var hasPush = attacker.Weapon.HasValue && attacker.Weapon.Value.PushChance > 0;
            if (!hasPush)
            {
                return;
            }

            // PushChance is a 0–1 fraction here, unlike crit and dodge, which are rolled on a
            // 0–100 scale.
            var isPush = _random.Range(0f, 1f) < attacker.Weapon.Value.PushChance;
            if (!isPush)
            {
                return;
            }

            pushingSourcePosition = pushingSourcePosition ?? attacker.Position.Value;
            // The push uses the weapon's PushImpulse, with the resolved source point as its
            // origin.
            _pushController.Push(pushingSourcePosition.Value.ToVector3(), target, attacker.Weapon.Value.PushImpulse);
        }
    }
}
