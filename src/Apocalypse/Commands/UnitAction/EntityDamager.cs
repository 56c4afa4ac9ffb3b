/*
 * Applies computed damage to a game entity and reacts to the outcome. DamageSettings carries
 * per-attack switches into DamageCalculator. EntityDamager zeroes the result for temporarily
 * invincible targets and decrements human life counts on a lethal hit, optionally for every human
 * of the same PvP player. It then writes the rounded damage to the target, and fires a
 * KillUnitSignal and a death report when a Unit goes from functional to not functional.
 */
using System.Linq;
using Apocalypse.Data;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Spatial;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services;
using Apocalypse.Services.Common;
using static Apocalypse.Signals.KillUnitSignal;
using JetBrains.Annotations;
using UnityEngine;

namespace Apocalypse.Commands.UnitAction
{
    /// <summary>
    /// Switches read by DamageCalculator for one attack; the bool fields default to false.
    /// </summary>
    public class DamageSettings
    {
        public bool IgnoreArmor;
        
        public bool IgnoreDodge;
        
        public bool IsCritPossible;

        public bool ApplyGeometryBuffs;

        /// <summary>
        /// If not provided, attacker's position is used for this parameter
        /// </summary>
        public WorldPosition BulletLaunchPosition;
    }

    public class EntityDamager
    {
        [NotNull]
        private readonly DamageCalculator _damageCalculator;

        [NotNull]
        private readonly GameSettings _gameSettings;

        [NotNull]
        private readonly PlayerUnitManager _playerUnitManager;

        [NotNull]
        private readonly Trigger _trigger;

        [NotNull]
        private readonly UnitDeathReporter _deathReporter;

        public EntityDamager([NotNull] DamageCalculator damageCalculator, [NotNull] GameSettings gameSettings, [NotNull] PlayerUnitManager playerUnitManager,
            [NotNull] Trigger trigger, [NotNull] UnitDeathReporter deathReporter)
        {
            _damageCalculator = damageCalculator;
            _gameSettings = gameSettings;
            _playerUnitManager = playerUnitManager;
            _trigger = trigger;
            _deathReporter = deathReporter;
        }

        [NotNull]
        public Damage ApplyDamage([NotNull] GameEntity attacker, [NotNull] GameEntity target, IntRange damageRange, DamageSettings damageSettings)
        {
            // Captured before damage so that the kill handling below runs only on the transition,
            // not on hits to an already non-functional unit.
            var wasUnitFunctional = false;

            var unit = target as Unit;
            if (unit != null)
            {
                wasUnitFunctional = unit.IsFunctional.Value;
            }

            var damage = _damageCalculator.CalculateDamage(attacker, target, damageRange, damageSettings);
            if (target.TempIsInvincible)
            {
                damage.DamageValue = 0;
            }
            else
            {
                // Life Pool Logic
                var appliedDamage = Fixed4X4.Min(target.HitPoints.Value, new Fixed4X4(Mathf.Round(damage.DamageValue)));
                
                var humanTarget = target as HumanUnit;
                if (humanTarget != null &&
                    appliedDamage > 0 &&
                    target.HitPoints.Value - appliedDamage == 0)
                {
                    // With the shared pool, every other human of the player loses a life, except
                    // those already on their last one.
                    if (_gameSettings.ExperimentalSharedUnitLifePool)
                    {
                        // substract count from each unit of this player
                        var playerId = _playerUnitManager.GetPvpPlayer(humanTarget);
                        var humans = _playerUnitManager.GetPvpPlayerUnits(playerId)
                            .OfType<HumanUnit>();
                        
                        foreach (var human in humans)
                        {
                            if (human != humanTarget && human.LifeCount.Value > 1)
                            {
                                human.LifeCount.Value--;
                            }
                        }
                    }
                    
                    // The hit human loses a life whether or not the pool is shared.
                    humanTarget.LifeCount.Value--;
                }

                // end of unit specific block
                damage.DamageValue = target.ApplyDamage(Mathf.Round(damage.DamageValue));
            }

            if (unit != null && wasUnitFunctional && !unit.IsFunctional.Value)
            {
                // The signal and the death report both run once, after the hit points have been
                // updated.
                _trigger.Fire(new Signals.KillUnitSignal.Data { Attacker = attacker, DeadUnit = unit });
                
                _deathReporter.LogDeath(attacker, unit);
            }

            return damage;
        }
    }
}
