/*
 * Automatic camera mode that keeps every player unit in view. Enabling it caches the units'
 * position properties, starts following, subscribes to selection, drag, pan, tap and skill-mode
 * signals, and sets narrower zoom limits on the shared camera settings. Following runs as a
 * per-frame subscription held in _currentTween. Each frame it zooms out or in by one step
 * depending on whether the view fits the units' bounding range, and targets the range's centre.
 * Dragging or entering skill mode stops following; ending a drag or leaving skill mode restarts
 * it.
 */
using System;
using Apocalypse.Data.Geometry;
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
    public class CameraAutopilotAutoFull : IDisposable, CameraAutopilotSelector.ICameraAutopilot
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

        /// <summary>
        /// Live position properties of the player units, read each frame to bound the area of
        /// interest.
        /// </summary>
        private ReactiveProperty<WorldPosition>[] _unitPositions;
        private GameEntity _entity;

        /// <summary>
        /// Per-frame follow subscription; disposing it stops following.
        /// </summary>
        private IDisposable _currentTween;

        /// <summary>
        /// Camera position recorded on the last follow frame; pans are offset from it.
        /// </summary>
        private Vector3 _lookAtPoint;
        /// <summary>
        /// Pan accumulated during a drag, reset to zero when the drag ends.
        /// </summary>
        private Vector3 _panOffset;
        private bool _hasTapped;
        private bool _isFollowing;
        private bool _isApplyingSkill;
        private GameObject _debugGizmo;

        public CameraAutopilotAutoFull(CameraController camera, GestureSettings gestureSettings, CameraSettings cameraSettings, ExecutiveEntityCenterInCameraSignal entityCenterInCameraSignal, SwitchUIToSkillModeSignal switchUiToSkillModeSignal, ExecutiveEntitySelectedSignal entitySelectedSignal, MoveCameraSignal moveSignal, DragSignal dragSignal, TapSignal tapSignal, PlayerUnitManager playerUnitManager)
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

        private void SwitchUiToSkillModeSignalOnEvent(SwitchUIToSkillModeSignal.Data data)
        {
            // A non-null skill means skill mode is on; following pauses then so the player can
            // aim.
            _isApplyingSkill = data.Skill != null;
            if (_isApplyingSkill)
            {
                StopFollowing();
            }
            else
            {
                ResumeFollowing();
            }
        }

        private void StopFollowing()
        {
            StopCurrentTween();
            _isFollowing = false;
        }

        private void ResumeFollowing()
        {
            FollowUnit();
            _isFollowing = true;
        }

        private void UpdateFollowing()
        {
            var poiRange = GetPoiRange();

            var currentViewRect = _camera.CurrentViewportRect;
            var currentRange = currentViewRect.GetInsideRange();

            // Zoom out whenever the view does not contain the units' range. Zoom in only when the
            // view still contains that range inflated by 0.5. Between these two cases the zoom
            // holds still, which keeps it from toggling every frame.
            if (!currentRange.ContainsRange(poiRange))
            {
                _camera.ZoomOut(_gestureSettings.ZoomChangeSpeed);
            }
            else if (currentRange.ContainsRange(poiRange.Inflate(0.5f)))
            {
                _camera.ZoomIn(_gestureSettings.ZoomChangeSpeed);
            }

            // Eased, not immediate, so the camera glides toward the units' centre.
            _camera.SetLookAtPoint(poiRange.Center.ToVector3(), false);
            // The smoothed position, not the target, so a pan starting now begins where the camera
            // actually is.
            _lookAtPoint = _camera.CurrentPosition;
        }

        private WorldRange GetPoiRange()
        {
            // Snapshots the current positions into a new array every frame.
            var unitPositions = new WorldPosition[_unitPositions.Length];
            for (var i = 0; i < _unitPositions.Length; ++i)
                unitPositions[i] = _unitPositions[i].Value;

            return WorldRange.BoundingPoints(unitPositions);
        }

        private void OnTap(TapSignal.Param param)
        {
            _hasTapped = true;
        }

        private void OnDrag(DragSignal.Param param)
        {
            if (_camera.IsDragLocked)
                return;

            // Starting a drag cancels following so the pan is not overwritten by the next follow
            // frame.
            if (param.DragPhase == DragSignal.DragPhase.Start)
            {
                StopFollowing();
            }

            // Following resumes at drag end unless a skill is being applied, and the pan offset is
            // discarded.
            if (param.DragPhase == DragSignal.DragPhase.End && !_isApplyingSkill)
            {
                _panOffset = Vector3.zero;
                ResumeFollowing();
            }
        }

        private void OnCameraPan(Vector2 delta)
        {
            if (_camera.IsDragLocked)
                return;

            // Screen delta X maps to world X and screen delta Y maps to world Z on the ground
            // plane.
            _panOffset.x += delta.x;
            _panOffset.z += delta.y;
            _camera.SetLookAtPoint(_lookAtPoint + _panOffset, true);
        }

        private void OnCenteredEntityChanged(GameEntity executiveEntity)
        {
            _entity = executiveEntity;
            ResumeFollowing();
        }

        private void OnEntityChanged(GameEntity executiveEntity)
        {
            _entity = executiveEntity;
            ResumeFollowing();
        }

        public void Dispose()
        {
            Disable();
        }

        private void FollowUnit()
        {
            StopCurrentTween();
            _isFollowing = true;
            // The subscription is kept so StopCurrentTween can end it; the previous one is
            // disposed first to avoid two followers.
            _currentTween = Observable.EveryUpdate().ProfiledSubscribe(x =>
            {
                UpdateFollowing();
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

        private void PrepareUnits()
        {
            var playerUnits = _playerUnitManager.GetPlayerUnits();
            // With no player units, nothing is cached and following does not start.
            if (playerUnits.Length == 0)
                return;

            _unitPositions = new ReactiveProperty<WorldPosition>[playerUnits.Length];
            for (int i = 0; i < playerUnits.Length; i++)
            {
                _unitPositions[i] = playerUnits[i].Position;
            }

            var firstUnit = playerUnits[0];
            // Centres on the first unit, which also starts following.
            if (firstUnit != null)
                OnCenteredEntityChanged(firstUnit);
        }

        public void Enable()
        {
            PrepareUnits();
            
            _entitySelectedSignal.Event += OnEntityChanged;
            _entityCenterInCameraSignal.Event += OnCenteredEntityChanged;
            _moveSignal.Event += OnCameraPan;
            _dragSignal.Event += OnDrag;
            _tapSignal.Event += OnTap;
            _switchUiToSkillModeSignal.Event += SwitchUiToSkillModeSignalOnEvent;

            // These limits are written into the shared CameraSettings that CameraController clamps
            // against, so they stay in force after this mode is disabled.
            _cameraSettings.MinZoom = 12;
            _cameraSettings.MaxZoom = 30;
        }

        public void Disable()
        {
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
