/*
 * Turns player input signals into queued unit commands and keeps track of which entity view
 * carries out player orders. Initialize subscribes to the select and tap signals and to the
 * executive-entity selection signal, then fires that selection signal for the first player unit so
 * one view starts out active. Selecting a live player character makes it the active executor.
 * Selecting an entity that is not a simple friendly human queues a hunt sequence from the active
 * human unit. Selecting any other view, or tapping the ground, runs DetectAction, which stores a
 * candidate action in _detectedAction and fires a hint; Tap queues that action only when the
 * single-tap-to-move setting is on.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Apocalypse.Commands.UnitAction;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Spatial;
using Apocalypse.NetClient.Metrics;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services.Entity;
using Apocalypse.Services.Metrics;
using Apocalypse.Signals;
using Apocalypse.Utils;
using Apocalypse.View.Entity;
using Zenject;
using UnityEngine;
using ILogger = Apocalypse.Utils.ILogger;

// ReSharper disable once CheckNamespace
namespace Apocalypse.Services
{
    public class CommandSignalBridgeInDefaultMode : IInitializable, IDisposable
    {
        private readonly SelectObjectSignal _selectObjectSignal;
        private readonly TapSignal _tapSignal;
        private readonly World _world;

        private readonly PlayerCommandProcessor _playerCommandProcessor;
        private readonly PlayerUnitManager _playerUnitManager;
        private readonly UnitAlianceManager _unitAlianceManager;
        private readonly GatherResourceActionSequence.Factory _gatherResourceFactory;
        private readonly GotoOpenChestActionSequence.Factory _gotoOpenChestActionSequence;
        private readonly PrototypeUnitMoveSequence.Factory _moveUnitFactory;
        private readonly PrototypeUnitHunterSequence.Factory _unitAttackSequence;
        private readonly RepairGeometryActionSequence.Factory _repairWallFactory;

        private readonly HintActionSignal.Trigger _hintActionTrigger;

        private readonly NavModel _navModel;
        private readonly EntityRootView _entityRootView;
        private readonly GameSettings _gameSettings;
        private readonly WorldManager _worldManager;

        private readonly ExecutiveEntitySelectedSignal.Trigger _executiveEntitySelectedTrigger;
        private readonly ExecutiveEntitySelectedSignal _executiveEntitySelectedSignal;        
        private readonly ILogger _logger;

        /// <summary>
        /// Last action built by DetectAction. It is reset to null at the start of every detection,
        /// so Tap only ever queues the result of its own DetectAction call.
        /// </summary>
        private TeamAction _detectedAction;

        /// <summary>
        /// While true, DetectUnitAction returns a move to the clamped point before any wall,
        /// resource or crate check. Nothing in this class changes it.
        /// </summary>
        private bool _isThereOnlyMoveCommands = true;

        [Inject]
        public CommandSignalBridgeInDefaultMode(
            SelectObjectSignal selectObjectSignal,
            TapSignal tapSignal,
            World world,
            PlayerCommandProcessor playerCommandProcessor,
            PlayerUnitManager playerUnitManager,
            GatherResourceActionSequence.Factory gatherResourceFactory,
            RepairGeometryActionSequence.Factory repairWallFactory,
            GotoOpenChestActionSequence.Factory gotoOpenChestActionSequence,
            HintActionSignal.Trigger hintActionTrigger,
            NavModel navModel,
            ExecutiveEntitySelectedSignal.Trigger executiveEntitySelectedTrigger,
            ExecutiveEntitySelectedSignal executiveEntitySelectedSignal,
            EntityRootView entityRootView,
            GameSettings gameSettings,
            WorldManager worldManager,
            ILogger logger,
            PrototypeUnitMoveSequence.Factory moveUnitFactory,
            PrototypeUnitHunterSequence.Factory unitAttackSequence,
            UnitAlianceManager unitAlianceManager)
        {
            _selectObjectSignal = selectObjectSignal;
            _tapSignal = tapSignal;
            _world = world;
            _playerCommandProcessor = playerCommandProcessor;
            _playerUnitManager = playerUnitManager;
            _gatherResourceFactory = gatherResourceFactory;
            _repairWallFactory = repairWallFactory;
            _hintActionTrigger = hintActionTrigger;
            _navModel = navModel;
            _entityRootView = entityRootView;
            _gameSettings = gameSettings;
            _worldManager = worldManager;
            _logger = logger;
            _moveUnitFactory = moveUnitFactory;
            _unitAttackSequence = unitAttackSequence;
            _unitAlianceManager = unitAlianceManager;
            
            _executiveEntitySelectedTrigger = executiveEntitySelectedTrigger;
            _executiveEntitySelectedSignal = executiveEntitySelectedSignal;
            _gotoOpenChestActionSequence = gotoOpenChestActionSequence;
        }

        /// <summary>
        /// Removes the input handlers and the selection handler that Initialize added.
        /// </summary>
        public void Dispose()
        {
            SubscribeToInput(false);
            _executiveEntitySelectedSignal.Event -= OnExecutiveEntitySelected;
        }

        public void Initialize()
        {
            _logger.Info("CommandSignalBridgeInDefaultMode > initialized");
            
            // The selection handler is attached before the Fire below, because that Fire relies on
            // OnExecutiveEntitySelected to flag the first unit's view as active.
            SubscribeToInput(true);
            _executiveEntitySelectedSignal.Event += OnExecutiveEntitySelected;

            // The first entry from GetPlayerUnits becomes the initial executor, so Initialize
            // expects at least one player unit to exist.
            var character = _playerUnitManager.GetPlayerUnits()[0];
            _executiveEntitySelectedTrigger.Fire(character);
        }

        /// <summary>
        /// Toggles only the select and tap subscriptions; the executive-selection handler stays
        /// attached.
        /// </summary>
        public void Enable(bool isEnabled)
        {
            SubscribeToInput(isEnabled);
        }

        private void SubscribeToInput(bool isToSubscribe)
        {
            // Handlers are removed before they are re-added, so calling Enable(true) twice leaves
            // one subscription per signal rather than two.
            _selectObjectSignal.Event -= SelectObject;
            _tapSignal.Event -= Tap;            

            if (isToSubscribe)
            {
                _selectObjectSignal.Event += SelectObject;
                _tapSignal.Event += Tap;                
            }
        }
        
        /// <summary>
        /// Handles three cases: an executive view owned by the player, an executive view of a
        /// non-friendly entity, and any other selectable view.
        /// </summary>
        private void SelectObject(ISelectableView view)
        {
            var executiveEntityView = view as ISelectableToExecutePlayerOrders;

            if (executiveEntityView != null)
            {
                if (_playerUnitManager.IsPlayerEntity (view.Entity))
                {
                    // "Character" case
                    var unit = view.Entity as Unit;
                    // Player entities that are not units, or units that are not functional, are
                    // ignored and selection does not change.
                    bool isLiveCharacter = unit != null && unit.IsFunctional.Value;
                    if (isLiveCharacter)
                    {
                        _executiveEntitySelectedTrigger.Fire(executiveEntityView.Entity);
                        SimpleProfiler.Track(Metrics.CharUnitTap);
                    }
                }
                else if (_unitAlianceManager.GetAliance(view.Entity) != Aliance.SimpleFriendlyHuman)
                {
                    // attack to enemy opponent case
                    var attackerUnit = GetActiveUnit();
                    if (attackerUnit == null)
                        return;
                    // Here view.Entity must be a Unit, because the explicit cast throws if it is
                    // not. The hunt sequence is queued straight away, without going through
                    // DetectAction.
                    var moveAttackSequence = _unitAttackSequence.Create(attackerUnit.Entity, (Unit)view.Entity);
                    var playerAction = new SingleUnitInTeamAction(moveAttackSequence);
                    _playerCommandProcessor.AddPlayerCommand(playerAction);
                    _hintActionTrigger.Fire(playerAction);
                }
            }
            else
            {
                var activeUnit = GetActiveUnit();
                if (activeUnit != null)
                {
                    // full action detect for and activatedUnit execution by Tap to IEntityView
                    var position = ((Component)view).transform.position;
                    // This path only detects the action and fires its hint; unlike Tap, it never
                    // queues _detectedAction.
                    DetectAction(activeUnit.Entity, new WorldPosition(position.x, position.z));
                    view.Select();  // select view, to make visual confirm of tap action
                }
            }   
        }

        /// <summary>
        /// Activates the view whose entity matches and deactivates every other one, so at most one
        /// view is flagged active. GetActiveUnit and GetActiveExecutiveEntity depend on this, since
        /// SingleOrDefault throws when more than one view matches.
        /// </summary>
        private void OnExecutiveEntitySelected(GameEntity selectedEntity)
        {
            var executiveEntityViews = _entityRootView.GetViewList<ISelectableToExecutePlayerOrders>();

            foreach (var executiveEntityView in executiveEntityViews)
            {
                var isEntitySelectedForControl = selectedEntity == executiveEntityView.Entity;
                executiveEntityView.ActivateToExecutePlayerOrder(isEntitySelectedForControl);
                if (isEntitySelectedForControl)
                    executiveEntityView.Select();
            }
        }


        private class Metrics
        {
            /// <summary>
            /// Tracked when a live player character is selected. It is tagged "Experiments", and
            /// its name/value pair is CharSelection/UnitTap.
            /// </summary>
            public static readonly MetricsMeta CharUnitTap =
                new MetricsMeta("Experiments", new[] {"name", "value"}, new[] {"CharSelection", "UnitTap"});
        }

        private void Tap(TapSignal.Param tapData)
        {
            if (DebugData.MeasureCommandDelay.IsEnabled)
            {
                // The command-delay stopwatch starts before the unit-tap check, so timing begins
                // even for taps that return early.
                DebugData.MeasureCommandDelay.Stopwatch = Stopwatch.StartNew();
                DebugData.MeasureCommandDelay.Unit = GetActiveExecutiveEntity().Entity;
            }
            
            // From here on, only taps not flagged as landing on a unit are handled.
            if (tapData.IsTapedOnUnit)
                return;
            
            var executiveEntity = GetActiveExecutiveEntity();
            if (executiveEntity == null)
                return;

            var worldPosition = WorldPosition.FromVector3(tapData.Position);
            // Taps outside the world manager's current active area are dropped, and no action is
            // detected.
            if (!_worldManager.ActiveArea.Value.ContainsPoint(worldPosition))
            {
                return;
            }

            // The active executive entity is cast to Unit here, so it must be a Unit.
            DetectAction((Unit) executiveEntity.Entity, worldPosition);
            // When single-tap movement is off, the hint still fires inside DetectAction, but no
            // command is queued.
            if (_gameSettings.IsToUseSingleTapToMoveUnits && _detectedAction != null)
            {
                _playerCommandProcessor.AddPlayerCommand(_detectedAction);                
            }
        }

        private HumanUnitView GetActiveUnit()
        {
            // Returns null when no human unit view is active. If more than one is active,
            // SingleOrDefault throws.
            var activeUnit = _entityRootView.GetViewList<HumanUnitView>().SingleOrDefault(x => x.IsActivatedToExecutePlayerOrder);
            return activeUnit;
        }

        private ISelectableToExecutePlayerOrders GetActiveExecutiveEntity()
        {
            var executiveEntity = _entityRootView.GetViewList<ISelectableToExecutePlayerOrders>().SingleOrDefault(x => x.IsActivatedToExecutePlayerOrder);
            return executiveEntity;
        }

        /// <summary>
        /// Neither caller passes moveToEmptyPosition, so it is always true here.
        /// </summary>
        private void DetectAction (Unit actor, WorldPosition position, bool moveToEmptyPosition = true)
        {            
            _detectedAction = null;

            var unitAction = DetectUnitAction(actor, position, moveToEmptyPosition);
            
            if (unitAction != null)
            {
                // The detected sequence is wrapped as a single-unit team action, and the hint is
                // fired with the unwrapped action.
                _detectedAction = new SingleUnitInTeamAction((UnitActionSequence) unitAction);
                _hintActionTrigger.Fire(unitAction);
            }
        }

        private IVisualizableAction DetectUnitAction(Unit unit, WorldPosition location, bool moveToEmptyPosition)
        {
            if (_isThereOnlyMoveCommands)
            {
                // The tap point is clamped against the unit's own move blocker flags, so the move
                // target fits how that unit may move.
                var clampedLocation = _navModel.ClampPosition(location, unit.MoveBlockerFlags);
                return _moveUnitFactory.Create(unit, clampedLocation);
            }

            // Checks run in a fixed priority order: damaged walls (debug core mode only), then
            // live resource supplies, then non-empty crates, then a plain move. The first match
            // wins.
            if (DebugData.IsDebugCoreMode)
            {
                var wallAction = ProcessWalls(unit, location);
                if (wallAction != null)
                    return wallAction;                
            }
            
            var resourceAction = ProcessResourceSupplies(unit, location);
            if (resourceAction != null)
                return resourceAction;

            // Crate actions need a HumanUnit, and this cast throws for any other unit type.
            var crateAction = ProcessAllCrates((HumanUnit)unit, location);
            if (crateAction != null)
            {
                return crateAction;
            }

            IVisualizableAction moveAction = null;
            // When moveToEmptyPosition is false and nothing else matched, null is returned and no
            // action is detected.
            if (moveToEmptyPosition)
                moveAction = _moveUnitFactory.Create(unit, _navModel.ClampPosition(location, unit.MoveBlockerFlags));
            return moveAction;
        }

        private UnitActionSequence ProcessWalls(Unit unit, WorldPosition location)
        {
            // Looks at the tiles around the location; tiles that are null or have no wall list are
            // skipped.
            var crossTiles = _world.Level.GetTileCrossAt(location);
            foreach (var tile in crossTiles)
            {
                if (tile == null || tile.Walls == null)
                    continue;

                for (var i = 0; i < tile.Walls.Count; i ++)
                {
                    var wall = tile.Walls[i];
                    if (!wall.IsDamaged)
                        continue;

                    var distFromWall = WorldPosition.DistanceSqr(wall.CenterPosition, location);
                    // The squared distance is compared with 0.2, so the wall centre must lie
                    // within about 0.447 units. For example, an offset of (0.3, 0.3) gives 0.18
                    // and matches, while (0.4, 0.3) gives 0.25 and does not.
                    if (distFromWall <= 0.2f)
                    {
                        var wallRepairAction = _repairWallFactory.Create(unit, wall);
                        return wallRepairAction;
                    }
                }
                
            }

            return null;
        }

        private UnitActionSequence ProcessResourceSupplies(Unit unit, WorldPosition location)
        {
            for (int i = 0; i < _world.ResourceSupplies.Count; i++)
            {
                var supply = this._world.ResourceSupplies[i];
                // Supplies that are no longer alive are skipped.
                if (!supply.IsAlive.Value)
                    continue;

                // The first live supply whose navigation footprint covers the point is chosen, so
                // list order decides between overlapping supplies.
                if (supply.NavOccupier.IsPointOccupied(location))
                {
                    var gatherResourceSequence = this._gatherResourceFactory.Create(unit, supply);
                    return gatherResourceSequence;
                }
            }
            return null;
        }

        private UnitActionSequence ProcessAllCrates(HumanUnit unit, WorldPosition location)
        {
            for (int i = 0; i < _world.CropContainers.Count; i++)
            {
                var crate = _world.CropContainers[i];
                if (crate.IsEmpty)
                    continue;

                // This uses a plain distance strictly below 0.2, a tighter radius than the
                // squared-distance test used for walls.
                if (WorldPosition.Distance(crate.Position.Value, location) < 0.2f)
                {
                    var gotoOpenChestActionSequence = this._gotoOpenChestActionSequence.Create(unit, crate);
                    return gotoOpenChestActionSequence;
                }
            }

            return null;
        }
    }
}
