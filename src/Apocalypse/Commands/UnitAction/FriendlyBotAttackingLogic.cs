/*
 * Drives a friendly bot unit while it attacks. Each call to GotoAttackUnit checks the current
 * target. When the target is gone, it hands over to protecting a living player unit or picks a
 * nearby enemy, then moves and tries a skill. Movement runs through a self-guarded move sequence
 * aimed at the target, rebuilt when the target's destination changes. A two-state machine switches
 * to a short retreat once the unit has stood still for a set number of ticks, and back after
 * another span. BotDelayController gates most transitions, so a held step simply retries on a
 * later call. Initialize must run before GotoAttackUnit, and Dispose releases both move sequences.
 */
namespace Apocalypse.Commands.UnitAction
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using Apocalypse.Model;
    using Apocalypse.Model.Entity;
    using Apocalypse.NetClient.Models.Settings;
    using Infrastructure;
    using Services;
    using Services.Entity;
    using Zenject;

    public class FriendlyBotAttackingLogic : IDisposable
    {
        private readonly World _world;
        private readonly OldSelfGuardedMoveSequence.Factory _selfGuardingMoveFactory;
        private readonly PlayerUnitManager _playerUnitManager;
        private readonly UnitAlianceManager _alianceManager;
        private readonly GameTime _gameTime;
        private readonly BotPositionChooser _botPositionChooser;
        private readonly UnitCommandProcessor _unitCommandProcessor;
        private readonly BotSkillApplier _botSkillApplier;
        private readonly ActiveBotSettings _botSettings;
        private readonly BotDelayController _botDelayController;

        /// <summary>
        /// The bot's own unit, set by Initialize and used by every query and move below.
        /// </summary>
        private Unit _unit;
        /// <summary>
        /// Move toward the current attack target. It is created or replaced only by
        /// UpdateAttackAction, and it is stepped in MoveToTarget, or during a retreat that has no
        /// retreat move.
        /// </summary>
        private OldSelfGuardedMoveSequence _guardedMoveSequence;
        /// <summary>
        /// Index of the bot among its player's units. The candidate searches use it modulo the
        /// candidate count, so bots with different indexes can pick different units.
        /// </summary>
        private int _botIndex;
        /// <summary>
        /// Target destination the current guarded move was built for. A mismatch with the target's
        /// present destination triggers a rebuild.
        /// </summary>
        private WorldPosition _trackTargetDestination;
        private MoveActivity _moveActivity;
        /// <summary>
        /// Last observed position and the tick it was recorded. Together they measure how long the
        /// unit has stayed in place, and the tick also times the retreat state.
        /// </summary>
        private WorldPosition _lastPosition;
        private int _lastTickPositionKept;
        /// <summary>
        /// Move toward a retreat point, rebuilt each time a retreat starts. It stays null when no
        /// enemy or no retreat point is found.
        /// </summary>
        private OldSelfGuardedMoveSequence _moveRetreatAction;

        public FriendlyBotAttackingLogic(FriendlyBotAttackingParams fixedParams)
        {
            _selfGuardingMoveFactory = fixedParams.SelfGuardingMoveFactory;
            _world = fixedParams.World;
            _playerUnitManager = fixedParams.PlayerUnitManager;
            _alianceManager = fixedParams.AlianceManager;
            _gameTime = fixedParams.GameTime;
            // A separate chooser is created per instance. UpdateRetreatAction initializes it with
            // this bot's unit and an enemy before asking for a retreat point.
            _botPositionChooser = fixedParams.BotPositionChooser.Create();
            _unitCommandProcessor = fixedParams.UnitCommandProcessor;
            _botSkillApplier = fixedParams.BotSkillApplier;
            _botSettings = fixedParams.BotSettings;
            _botDelayController = fixedParams.BotDelayController;
        }

        public void Initialize(Unit unit, int botIndex)
        {
            _unit = unit;
            _botIndex = botIndex;
            // Every bot starts in MoveToTarget; the retreat state is entered only from
            // SwitchMovementActivity.
            _moveActivity = MoveActivity.MoveToTarget;
        }

        public void Dispose()
        {
            _guardedMoveSequence?.Dispose();
            _moveRetreatAction?.Dispose();
        }

        /// <summary>
        /// Returns the activity for the next call: the same attack activity, or a
        /// GotoProtectActivity when the target is lost and a living player unit exists. Example:
        /// the target dies while a player unit is alive, so the bot switches to protecting that
        /// unit instead of seeking another enemy.
        /// </summary>
        public FriendlyBotSequence.Activity GotoAttackUnit(FriendlyBotSequence.AttackEnemyActivity attackActivity)
        {
            // target loses
            if (attackActivity.Target == null || !attackActivity.Target.IsFunctional.Value)
            {
                // Protecting a living player unit takes priority over finding a new enemy.
                var playerUnitForProtect = TryFindLiveFriendlyUnit();
                if (playerUnitForProtect != null)
                    return new FriendlyBotSequence.GotoProtectActivity { UnitToProtect = playerUnitForProtect };

                // The new target is stored before the delay check. A held call therefore keeps the
                // search result, and the next call sees a functional target and skips this block.
                attackActivity.Target = TryFindEnemyUnitInRange(_botSettings.FriendRangeToFindNewEnemy);
                if (_botDelayController.Delay(_unit, DelayCommandType.FriendDelayToStartAttack))
                    return attackActivity;

                // With no enemy in range the activity stays an attack with a null target, so the
                // search repeats on each call.
                if (attackActivity.Target == null)
                    return attackActivity;
                
                UpdateAttackAction(attackActivity.Target);
            }

            UpdateAttackAction(attackActivity.Target);
            // While a skill action is running for this unit, movement, retreat timing and new
            // skills are all skipped for this call.
            bool unitIsChaneling = _unitCommandProcessor.GetAction(typeof(UnitSkillAction), _unit) != null;
            if (!unitIsChaneling)
            {
                // Order matters: the stay-in-place timer is refreshed first, then the movement
                // state may switch, and only then is the sequence for the current state stepped.
                UpdatePositionKeptTick();
                SwitchMovementActivity();
                AttackStep();

                // A skill is tried after movement and only when the skill delay does not hold it;
                // the unit is cast to HumanUnit for the applier.
                if (!_botDelayController.Delay(_unit, DelayCommandType.FriendApplySkill))
                    _botSkillApplier.TryApplySkill((HumanUnit)_unit);
            }
            return attackActivity;
        }

        /// <summary>
        /// Refreshes the timer only when the unit is functional, in MoveToTarget, and has changed
        /// position since the last check. A unit stuck in place leaves _lastTickPositionKept
        /// untouched, so the retreat timeout can expire.
        /// </summary>
        private void UpdatePositionKeptTick()
        {
            if (_unit.IsFunctional.Value && _moveActivity == MoveActivity.MoveToTarget && _lastPosition != _unit.Position.Value)
            {
                _lastPosition = _unit.Position.Value;
                _lastTickPositionKept = _gameTime.Tick;
            }
        }

        /// <summary>
        /// Example: the position last changed at tick 100 and FriendTicksToStartRetreat is 60. From
        /// tick 160 a retreat starts unless the random delay holds it, and
        /// FriendTicksToCompleteRetreat ticks later the bot returns to MoveToTarget.
        /// </summary>
        private void SwitchMovementActivity()
        {
            switch (_moveActivity)
            {
                case MoveActivity.MoveToTarget:
                    // friend don't move
                    if (_gameTime.Tick - _lastTickPositionKept >= _botSettings.FriendTicksToStartRetreat)
                    {
                        if (_botDelayController.Delay(_unit, DelayCommandType.FriendStartRetreatRandomDelay))
                            break;
                        UpdateRetreatAction();
                        _moveActivity = MoveActivity.ShortRetreat;
                        // Resetting the tick here makes it the start time of the new state, which
                        // the ShortRetreat case then measures from.
                        _lastTickPositionKept = _gameTime.Tick;
                    }

                    break;

                case MoveActivity.ShortRetreat:
                    if (_gameTime.Tick - _lastTickPositionKept >= _botSettings.FriendTicksToCompleteRetreat)
                    {
                        if (_botDelayController.Delay(_unit, DelayCommandType.FriendCompleteRetreatRandomDelay))
                            break;
                        _moveActivity = MoveActivity.MoveToTarget;
                        _lastTickPositionKept = _gameTime.Tick;
                    }

                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Rebuilds the retreat move from scratch. The previous move is disposed, an enemy is
        /// picked, and the position chooser, initialized with the bot and that enemy, supplies the
        /// destination.
        /// </summary>
        private void UpdateRetreatAction()
        {
            if (_moveRetreatAction != null)
            {
                _moveRetreatAction.Dispose();
                _moveRetreatAction = null;
            }

            // The weapon's current target is preferred. When it is null, the nearest human with
            // lives left in a different alliance from the bot is used.
            var enemyUnit = (Unit)_unit.Weapon.Value.Target.Value;
            if (enemyUnit == null)
            {
                var enemyUnitCandidates = new List<HumanUnit>();
                for (int i = 0; i < _world.HumanUnits.Count; i++)
                {
                    var human = _world.HumanUnits[i];
                    // A candidate only needs LifeCount above zero, so units that are not
                    // functional but still have lives are included.
                    if (human.LifeCount.Value > 0 && _alianceManager.GetAliance(human) != _alianceManager.GetAliance(_unit))
                        enemyUnitCandidates.Add(human);
                }

                enemyUnit = 
                    (from x in enemyUnitCandidates 
                    orderby WorldPosition.DistanceSqr(x.Position.Value, _unit.Position.Value) 
                    select x).FirstOrDefault();
            }

            if (enemyUnit != null)
            {
                _botPositionChooser
                    .Initialize(_unit, enemyUnit)
                    ;

                var retreatPosition = _botPositionChooser.ChooseRetreatDestination();
                // A null destination leaves _moveRetreatAction null, and AttackStep then keeps
                // stepping the attack move during the retreat state.
                if (retreatPosition != null)
                    _moveRetreatAction = _selfGuardingMoveFactory.Create(_unit, retreatPosition.Value, false);
            }
        }

        /// <summary>
        /// Steps the sequence for the current state. It relies on UpdateAttackAction having created
        /// _guardedMoveSequence earlier in the same GotoAttackUnit call.
        /// </summary>
        private void AttackStep()
        {
            switch (_moveActivity)
            {
                case MoveActivity.MoveToTarget:
                    _guardedMoveSequence.InvokeStep();
                    break;
                case MoveActivity.ShortRetreat:
                    if (_moveRetreatAction == null) // actually we don't know where is the enemy
                        _guardedMoveSequence.InvokeStep();
                    else
                        _moveRetreatAction.InvokeStep();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Builds or replaces the attack move. A rebuild happens when none exists yet, or when the
        /// target's destination differs from the tracked one and the update delay does not hold it.
        /// The delay is consulted only when the destination has actually changed.
        /// </summary>
        private void UpdateAttackAction(HumanUnit target)
        {
            var targetDestination = target.Destination;
            if (_guardedMoveSequence == null || (targetDestination != _trackTargetDestination && !_botDelayController.Delay(_unit, DelayCommandType.FriendDelayToUpdateAttackWhenTargetChangeDestination)))
            {
                if (_guardedMoveSequence != null)
                {                                       // nav model error can appear
                    // This sentinel stays tracked if the code below does not complete, so the next
                    // call sees a changed destination and tries again.
                    _trackTargetDestination = new WorldPosition(999, 999); // offworld point
                    _guardedMoveSequence.Dispose();
                }

                var destination = targetDestination;
                // Squared so it can be compared with DistanceSqr. Example: a setting of 3 gives 9,
                // so a target destination within 3 units of the bot's destination or position
                // counts as close.
                var rangeInMeters = _botSettings.FriendRangeUnderstandEnemyGoesToMe * _botSettings.FriendRangeUnderstandEnemyGoesToMe;
                if (WorldPosition.DistanceSqr(targetDestination, _unit.Destination) < rangeInMeters ||
                    WorldPosition.DistanceSqr(targetDestination, _unit.Position.Value) < rangeInMeters)
                {
                    // enemy not going somewhere, or already run from us
                    destination = target.Position.Value; 
                }

                // The tracked value is the target's destination even when the move aims at its
                // current position, so the close-range case does not cause a rebuild on every
                // call.
                _guardedMoveSequence = _selfGuardingMoveFactory.Create(_unit, destination, true);
                _trackTargetDestination = targetDestination;
            }
        }

        /// <summary>
        /// With two or more candidates, _botIndex spreads bots across different units, wrapping
        /// around when there are more bots than candidates.
        /// </summary>
        private HumanUnit TryFindLiveFriendlyUnit()
        {
            // Candidates are player units with lives left, in world list order; their functional
            // state is not checked. Example: three candidates and _botIndex 4 select index 1.
            var unitsCandidates = _world.HumanUnits
                .Where(x => x.LifeCount.Value > 0 && _playerUnitManager.IsPlayerEntity(x))
                .ToArray();
            
            return unitsCandidates.Length == 0 
                ? null : unitsCandidates.Length == 1 
                    ? unitsCandidates[0] : unitsCandidates[_botIndex % unitsCandidates.Length];
        }

        /// <summary>
        /// Picks a functional human in the SimpleEnemyHuman alliance within range, ordered nearest
        /// first. Example: two such enemies and _botIndex 3 give the second nearest, so bots with
        /// different indexes can spread across enemies.
        /// </summary>
        private HumanUnit TryFindEnemyUnitInRange(int range)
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
        /// Builds a fresh logic from the shared params; each instance still needs Initialize before
        /// use.
        /// </summary>
        public class Factory : IFactory<FriendlyBotAttackingLogic>
        {
            private readonly FriendlyBotAttackingParams _fixedParams;

            public Factory(FriendlyBotAttackingParams fixedParams)
            {
                _fixedParams = fixedParams;
            }

            public FriendlyBotAttackingLogic Create()
            {
                return new FriendlyBotAttackingLogic(_fixedParams);
            }
        }

        /// <summary>
        /// MoveToTarget follows the attack move. ShortRetreat follows the retreat move, or the
        /// attack move when no retreat move exists.
        /// </summary>
        private enum MoveActivity
        {
            MoveToTarget = 0,
            ShortRetreat,
        }
    }

    /// <summary>
    /// Bundles the shared services the factory passes to every attacking logic instance;
    /// BotPositionChooser is a factory called once per instance.
    /// </summary>
    public class FriendlyBotAttackingParams
    {
        public readonly OldSelfGuardedMoveSequence.Factory SelfGuardingMoveFactory;
        public readonly World World;
        public readonly PlayerUnitManager PlayerUnitManager;
        public readonly UnitAlianceManager AlianceManager;
        public readonly GameTime GameTime;
        public readonly BotPositionChooser.Factory BotPositionChooser;
        public readonly UnitCommandProcessor UnitCommandProcessor;
        public readonly BotSkillApplier BotSkillApplier;
        public readonly ActiveBotSettings BotSettings;
        public readonly BotDelayController BotDelayController;

        public FriendlyBotAttackingParams(
            OldSelfGuardedMoveSequence.Factory selfGuardingMoveFactory,
            World world, 
            PlayerUnitManager playerUnitManager,
            UnitAlianceManager alianceManager, 
            GameTime gameTime,
            BotPositionChooser.Factory botPositionChooser,
            UnitCommandProcessor unitCommandProcessor,
            BotSkillApplier botSkillApplier, 
            ActiveBotSettings botSettings,
            BotDelayController botDelayController)
        {
            SelfGuardingMoveFactory = selfGuardingMoveFactory;
            World = world;
            PlayerUnitManager = playerUnitManager;
            AlianceManager = alianceManager;
            GameTime = gameTime;
            BotPositionChooser = botPositionChooser;
            UnitCommandProcessor = unitCommandProcessor;
            BotSkillApplier = botSkillApplier;
            BotSettings = botSettings;
            BotDelayController = botDelayController;
        }
    }
}
