/*
 * Runs a friendly bot unit as an action sequence that alternates between a protecting and an
 * attacking activity. Each Step hands the current activity object to the matching logic, and the
 * activity returned becomes the one for the next step. The logics therefore switch control by
 * returning a different activity type. The constructor works out the unit's index among its
 * player's units and gives it to both logics.
 */
namespace Apocalypse.Commands.UnitAction
{
    using System;
    using System.Linq;
    using Apocalypse.Model.Entity;
    using Services;
    using Infrastructure;
    using Zenject;

    public class FriendlyBotSequence : UnitActionSequence 
    {
        private readonly FriendlyBotProtectionLogic _friendlyBotProtectionLogic;
        private readonly FriendlyBotAttackingLogic _friendlyBotAttackingLogic;
        /// <summary>
        /// Current activity; its runtime type decides which logic the next Step calls.
        /// </summary>
        private Activity _activity;

        [Inject]
        public FriendlyBotSequence(Unit unit, FriendlyBotSequenceParams fixedParams) 
            : base(unit, fixedParams.Processor)
        {
            _friendlyBotProtectionLogic = fixedParams.FriendlyBotProtectionLogic.Create();
            _friendlyBotAttackingLogic = fixedParams.FriendlyBotAttackingLogic.Create();

            // The index is the unit's position in its player's unit list, matched by ConfigId.
            // Single requires exactly one session entry for that player and throws otherwise.
            var botPlayerId = fixedParams.PlayerUnitManager.GetPvpPlayer(unit);
            var playerData = fixedParams.SessionData.PvpPlayers.Single(x => x.PlayerId == botPlayerId);
            var unitIndex = playerData.Units.ToList().FindIndex(x => x.UnitId == unit.ConfigId);
            
            _friendlyBotProtectionLogic.Initialize(Unit, unitIndex);
            _friendlyBotAttackingLogic.Initialize(Unit, unitIndex);

            // Starting with no unit to protect makes the first step search for one.
            _activity = new GotoProtectActivity {UnitToProtect = null};
        }

        protected override ActionStatus Step()
        {
            // A non-functional unit pauses the bot while it still has lives and ends the sequence
            // once LifeCount reaches zero.
            if (!Unit.IsFunctional.Value)
                return ((HumanUnit)Unit).LifeCount.Value > 0 ? ActionStatus.InProgress : ActionStatus.Complete;

            if (_activity is GotoProtectActivity)
                _activity = _friendlyBotProtectionLogic.GotoProtectUnit((GotoProtectActivity)_activity);
            else if (_activity is AttackEnemyActivity)
                _activity = _friendlyBotAttackingLogic.GotoAttackUnit((AttackEnemyActivity)_activity);
            
            // While the unit is functional the sequence never completes on its own.
            return ActionStatus.InProgress;
        }

        public override void Dispose()
        {
            _friendlyBotProtectionLogic.Dispose();
            _friendlyBotAttackingLogic.Dispose();
        }


        /// <summary>
        /// Marker base type; the two subclasses carry the state each logic reads and updates
        /// between steps.
        /// </summary>
        public abstract class Activity
        {
        }

        public class GotoProtectActivity : Activity
        {
            public enum ProtectActivity
            {
                GotoUnit = 0,
                GotoEnemy,
            }

            public HumanUnit UnitToProtect;
            public ProtectActivity SubActivity;
        }

        public class AttackEnemyActivity : Activity
        {
            public HumanUnit Target;
        }

        /// <summary>
        /// Creates a sequence for a given unit, reusing the same params for every unit.
        /// </summary>
        public class Factory : IFactory<Unit, FriendlyBotSequence>
        {
            private readonly FriendlyBotSequenceParams _fixedParams;

            public Factory(FriendlyBotSequenceParams fixedParams)
            {
                _fixedParams = fixedParams;
            }

            public FriendlyBotSequence Create(Unit param)
            {
                return new FriendlyBotSequence(param, _fixedParams);
            }
        }
    }

    /// <summary>
    /// Services shared by all friendly bot sequences, including the factories for the two logics.
    /// </summary>
    public class FriendlyBotSequenceParams
    {
        public readonly Infrastructure.UnitCommandProcessor Processor;
        public readonly PlayerUnitManager PlayerUnitManager;
        public readonly GameSessionData SessionData;
        public readonly FriendlyBotProtectionLogic.Factory FriendlyBotProtectionLogic;
        public readonly FriendlyBotAttackingLogic.Factory FriendlyBotAttackingLogic;

        public FriendlyBotSequenceParams(
            Infrastructure.UnitCommandProcessor processor,
            PlayerUnitManager playerUnitManager, 
            GameSessionData sessionData,
            FriendlyBotProtectionLogic.Factory friendlyBotProtectionLogic,
            FriendlyBotAttackingLogic.Factory friendlyBotAttackingLogic)
        {
            Processor = processor;
            PlayerUnitManager = playerUnitManager;
            SessionData = sessionData;
            FriendlyBotProtectionLogic = friendlyBotProtectionLogic;
            FriendlyBotAttackingLogic = friendlyBotAttackingLogic;
        }
    }
}
