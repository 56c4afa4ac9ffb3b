/*
 * Turns tap and drag input into a skill command for one unit while skill mode is on. Enable first
 * tears down the previous session, then either applies the skill at once (caster-applied skills,
 * or a single-click auto target that locks) or subscribes Tap and Drag, and for non-raycast skills
 * also follows the owner's position each frame. A drag clamps points outside cast range or line of
 * sight to a reachable point, moves the area decal, and on release applies the skill unless it was
 * released over the cancel area. In auto-lock mode a per-frame poll keeps a locked target until
 * the first tap or drag switches to manual targeting. ApplyUnitSkill fires the scheduled-skill
 * signal, shows the visualizer and queues a SingleUnitInTeamAction.
 */
using System;
using Apocalypse.Commands.UnitAction;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.Navigation;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Signals;
using Apocalypse.Utils;
using Apocalypse.View.Effects;
using Apocalypse.View.UI;
using UniRx;
using UnityEngine;
using Zenject;
using Unit = Apocalypse.Model.Entity.Unit;

namespace Apocalypse.Services
{
  public class CommandSignalBridgeInSkillMode : IDisposable
  {
    private readonly INavProvider _navProvider;
    private readonly PlayerCommandProcessor _playerCommandProcessor;
    private readonly CameraController _cameraController;
    private readonly PlayerUnitScheduledSkillSignal.Trigger _playerUnitScheduledSkillTrigger;
    private readonly UpdateSkillDecalViewSignal.Trigger _updateSkillAreaVisualizerTrigger;
    private readonly SwitchSkillPanelToDragModeSignal.Trigger _switchSkillPanelToDragModeTrigger;
    private readonly WorldManager _worldManager;
    private readonly CancelUISkillModeSignal.Trigger _cancelUiSkillModeTrigger;
    private readonly BulletRaycaster _raycaster;
    private readonly IFactory<Unit, UnitSkill, WorldPosition, UnitSkillAction> _unitSkillActionFactory;
    private readonly ScheduledSkillVisualizer _scheduledSkillVisualizer;
    private readonly ExperimentalAutoSkillTargeting _autoSkillTargeting;
    private readonly ApplySkillToAutoTargetSignal _applySkillToAutoTargetSignal;
    private readonly DragSignal _dragSignal;
    private readonly TapSignal _tapSignal;
    /// <summary>
    /// Holds the per-session subscriptions (the IsFunctional watch, the position observer, the
    /// per-frame lock poll); Unsubscribe clears it rather than disposing it, so the same instance
    /// is reused by every session.
    /// </summary>
    private readonly CompositeDisposable _disposables;
    private readonly TempShowCancelSkillButtonSignal.Trigger _showCancelSkillButtonTrigger;
    
    // cached values for the skill mode session 
    private UnitSkill _skill;
    private UiSkillCancelDragArea _cancelSkillAreaOnDrag;
    /// <summary>
    /// Set by an accepted drag Start and cleared only by Unsubscribe; OnUnitPositionUpdated does
    /// nothing while it is false.
    /// </summary>
    private bool _isDragModeStarted;
    /// <summary>
    /// World point last sent to the decal; FindClosePointToSkillArea also uses it as the fallback
    /// when a new point is blocked.
    /// </summary>
    private Vector3 _lastDragPoint;
    
    
    private Unit _unit;
    /// <summary>
    /// Unit position seen by the previous OnUnitPositionUpdated call, used to work out how far the
    /// unit moved since then.
    /// </summary>
    private WorldPosition _lastUnitPos;
    /// <summary>
    /// Becomes true on the first tap or drag, after which TryLockTarget stops overwriting the
    /// player's choice with the auto target.
    /// </summary>
    private bool _isManualTargetting;

    [Inject]
    public CommandSignalBridgeInSkillMode(
        TapSignal tapSignal,
        PlayerCommandProcessor playerCommandProcessor,
        PlayerUnitScheduledSkillSignal.Trigger playerUnitScheduledSkillTrigger,
        UpdateSkillDecalViewSignal.Trigger updateSkillAreaVisualizerTrigger,
        UnitSkillAction.Factory unitSkillActionFactory,
        CameraController cameraController,
        DragSignal dragSignal,
        INavProvider navProvider,
        WorldManager worldManager,
        CancelUISkillModeSignal.Trigger cancelUISkillModeTrigger,
        BulletRaycaster raycaster,
        SwitchSkillPanelToDragModeSignal.Trigger switchSkillPanelToDragModeTrigger,
        ScheduledSkillVisualizer scheduledSkillVisualizer,
        ExperimentalAutoSkillTargeting autoSkillTargeting,
        ApplySkillToAutoTargetSignal applySkillToAutoTargetSignal,
        TempShowCancelSkillButtonSignal.Trigger showCancelSkillButtonTrigger)
    {
      _scheduledSkillVisualizer = scheduledSkillVisualizer;
      _autoSkillTargeting = autoSkillTargeting;
      _applySkillToAutoTargetSignal = applySkillToAutoTargetSignal;
      _showCancelSkillButtonTrigger = showCancelSkillButtonTrigger;
      _tapSignal = tapSignal;
      _playerCommandProcessor = playerCommandProcessor;
      _playerUnitScheduledSkillTrigger = playerUnitScheduledSkillTrigger;
      _updateSkillAreaVisualizerTrigger = updateSkillAreaVisualizerTrigger;
      _unitSkillActionFactory = unitSkillActionFactory;
      _cameraController = cameraController;
      _dragSignal = dragSignal;
      _navProvider = navProvider;
      _worldManager = worldManager;
      _cancelUiSkillModeTrigger = cancelUISkillModeTrigger;
      _raycaster = raycaster;
      _switchSkillPanelToDragModeTrigger = switchSkillPanelToDragModeTrigger;
      _disposables = new CompositeDisposable();
    }
    
    public void Dispose()
    {
      Unsubscribe();
    }
    
    private void Unsubscribe()
    {
      _tapSignal.Event -= Tap;
      _dragSignal.Event -= Drag;
      // Releases the camera lock so leaving skill mode in the middle of a drag does not leave the
      // camera frozen.
      _cameraController.LockCameraDrag(false);
      _isDragModeStarted = false;
      _disposables.Clear();
      
      // Also drops any locked auto target and detaches the auto-target apply handler, whether or
      // not lock mode was entered.
      ExitTryLockTargetMode();
    }

    public void Enable(UnitSkill skill, UiSkillCancelDragArea cancelSkillAreaOnDrag)
    {
      // Unsubscribing first means repeated Enable calls never stack handlers; a null skill leaves
      // the bridge fully off, which is how skill mode is switched off.
      Unsubscribe();
      
      if (skill != null)
      {
        SetupSkillActivationMode(skill, cancelSkillAreaOnDrag);
      }
    }

    private void SetupSkillActivationMode(UnitSkill skill, UiSkillCancelDragArea cancelSkillAreaOnDrag)
    {
      _unit = skill.GetOwner();

      // Cancels the whole UI skill mode as soon as the owner stops being functional; this watch is
      // added before the early returns, so it lasts until the next Unsubscribe.
      _unit.IsFunctional
        .Where(x => !x)
        .Subscribe(x => _cancelUiSkillModeTrigger.Fire())
        .AddTo(_disposables);
      
      // Skills applied on the caster target the unit's own position and never enter tap or drag
      // handling.
      if (skill.IsApplyingImmediatelyOnCaster())
      {
        ApplyUnitSkill(_unit, skill, _unit.Position.Value.ToVector3());
        return;
      }

      if (_autoSkillTargeting.IsExperimentalAutoTargetting(skill))
      {
        if (_autoSkillTargeting.IsApplySkillInSingleClick())
        {
          // Single-click mode tries one lock; if nothing is locked it falls through to ordinary
          // tap and drag input without per-frame polling.
          _autoSkillTargeting.TryLockTargetForSkill(_unit, skill);
          Vector3? lockedTarget = _autoSkillTargeting.GetLockedTarget();
          if (lockedTarget != null)
          {
            ApplyUnitSkill(_unit, skill, lockedTarget.Value);     
            return;
          }
        }
        else
        {
          // Otherwise poll for a target every frame and wait for ApplySkillToAutoTargetSignal to
          // fire the skill.
          EnterTryLockTargetMode();
        }
      }
      
      _skill = skill;
      _cancelSkillAreaOnDrag = cancelSkillAreaOnDrag;

      _tapSignal.Event += Tap;
      _dragSignal.Event += Drag;
        
      // Only non-raycast skills follow the unit, so a dragged decal moves with the unit while it
      // walks.
      if (!(_skill is IRaycastSkill))
      {
        _unit.Position
            .ObserveOnUpdate()
            .ProfiledSubscribe(OnUnitPositionUpdated, nameof(CommandSignalBridgeInSkillMode) + ".OnUnitPositionUpdated")
            .AddTo(_disposables);
      }
    }

    private void EnterTryLockTargetMode()
    {
      _isManualTargetting = false;
      _applySkillToAutoTargetSignal.Event += OnApplySkillToAutoTargetSignal;
      // Added to _disposables, so Unsubscribe stops the poll.
      Observable.EveryUpdate().Subscribe(x => { TryLockTarget(); }).AddTo(_disposables);
    }  
    
    private void OnApplySkillToAutoTargetSignal(ApplySkillToAutoTargetSignal.Data data)
    {
      Vector3? lockedTarget = _autoSkillTargeting.GetLockedTarget();
      // With no locked target the apply signal is ignored and skill mode stays open.
      if (lockedTarget == null)
      {
        return;
      }
      ApplyUnitSkill(_unit, _skill, lockedTarget.Value);      
    }    
    
    private void ExitTryLockTargetMode()
    {
      _autoSkillTargeting.ResetTargetForSkill();
      _applySkillToAutoTargetSignal.Event -= OnApplySkillToAutoTargetSignal;
    }  
    
    private void TryLockTarget()
    {
      // After a tap or drag the poll keeps running but does nothing.
      if (_isManualTargetting)
      {
        return;
      }

      _autoSkillTargeting.TryLockTargetForSkill(_unit, _skill);
      Vector3? lockedTarget = _autoSkillTargeting.GetLockedTarget();
      if (lockedTarget != null)
      {
        // If the target is lost the decal simply stays at its last point.
        _updateSkillAreaVisualizerTrigger.Fire(lockedTarget.Value);
      }      
    }

    public void OnUnitPositionUpdated(WorldPosition pos)
    {
      if (!_isDragModeStarted)
      {
        return;
      }
      
      // dragPoint keeps the point shown before the move, while _lastDragPoint is shifted against
      // the unit's movement; the shifted value only serves as the fallback inside
      // FindClosePointToSkillArea and is then overwritten. Example: the unit moves +1 on x, so
      // _lastDragPoint moves -1 on x while the shown point stays unless it has left the area.
      var dragPoint = _lastDragPoint;
      var unitPositionDelta = pos - _lastUnitPos;

      _lastDragPoint -= unitPositionDelta.ToVector3();
      
      // A hack, when skill is bound to unit, so if the skill area is quite small (e.g. grenade)
      // along with unit moves the area, so when the unit moves closer to the point, the area is moving away
      // so the point goes outside the area again, so we should lock it near the circle border
      if (!(_skill is IRaycastSkill) && IsPointOutsideSkillArea(_unit, dragPoint))
      {
        dragPoint = FindClosePointToSkillArea(_unit, dragPoint);
      }

      _updateSkillAreaVisualizerTrigger.Fire(dragPoint);
      _lastDragPoint = dragPoint;
      
      // Remembered so the next frame's delta starts from here.
      _lastUnitPos = pos;
    }

    private void Drag(DragSignal.Param dragData)
    {
      // Any drag switches to manual targeting, hiding the cancel button and dropping the auto
      // lock.
      SetManualTargetting();

      var phase = dragData.DragPhase;
      var skillTargetPoint = dragData.WorldPoint;
      var unit = _skill.GetOwner();

      // Drag mode starts only on a Start phase at a valid point; other phases before that are
      // ignored, so a drag that begins outside the area never picks a target.
      if (!_isDragModeStarted)
      {
        if (phase != DragSignal.DragPhase.Start)
          return;

        if (!(_skill is IRaycastSkill) && IsPointOutsideSkillArea(unit, skillTargetPoint))
          return;

        // Locks the camera so the drag moves the target instead of the view.
        _cameraController.LockCameraDrag(true);
        _isDragModeStarted = true;
        _switchSkillPanelToDragModeTrigger.Fire();
        _lastDragPoint = skillTargetPoint;
      }

      // Start falls through to here as well, so the first decal update happens on the same event.
      if (phase != DragSignal.DragPhase.End)
      {
        // here we can also drag the non ground skills - in this case keep NonGround skills same range limits as for ground skills.
        if (!(_skill is IRaycastSkill) && IsPointOutsideSkillArea(unit, skillTargetPoint))
        {
          skillTargetPoint = FindClosePointToSkillArea(unit, skillTargetPoint);
        }
        
        _updateSkillAreaVisualizerTrigger.Fire(skillTargetPoint);
        _lastDragPoint = skillTargetPoint;
      }
      else
      {
        // Release is checked in screen space against the cancel area and cancels instead of
        // applying.
        if (_cancelSkillAreaOnDrag.IsPointOverCancelArea(dragData.ScreenPoint))
        {
          _cancelUiSkillModeTrigger.Fire();
          return;
        }

        // On release the point is clamped the same way as while moving, so the applied point
        // matches the last decal shown.
        if (!(_skill is IRaycastSkill) && IsPointOutsideSkillArea(unit, skillTargetPoint))
        {
          skillTargetPoint = FindClosePointToSkillArea(unit, skillTargetPoint);
        }

        ApplyUnitSkill(unit, _skill, skillTargetPoint);
      }
    }

    private void SetManualTargetting()
    {
      _isManualTargetting = true;
      _showCancelSkillButtonTrigger.Fire(false);
      _autoSkillTargeting.ResetTargetForSkill();
   } 

    private Vector3 FindClosePointToSkillArea(Unit unit, Vector3 point)
    {
      var unitPosition = unit.Position.Value.ToVector3();
      // Two cases: a point beyond cast range is clamped along the unit-to-point line; a point
      // within range (so blocked from sight) is replaced by a point on the line from point through
      // _lastDragPoint.
      var delta = point - unitPosition;

      // a point beyond the cast radius is clamped to the cast radius
      if (delta.magnitude > _skill.CastRadius)
      {
        return GetDragPointWhenOutsideCastRadius(unitPosition, delta);
      }
      
      // step from the point along the direction back to the last drag point
      // until nothing blocks the path from the unit; 
      // if the cast radius is left first - clamp to the cast radius   
      var fallBackDirection = _lastDragPoint - point; 
      var fallBack = fallBackDirection.normalized;
      // t starts at the full distance, so the first candidate is _lastDragPoint itself; each
      // blocked candidate moves 0.03 further past it. Example: point (0,0,4), last (0,0,2):
      // candidates (0,0,2), (0,0,1.97), (0,0,1.94) and so on. If point equals _lastDragPoint the
      // direction is zero, the loop is skipped and the range clamp is used.
      var t = fallBackDirection.magnitude;
      
      while (fallBack != Vector3.zero)
      {
        var newPoint = point + fallBack * t;
        var newDelta = newPoint - unitPosition;
        // Walking in a straight line must eventually leave the cast radius, which ends the loop.
        if (newDelta.magnitude > _skill.CastRadius)
        {
          break;
        }
          
        var hit = _raycaster.RaycastBullet(unitPosition, _unit, newDelta, EntityMask.Target | EntityMask.Structure, newDelta.magnitude);
        if (hit == null)
        {
          return newPoint;
        }
        t += 0.03f;
      }     
      
      return GetDragPointWhenOutsideCastRadius(unitPosition, delta);
    }

    private Vector3 GetDragPointWhenOutsideCastRadius(Vector3 startPoint, Vector3 vector)
    {
      // The ray is capped at CastRadius; a hit returns its point, which may be nearer than the
      // radius. Example: unit at the origin, vector (6,0,0), radius 4 and no hit gives (4,0,0).
      var hit = _raycaster.RaycastBullet(startPoint, _unit, vector, EntityMask.Target | EntityMask.Structure, _skill.CastRadius); 
      if (hit != null)
        return hit.Value.point;
        
      return startPoint + vector.normalized * _skill.CastRadius;
    }

    private bool IsPointOutsideSkillArea(Unit unit, Vector3 point)
    {
      var skillTargetPosition = WorldPosition.FromVector3(point);
      // A CastRadius of zero or below means no range limit; raycast skills skip the range check
      // but still need line of sight.
      bool isOutsideCastRadius = _skill.CastRadius > 0f && !WorldPosition.IsInRange(skillTargetPosition, unit.Position.Value, _skill.CastRadius); 
      if (isOutsideCastRadius && !(_skill is IRaycastSkill))
        return true; 

      bool isLineOfSignOk = _navProvider.IsLineOfSight(
        unit.Position.Value,
        skillTargetPosition,
        NavPointFlags.ViewBlocker, 
        _skill.Mask);
    
      // Line of sight is tested on the nav grid with the skill's own mask.
      return !isLineOfSignOk;
    }

    private void Tap(TapSignal.Param tapData)
    {
      SetManualTargetting();

      var tapPos = tapData.Position;
      var unit = _skill.GetOwner();

      var tapWorldPosition = WorldPosition.FromVector3(tapPos);
      // A tap outside the active area cancels skill mode rather than being ignored.
      if (!_worldManager.ActiveArea.Value.ContainsPoint(tapWorldPosition))
      {
        _cancelUiSkillModeTrigger.Fire();
        return;
      }
      
      // Unlike a drag, a tap out of range or out of sight is not clamped and cancels skill mode.
      if (IsPointOutsideSkillArea(unit, tapPos))
      {
        _cancelUiSkillModeTrigger.Fire();
        return;
      }

      // A tap with non-zero height is only logged; the skill is still applied there.
      if (tapPos.y != 0)
        Debug.LogError("tapPos.y " + tapPos.y);


      ApplyUnitSkill(unit, _skill, tapPos);
    }
    
    private void ApplyUnitSkill(Unit unit, UnitSkill skill, Vector3 tapPos)
    {
      // A non-functional unit gets nothing: no signal, visual or command.
      if (!unit.IsFunctional.Value)
      {
        return;
      }
      
      var targetWorldPosition = WorldPosition.FromVector3(tapPos);

      // Some skills snap the target to the nearest nav position not flagged as a move blocker.
      if (skill.IsToFindFreeNodeForTargetPosition)
      {
        targetWorldPosition = _navProvider.GetNearestPosition(targetWorldPosition, NavPointFlags.MoveBlocker);
      }
      
			// The scheduled-skill signal and visualizer use the same snapped position as the
			// queued command.
			_playerUnitScheduledSkillTrigger.Fire(new PlayerUnitScheduledSkillSignal.Data { Unit = unit, Skill = skill, TargetPosition = targetWorldPosition });
			_scheduledSkillVisualizer.VisualizeSkillAction(unit, skill, targetWorldPosition, true);
      
			var command = _unitSkillActionFactory.Create(unit, skill, targetWorldPosition);
      _playerCommandProcessor.AddPlayerCommand(new SingleUnitInTeamAction(command));
    }    
  }
}
