/*
 * Player-driven camera mode. When enabled, it centres on the first player unit, then lets drags
 * pan the camera directly. It also recentres on an entity when asked, and returns to the first
 * unit after the overview ends. A pan begins at drag start by recording the camera's current
 * position as an anchor; each pan delta accumulates into an offset applied to that anchor
 * immediately.
 */
using System;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services;
using Apocalypse.Signals;
using Assets.Scripts.Services.Input;
using UniRx;
using UnityEngine;

namespace Apocalypse.Services.Input
{
    public class CameraAutopilotManual : IDisposable, CameraAutopilotSelector.ICameraAutopilot
    {
        private readonly CameraController _camera;
        private readonly MoveCameraSignal _moveSignal;
        private readonly DragSignal _dragSignal;
        private readonly PlayerUnitManager _playerUnitManager;
        private readonly ObserveSceneSignal _observeSceneSignal;
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private readonly ExecutiveEntityCenterInCameraSignal _entityCenterInCameraSignal;

        private Vector3 _lookAtPoint;
        private Vector3 _panOffset;

        public CameraAutopilotManual(CameraController camera, MoveCameraSignal moveSignal, DragSignal dragSignal, PlayerUnitManager playerUnitManager, ObserveSceneSignal observeSceneSignal, ExecutiveEntityCenterInCameraSignal entityCenterInCameraSignal)
        {
            _moveSignal = moveSignal;
            _dragSignal = dragSignal;
            _playerUnitManager = playerUnitManager;
            _observeSceneSignal = observeSceneSignal;
            _entityCenterInCameraSignal = entityCenterInCameraSignal;
            _camera = camera;
        }


        private void OnDrag(DragSignal.Param param)
        {
            if (_camera.IsDragLocked)
                return;

            if (param.DragPhase == DragSignal.DragPhase.Start)
                StartPanning();
        }

        private void StartPanning()
        {
            // Anchors the pan at the camera's smoothed position, so the drag starts without a
            // jump.
            _lookAtPoint = _camera.CurrentPosition;
            _panOffset = Vector3.zero;
        }

        private void OnCameraPan(Vector2 delta)
        {
            if (_camera.IsDragLocked)
                return;

            // Screen delta X maps to world X and screen delta Y maps to world Z; the accumulated
            // offset, not the single delta, is added to the anchor.
            _panOffset.x += delta.x;
            _panOffset.z += delta.y;
            _camera.SetLookAtPoint(_lookAtPoint + _panOffset, true);
        }

        public void Dispose()
        {
            Disable();
        }

        private void ObserveSceneSignalOnEvent(bool isObservingScene)
        {
            // Returns to the first unit only when the overview is turned off.
            if (!isObservingScene)
            {
                AutoSelectUnit();
            }
        }

        public void Enable()
        {
            AutoSelectUnit();

            _observeSceneSignal.Event += ObserveSceneSignalOnEvent;
            _moveSignal.Event += OnCameraPan;
            _dragSignal.Event += OnDrag;
            _entityCenterInCameraSignal.Event += EntityCenterInCameraSignalOnEvent;
        }

        private void EntityCenterInCameraSignalOnEvent(GameEntity gameEntity)
        {
            // Eased move to the entity's current position.
            _camera.SetLookAtPoint(gameEntity.Position.Value.ToVector3(), false);
        }

        public void Disable()
        {
            _observeSceneSignal.Event -= ObserveSceneSignalOnEvent;
            _moveSignal.Event -= OnCameraPan;
            _dragSignal.Event -= OnDrag;
            _entityCenterInCameraSignal.Event -= EntityCenterInCameraSignalOnEvent;

            _disposables.Dispose();
        }

        private void AutoSelectUnit()
        {
            var playerUnits = _playerUnitManager.GetPlayerUnits();
            // With no player units, the camera is left where it is.
            if (playerUnits.Length == 0)
                return;

            var unit = playerUnits[0];
            if (unit != null)
                _camera.SetLookAtPoint(unit.Position.Value.ToVector3(), false);
        }
    }
}
