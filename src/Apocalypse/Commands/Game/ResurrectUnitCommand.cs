/*
 * Runs every tick to manage lives-based respawn for human units. A dead unit's death tick is
 * recorded, and it is resurrected exactly TicksToResurrectUnitOnce ticks later with partial hit
 * points. It then gets a temporary invincibility shield plus an optional skill. Two dictionaries
 * carry state across ticks: death ticks, with a sentinel for units that will not return, and
 * shield start ticks. A game-over signal pushes all of that player's PvP units to the sentinel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Commands.UnitAction;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Setup.Settings;
using Apocalypse.Signals;
using Apocalypse.View.Entity;
using Apocalypse.View.UI;
using UnityEngine;
using Zenject;

namespace Apocalypse.Commands.Game
{
    public class ResurrectUnitCommand : GameCommand
    {
        private readonly DebugSettings _debugSettings;
        private readonly World _world;
        /// <summary>
        /// Maps each dead unit to the tick its current wait began, or to _finallyDeadTickMark once
        /// it has no lives left or its player is out.
        /// </summary>
        private readonly Dictionary<Unit, int> _unitsDeadOnTick;
        private readonly GameTime _gameTime;
        private readonly Apocalypse.Services.Entity.UnitAlianceManager _unitAlianceManager;
        private readonly GameSettings _gameSettings;
        private readonly EntityRootView _tempEntityRootView;
        private readonly TextPopupManager _textPopupManager;
        private readonly PlayerGameOverSignal _playerGameOverSignal;
        private readonly Apocalypse.Services.PlayerUnitManager _playerUnitManager;
        /// <summary>
        /// Maps each resurrected unit to the tick its shield started. Entries are overwritten on
        /// each new resurrection, not removed.
        /// </summary>
        private readonly Dictionary<Unit, int> _unitShields;
        private readonly Apocalypse.Services.LevelInit.SkillRepository _skillRepository;
        private readonly SkillApplier.Factory _skillApplierFactory;
        private readonly TextPopupSettings _textPopupSettings;
        private const int _finallyDeadTickMark = 999999;


        public ResurrectUnitCommand(
            [InjectOptional]DebugSettings debugSettings, 
            World world, 
            GameTime gameTime,
            Apocalypse.Services.Entity.UnitAlianceManager unitAlianceManager, 
            GameSettings gameSettings, 
            EntityRootView tempEntityRootView,
            TextPopupManager textPopupManager, 
            TextPopupSettings textPopupSettings, 
            PlayerGameOverSignal playerGameOverSignal,
            Apocalypse.Services.PlayerUnitManager playerUnitManager,
            Apocalypse.Services.LevelInit.SkillRepository skillRepository,
            SkillApplier.Factory skillApplierFactory)
        {
            _textPopupSettings = textPopupSettings;
            _debugSettings = debugSettings;
            _world = world;
            _gameTime = gameTime;
            _unitAlianceManager = unitAlianceManager;
            _gameSettings = gameSettings;
            _tempEntityRootView = tempEntityRootView;
            _textPopupManager = textPopupManager;
            _playerGameOverSignal = playerGameOverSignal;
            _playerUnitManager = playerUnitManager;
            _skillRepository = skillRepository;
            _skillApplierFactory = skillApplierFactory;
            _unitsDeadOnTick = new Dictionary<Unit, int>();
            _unitShields = new Dictionary<Unit, int>();

            // Dispose detaches this handler, so Dispose must run before this command is discarded.
            _playerGameOverSignal.Event += OnPlayerGameOver;
        }

        public override void Dispose()
        {
            _playerGameOverSignal.Event -= OnPlayerGameOver;
        }

        private void OnPlayerGameOver(PlayerGameOverSignal.Data data)
        {
            Guid playerId = data.PlayerId;
            List<Unit> units = _playerUnitManager.GetPvpPlayerUnits(playerId);

            for (int i = 0; i < units.Count; i++)
            {
                Unit unit = units[i];
                _unitsDeadOnTick[unit] = _finallyDeadTickMark;
            }
        }

        protected override GameCommandStatus PerformStep()
        {
            // A zero resurrect delay disables all death tracking. Shields are still timed out. The
            // ready check runs before the dead check on purpose. At the resurrect tick the stored
            // death tick must still match by equality, whereas CheckDeadUnits, seeing the delay
            // elapsed on a still-dead unit, would overwrite it with the current tick.
            if (_gameSettings.TicksToResurrectUnitOnce != 0)
            {
                CheckUnitsAreReadyToResurrect();
                CheckDeadUnits();
            }
            ProcessUnitShields();
            return GameCommandStatus.InProgress;
        }

        /// <summary>
        /// Only human units are tracked. On the first tick a unit is seen dead, it is recorded with
        /// the current tick if it has lives left, else with the sentinel. If it is found dead again
        /// after a full delay has elapsed, the timer restarts from now. For example, with a delay
        /// of 100, a death seen at tick 500 resurrects at 600; a later death seen at 750 restarts
        /// at 750.
        /// </summary>
        private void CheckDeadUnits()
        {
            for (int i = 0; i < _world.HumanUnits.Count; i++)
            {
                HumanUnit unit = _world.HumanUnits[i];
                if (!unit.IsFunctional.Value)
                {
                    if (!_unitsDeadOnTick.ContainsKey(unit))
                    {
                        if (unit.LifeCount.Value > 0)
                        {
                            _unitsDeadOnTick[unit] = _gameTime.Tick;
                            TempVisualizeResurrect(unit);
                        }
                        else
                        {
                            _unitsDeadOnTick[unit] = _finallyDeadTickMark;
                        }
                    }
                    else
                    {
                        int timerTick = _unitsDeadOnTick[unit];
                        bool timerExpired = timerTick == _finallyDeadTickMark;
                        if (timerExpired)
                        {
                            continue;
                        }
                    
                        bool isTimeToResurrect = _gameTime.Tick >= timerTick + _gameSettings.TicksToResurrectUnitOnce;
                        if (!isTimeToResurrect)
                        {
                            continue;
                        }

                        if (unit.LifeCount.Value > 0)
                        {
                            _unitsDeadOnTick[unit] = _gameTime.Tick;
                        }
                        else
                        {
                            _unitsDeadOnTick[unit] = _finallyDeadTickMark;
                        }
                    }
                }
            }
        }

        private void CheckUnitsAreReadyToResurrect()
        {
            foreach (KeyValuePair<Unit, int> unitDeadDataPair in _unitsDeadOnTick)
            {
                // Equality, not >=, so each recorded death triggers exactly one resurrection at
                // tick death + delay.
                if (unitDeadDataPair.Value + _gameSettings.TicksToResurrectUnitOnce == _gameTime.Tick)
                {
                    RessurectUnit(unitDeadDataPair.Key);
                    AddResurrectEffects(unitDeadDataPair.Key, _gameTime.Tick);
                }
            }
        }

        private void AddResurrectEffects(Unit unit, int tick)
        {
            unit.TempIsInvincible = true;
            _unitShields[unit] = tick;
            TempVisualizeShield(unit);

            // The effects skill is optional; resurrection proceeds without it when the repository
            // has no skill with this id.
            string skillName = "ExperimentalResurrectEffects";

            if (_skillRepository.HasSkillWithId(skillName))
            {
                var skillToApply = _skillRepository.GetById(skillName);
                SkillApplier skillApplier = _skillApplierFactory.Create(unit, skillToApply);
                skillApplier.AffectEntity(unit, unit.Position.Value);
            }
        }

        private void ProcessUnitShields()
        {
            foreach (KeyValuePair<Unit, int> unitShieldDataPair in _unitShields)
            {
                // Invincibility is cleared on the single tick where the shield duration has
                // elapsed since the resurrection.
                if (_gameTime.Tick == unitShieldDataPair.Value + _gameSettings.ExperimentalShieldTicksOnResurrect)
                {
                    unitShieldDataPair.Key.TempIsInvincible = false;
                }
            }
        }

        private void RessurectUnit(Unit unit)
        {
            // The debug options force 1 HP for the matching alliance. Otherwise hit points are
            // MaxHitPoints times a configured fraction; for example, 200 max at 0.5 gives 100.
            if (_debugSettings != null && _debugSettings.IsDebugSettingsEnabled &&
                _debugSettings.IsEnemyUnitsHave1Hp() && _unitAlianceManager.GetAliance(unit) == Services.Entity.Aliance.SimpleEnemyHuman)
            {
                unit.Resurrect(Fixed4X4.ToFloat((Fixed4X4)1));
            }
            else if (_debugSettings != null && _debugSettings.IsDebugSettingsEnabled &&
                     _debugSettings.IsFriendlyUnitsHave1Hp() && _unitAlianceManager.GetAliance(unit) == Services.Entity.Aliance.SimpleFriendlyHuman)
            {
                unit.Resurrect(Fixed4X4.ToFloat((Fixed4X4)1));
            }
            else
            {
                float resurrectHitpoints = Fixed4X4.ToFloat(unit.MaxHitPoints) * _gameSettings.ExperimentalResurrectPartOfHitpoints;
                unit.Resurrect(resurrectHitpoints);
            }
        }

        private void TempVisualizeResurrect(HumanUnit humanUnit)
        {
            var popupParams = new UITextPopup.Params();
            popupParams.Color = GetPopupColorForEntity(humanUnit);
            // The popup lasts as long as the wait; for example, 100 ticks of 0.05 s show it for 5
            // seconds.
            popupParams.Timeout = _gameSettings.TicksToResurrectUnitOnce * _gameTime.ConstantTickTime;
            UITextPopup popup = _textPopupManager.CreatePopup(popupParams, "ResurrectTextPopup");
            popup.TrackPosition(humanUnit.Position, _textPopupSettings.UnitCenterWorldOffset);
        }

        private Color GetPopupColorForEntity(GameEntity entity)
        {
            if (_playerUnitManager.IsPlayerEntity(entity))
            {
                return _textPopupSettings.ResurrectPlayerColor;
            }
            else if (_unitAlianceManager.GetIsFriendly(entity))
            {
                return _textPopupSettings.ResurrectAllyColor;
            }
            else
            {
                return _textPopupSettings.ResurrectEnemyColor;
            }
        }

        private void TempVisualizeShield(Unit unit)
        {
            // Enumerable.Single throws unless exactly one HumanUnitView belongs to this unit.
            HumanUnitView unitView = _tempEntityRootView.GetViewList<HumanUnitView>().Single(x => x.Entity == unit);
            float timeout = _gameTime.ConstantTickTime * _gameSettings.ExperimentalShieldTicksOnResurrect;
            unitView.TempShield.SetDisableAfter(timeout);
            unitView.TempShield.gameObject.SetActive(true);
        }

        public class Factory : Factory<ResurrectUnitCommand> { }
    }

    /// <summary>
    /// Floating countdown label over a unit, either a shield timer or a resurrect timer, redrawn
    /// each frame from the game tick.
    /// </summary>
    class TempTimerView : View.Profiler.ProfiledMonoBehaviour
    {
        private View.Utils.IResourcePool<UITextPopup, UITextPopup.Params> _tempTextPopupPool;
        private UITextPopup _timerLabel;
        private GameTime _gameTime;
        private int _endTick;
        private bool _isShieldLabel;
		
        public void Init(Apocalypse.Model.Entity.HumanUnit unit, View.Utils.IResourcePool<UITextPopup, UITextPopup.Params> tempTextPopupPool, GameTime gameTime, int ticksToShow, bool isShieldLabel)
        {
            // Assigning Update here means the per-frame text refresh is wired up only after Init
            // has supplied the tick source and label.
            Update = OnUpdate;

            _gameTime = gameTime;
            _endTick = _gameTime.Tick + ticksToShow;
            _isShieldLabel = isShieldLabel;
            _tempTextPopupPool = tempTextPopupPool;
            _timerLabel = _tempTextPopupPool.Create(_isShieldLabel ? "TempShieldTextPopup" : "ResurrectTextPopup",
                                                    new UITextPopup.Params { Text = string.Empty, Timeout = ticksToShow * _gameTime.ConstantTickTime });
            // Shield labels sit higher (120) than resurrect labels (30) so both can show over one
            // unit.
            _timerLabel.TrackPosition(unit.Position, new Vector2(0, _isShieldLabel ? 120 : 30));
            
        }

        private void OnUpdate()
        {
            int ticksLeft = _endTick - _gameTime.Tick;
            // Remaining seconds are rounded up before formatting. For example, 130 ticks of 0.05 s
            // is 6.5 s, shown as 00:07.
            TimeSpan timeSpan = TimeSpan.FromSeconds(Mathf.CeilToInt(_gameTime.ConstantTickTime * ticksLeft));
            string timerText = _isShieldLabel ? string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds)
                : string.Format("Resurrect {0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
            UpdateTimerText(timerText);
        }

        private void UpdateTimerText(string text)
        {
            _timerLabel.SetText(text);
        }
    }
}
