/*
 * Keeps the camera on one selected player unit, lets the player pan it by dragging, and can bring
 * it back to the unit after a delay. Enable picks the first player unit and subscribes to the
 * signals. Each selection starts a fixed-update follow loop that eases the camera toward the unit.
 * Drag start cancels that loop and records a pan origin, pan deltas then move the camera at once,
 * and drag end decides whether following resumes now, after a timer, or not at all. The follow
 * loop and the return timer share a single subscription slot, so a new one always replaces the
 * old.
 */
using System;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services;
using Apocalypse.Setup.Settings;
using Apocalypse.Signals;
using Apocalypse.Utils;
using Assets.Scripts.Services.Input;
using UniRx;
using UnityEngine;

namespace Apocalypse.Services.Input
{
    public class CameraAutopilotAutoSimple : IDisposable, CameraAutopilotSelector.ICameraAutopilot
    {
        private readonly CameraController _camera;
        private readonly GestureSettings _gestureSettings;
        private readonly CameraSettings _cameraSettings;
        private readonly ExecutiveEntityCenterInCameraSignal _entityCenterInCameraSignal;
        private readonly SwitchUIToSkillModeSignal _switchUiToSkillModeSignal;
        private readonly ExecutiveEntitySelectedSignal _entitySelectedSignal;
        private readonly MoveCameraSignal _moveSignal;
        private readonly DragSignal _dragSignal;
        private readonly TapSignal _tapSignal;
        private readonly PlayerUnitManager _playerUnitManager;
        private readonly CompositeDisposable _disposables = new CompositeDisposable();

        private GameEntity _entity;

        /// <summary>
        /// The one running subscription, either the follow loop or the return timer;
        /// StopCurrentTween disposes it and resets it to null before anything new is stored here.
        /// </summary>
        private IDisposable _currentTween;

        /// <summary>
        /// Pan origin; OnCameraPan adds _panOffset to it, and both follow ticks and StartPanning
        /// overwrite it.
        /// </summary>
        private Vector3 _lookAtPoint;
        /// <summary>
        /// Pan deltas map screen x to world x and screen y to world z, for example deltas (1,2)
        /// then (3,-1) sum to (4,0,1).
        /// </summary>
        private Vector3 _panOffset;
        /// <summary>
        /// Set by any tap and cleared only at drag start, so EndPanning sees just the taps made
        /// during the current drag.
        /// </summary>
        private bool _hasTapped;
        private bool _isFollowing;


        public CameraAutopilotAutoSimple(CameraController camera, GestureSettings gestureSettings, CameraSettings cameraSettings, ExecutiveEntityCenterInCameraSignal entityCenterInCameraSignal, SwitchUIToSkillModeSignal switchUiToSkillModeSignal, ExecutiveEntitySelectedSignal entitySelectedSignal, MoveCameraSignal moveSignal, DragSignal dragSignal, TapSignal tapSignal, PlayerUnitManager playerUnitManager)
        {
            _entityCenterInCameraSignal = entityCenterInCameraSignal;
            _switchUiToSkillModeSignal = switchUiToSkillModeSignal;
            _entitySelectedSignal = entitySelectedSignal;
            _moveSignal = moveSignal;
            _dragSignal = dragSignal;
            _tapSignal = tapSignal;
            _playerUnitManager = playerUnitManager;

            _camera = camera;
            _gestureSettings = gestureSettings;
            _cameraSettings = cameraSettings;

        }

        /// <summary>
        /// Any skill-mode change stops following, whether the skill is set or cleared.
        /// </summary>
        private void SwitchUiToSkillModeSignalOnEvent(SwitchUIToSkillModeSignal.Data data)
        {
            StopFollowing();
        }

        private void StopFollowing()
        {
            StopCurrentTween();
            _isFollowing = false;
        }

        private void OnTap(TapSignal.Param param)
        {
            _hasTapped = true;
        }

        private void OnDrag(DragSignal.Param param)
        {
            if (_camera.IsDragLocked)
                return;

            // Start and End are checked separately; other phases do nothing here and only
            // OnCameraPan moves the camera.
            if (param.DragPhase == DragSignal.DragPhase.Start)
            {
                StartPanning();
                // A drag counts as a fresh gesture, so a tap seen before it is forgotten.
                _hasTapped = false;
            }

            if (param.DragPhase == DragSignal.DragPhase.End)
                EndPanning();
        }

        private void StartPanning()
        {
            StopCurrentTween();
            // Reads the smoothed current position, not the target, so the pan starts from what is
            // on screen.
            _lookAtPoint = _camera.CurrentPosition;
            _panOffset = Vector3.zero;
        }

        /// <summary>
        /// With no tap since the drag began, following ends; a tap during the drag lets following
        /// continue.
        /// </summary>
        private void EndPanning()
        {
            if (!_hasTapped)
            {
                StopFollowing();
            }

            // Throws if no entity was ever selected while _isFollowing is still set.
            if (_isFollowing)
                FollowUnit(_entity.Position);

            // With ReturnToUnit off, the follow loop started just above, if any, keeps running.
            if (!_gestureSettings.ReturnToUnit)
                return;

            // Cancels the follow started just above, so with ReturnToUnit on the camera waits for
            // the delay before returning.
            StopCurrentTween(); 
            // The timer fires once and sits in the shared slot, so a new drag or selection before
            // it fires cancels the return.
            _currentTween = Observable.Timer(TimeSpan.FromSeconds(_gestureSettings.ReturnToUnitDelay)).ProfiledSubscribe(_ =>
            {
                // Uses the entity current when the timer fires, not the one at the moment the drag
                // ended.
                FollowUnit(_entity.Position);
            }, "CameraAutopilot.ReturnToUnitDelay");
        }

        private void OnCameraPan(Vector2 delta)
        {
            if (_camera.IsDragLocked)
                return;

            _panOffset.x += delta.x;
            _panOffset.z += delta.y;
            // Passing true skips SmoothDamp so the view tracks the finger directly;
            // CameraController still clamps the point to the map unless free movement is on.
            _camera.SetLookAtPoint(_lookAtPoint + _panOffset, true);
        }

        private void OnCenteredEntityChanged(GameEntity executiveEntity)
        {
            _entity = executiveEntity;
            // Both selection signals retarget at once and replace any pending return timer or
            // earlier follow loop.
            FollowUnit(executiveEntity.Position);
        }

        private void OnEntityChanged(GameEntity executiveEntity)
        {
            _entity = executiveEntity;
            FollowUnit(executiveEntity.Position);
        }

        public void Dispose()
        {
            Disable();
        }

        /// <summary>
        /// The position property is read on every fixed update, so the camera tracks the unit as it
        /// moves.
        /// </summary>
        private void FollowUnit(ReactiveProperty<WorldPosition> position)
        {
            StopCurrentTween();
            _isFollowing = true;
            // Passing false lets CameraController's SmoothDamp ease toward the unit instead of
            // jumping there.
            _currentTween = Observable.EveryFixedUpdate().ProfiledSubscribe(x =>
            {
                _camera.SetLookAtPoint(position.Value.ToVector3(), false);
                _lookAtPoint = _camera.CurrentPosition;
            }, "CameraAutopilot.FollowUnit");
        }

        private void StopCurrentTween()
        {
            if (_currentTween != null)
            {
                _currentTween.Dispose();
                _currentTween = null;
            }
        }
        
        /// <summary>
        /// With no player units the camera neither moves nor follows.
        /// </summary>
        private void AutoSelectUnit()
        {
            var playerUnits = _playerUnitManager.GetPlayerUnits();
            if (playerUnits.Length == 0)
                return;
            
            // Only the first unit is taken; if that entry is null, nothing is selected and nothing
            // is followed.
            var unit = playerUnits[0];
            if (unit != null)
                OnCenteredEntityChanged(unit);
        }

        public void Enable()
        {
            // Runs before the signals are subscribed, so this first selection is made directly and
            // not through the selection signals.
            AutoSelectUnit();
            
            _entitySelectedSignal.Event += OnEntityChanged;
            _entityCenterInCameraSignal.Event += OnCenteredEntityChanged;
            _moveSignal.Event += OnCameraPan;
            _dragSignal.Event += OnDrag;
            _tapSignal.Event += OnTap;
            _switchUiToSkillModeSignal.Event += SwitchUiToSkillModeSignalOnEvent;
        }

        public void Disable()
        {
            // Cancelled first, so no follow loop or return timer keeps moving the camera once this
            // autopilot is switched off.
            StopCurrentTween();

            _entitySelectedSignal.Event -= OnEntityChanged;
            _entityCenterInCameraSignal.Event -= OnCenteredEntityChanged;
            _moveSignal.Event -= OnCameraPan;
            _dragSignal.Event -= OnDrag;
            _tapSignal.Event -= OnTap;
            _switchUiToSkillModeSignal.Event -= SwitchUiToSkillModeSignalOnEvent;

            _disposables.Dispose();
        }
    }
}
