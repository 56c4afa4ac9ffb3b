/*
 * Drives a friendly bot unit while it guards a player unit. GotoProtectUnit picks a living player
 * unit and moves toward a random point around that unit's destination. It hands over to attacking
 * once the bot is near the guarded unit and an enemy is near the bot. The move is a self-guarded
 * move sequence, rebuilt through UpdateActionSequence when the guarded unit's destination changes.
 * The returned activity decides which logic runs on the next call, and BotDelayController gates
 * each transition, so a held step retries later.
 */
namespace Apocalypse.Commands.UnitAction
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using Apocalypse.Model;
    using Apocalypse.Model.Entity;
    using Apocalypse.NetClient.Models.Settings;
    using Services;
    using Services.Entity;
    using Zenject;

    public class FriendlyBotProtectionLogic : IDisposable
    {
        private readonly World _world;
        private readonly OldSelfGuardedMoveSequence.Factory _selfGuardingMoveFactory;
        private readonly PlayerUnitManager _playerUnitManager;
        private readonly UnitAlianceManager _alianceManager;
        private readonly NavModel _navModel;
        private readonly ActiveBotSettings _botSettings;
        private readonly BotDelayController _botDelayController;

        private Unit _unit;
        /// <summary>
        /// Current move toward the protection point, created by UpdateActionSequence and stepped at
        /// the end of GotoProtectUnit.
        /// </summary>
        private OldSelfGuardedMoveSequence _guardedMoveSequence;
        private int _botIndex;
        /// <summary>
        /// Guarded unit's destination that the current move was built for.
        /// </summary>
        private WorldPosition _trackDestination;

        public FriendlyBotProtectionLogic(FriendlyBotProtectionParams fixedParams)
        {
            _selfGuardingMoveFactory = fixedParams.SelfGuardingMoveFactory;
            _world = fixedParams.World;
            _playerUnitManager = fixedParams.PlayerUnitManager;
            _alianceManager = fixedParams.AlianceManager;
            _navModel = fixedParams.NavModel;
            _botSettings = fixedParams.BotSettings;
            _botDelayController = fixedParams.BotDelayController;
        }

        public void Initialize(Unit unit, int botIndex)
        {
            _unit = unit;
            _botIndex = botIndex;
        }

        public void Dispose()
        {
            _guardedMoveSequence?.Dispose();
        }

        /// <summary>
        /// Returns the same protect activity, or an AttackEnemyActivity. The switch happens when no
        /// living player unit exists, or when an enemy is found while the bot is close to the
        /// guarded unit.
        /// </summary>
        public FriendlyBotSequence.Activity GotoProtectUnit(FriendlyBotSequence.GotoProtectActivity activity)
        {
            // target born or spawn
            if (activity.UnitToProtect == null || !activity.UnitToProtect.IsFunctional.Value)
            {
                // The delay comes before the search, so a held call returns the activity unchanged
                // and the search retries on a later call.
                if (_botDelayController.Delay(_unit, DelayCommandType.FriendStartProtecting))
                    return activity;
                
                activity.UnitToProtect = TryFindLiveFriendlyUnit();
                if (activity.UnitToProtect == null)
                    return new FriendlyBotSequence.AttackEnemyActivity {Target = null};

                UpdateActionSequence(activity.UnitToProtect.Destination);
            }

            // After a fresh selection the tracked destination already matches. This rebuild
            // therefore fires on later calls when the guarded unit heads somewhere new and the
            // delay does not hold it.
            if (activity.UnitToProtect.Destination != _trackDestination &&
                !_botDelayController.Delay(_unit, DelayCommandType.FriendUpdateProtectingWhenTargetChangeDestination))
                UpdateActionSequence(activity.UnitToProtect.Destination);

            // Enemies are looked for only while the bot is within FriendBotFriendlyDistance of the
            // guarded unit; farther away, it keeps closing in.
            if (WorldPosition.IsInRange(activity.UnitToProtect.Position.Value, _unit.Position.Value, _botSettings.FriendBotFriendlyDistance))
            {
                var attackTarget = TryFindEnemyUnitInRange(_botSettings.FriendDetectEnemyDistance);
                if (attackTarget != null)
                {
                    if (!_botDelayController.Delay(_unit, DelayCommandType.FriendRandomDelayToStartAttack))
                        return new FriendlyBotSequence.AttackEnemyActivity {Target = attackTarget};
                }
            }
            
            _guardedMoveSequence.InvokeStep();
            return activity;
        }

        /// <summary>
        /// Same rule as the attacking logic: player units with lives left, spread across bots by
        /// _botIndex modulo the candidate count.
        /// </summary>
        private HumanUnit TryFindLiveFriendlyUnit()
        {
            var unitsCandidates = _world.HumanUnits
                .Where(x => x.LifeCount.Value > 0 && _playerUnitManager.IsPlayerEntity(x))
                .ToArray();
            
            return unitsCandidates.Length == 0 
                ? null : unitsCandidates.Length == 1 
                    ? unitsCandidates[0] : unitsCandidates[_botIndex % unitsCandidates.Length];
        }

        /// <summary>
        /// Nearest-first list of functional SimpleEnemyHuman units within range of the bot, with
        /// _botIndex choosing among them when there are several.
        /// </summary>
        private HumanUnit TryFindEnemyUnitInRange(float range)
        {
            var unitsCandidates = _world.HumanUnits
                .Where(x => x.IsFunctional.Value &&
                            _alianceManager.GetAliance(x) == Aliance.SimpleEnemyHuman &&
                            WorldPosition.IsInRange(x.Position.Value, _unit.Position.Value, range))
                .OrderBy(x => WorldPosition.DistanceSqr(x.Position.Value, _unit.Position.Value))
                .ToArray();

            return unitsCandidates.Length == 0 
                ? null : unitsCandidates.Length == 1 
                    ? unitsCandidates[0] : unitsCandidates[_botIndex % unitsCandidates.Length];
        }

        /// <summary>
        /// Replaces the move with one to a freshly chosen protection point and records the
        /// destination that point was based on.
        /// </summary>
        private void UpdateActionSequence(WorldPosition targetDesitnation)
        {
            if (_guardedMoveSequence != null)
                _guardedMoveSequence.Dispose();

            var destination = ChooseProtectDestination(targetDesitnation);

            _guardedMoveSequence = _selfGuardingMoveFactory.Create(_unit, destination, false);
            _trackDestination = targetDesitnation;
        }

        /// <summary>
        /// Samples FriendAttemptsToFindProtectionPlace random points around the target destination,
        /// each clamped to the nav model for this unit's move blockers. It returns the sample
        /// nearest an enemy, or, with no enemy, the first sample at once.
        /// </summary>
        public WorldPosition ChooseProtectDestination(WorldPosition targetDesitnation)
        {
            // The enemy is the first human in world order with lives left and a different
            // alliance, not necessarily the nearest.
            var enemyPosition = _world.HumanUnits.FirstOrDefault(x =>
                    x.LifeCount.Value > 0 && _alianceManager.GetAliance(x) != _alianceManager.GetAliance(_unit))
                ?.Position.Value;

            var targetPosition = targetDesitnation.ToVector2();
            var positionsToChoose = new List<WorldPosition>();
            for (int i = 0; i < _botSettings.FriendAttemptsToFindProtectionPlace; i++)
            {
                var normalizedDistancePunch = UnityEngine.Random.insideUnitCircle;
                // The direction comes from the random point, and its magnitude maps linearly into
                // the band between the minimum and maximum distance. Example: min 2, max 6 and a
                // sample of magnitude 0.5 give an offset of length 2 + 0.5 × 4 = 4.
                var distancePunch = normalizedDistancePunch.normalized * (_botSettings.FriendMinDistanceToPlayerUnit + 
                                                                          normalizedDistancePunch.magnitude * 
                                                                          (_botSettings.FriendMaxDistanceFromPlayerUnit - 
                                                                           _botSettings.FriendMinDistanceToPlayerUnit));

                var newPosition = targetPosition + distancePunch;
                var position = _navModel.ClampPosition(WorldPosition.FromVector2(newPosition), _unit.MoveBlockerFlags);
                if (enemyPosition == null)
                    return position;

                positionsToChoose.Add(position);
            }

            // Ordering by squared distance to the enemy puts the sample closest to the enemy
            // first.
            var candidates = positionsToChoose.OrderBy(x => WorldPosition.DistanceSqr(x, enemyPosition.Value));
            return candidates.First();
        }

        /// <summary>
        /// Builds a fresh logic from the shared params; Initialize must follow before use.
        /// </summary>
        public class Factory : IFactory<FriendlyBotProtectionLogic>
        {
            private readonly FriendlyBotProtectionParams _fixedParams;

            public Factory(FriendlyBotProtectionParams fixedParams)
            {
                _fixedParams = fixedParams;
            }

            public FriendlyBotProtectionLogic Create()
            {
                return new FriendlyBotProtectionLogic(_fixedParams);
            }
        }
    }

    /// <summary>
    /// Shared services the factory passes to every protection logic instance.
    /// </summary>
    public class FriendlyBotProtectionParams
    {
        public readonly OldSelfGuardedMoveSequence.Factory SelfGuardingMoveFactory;
        public readonly World World;
        public readonly PlayerUnitManager PlayerUnitManager;
        public readonly UnitAlianceManager AlianceManager;
        public readonly NavModel NavModel;
        public readonly ActiveBotSettings BotSettings;
        public readonly BotDelayController BotDelayController;

        public FriendlyBotProtectionParams(
            OldSelfGuardedMoveSequence.Factory selfGuardingMoveFactory,
            World world,
            PlayerUnitManager playerUnitManager,
            UnitAlianceManager alianceManager,
            NavModel navModel,
            ActiveBotSettings botSettings,
            BotDelayController botDelayController)
        {
            SelfGuardingMoveFactory = selfGuardingMoveFactory;
            World = world;
            PlayerUnitManager = playerUnitManager;
            AlianceManager = alianceManager;
            NavModel = navModel;
            BotSettings = botSettings;
            BotDelayController = botDelayController;
        }
    }
}
