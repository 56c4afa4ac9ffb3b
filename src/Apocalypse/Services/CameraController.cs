/*
 * Keeps a camera orbiting a look-at point on the ground, with a zoom value that sets both its
 * distance from that point and its pitch. Callers set only targets: SetLookAtPoint sets the target
 * position and SetZoom/OnZoom set the target zoom. Each Update step eases the current values
 * toward the targets. Each LateUpdate step writes the eased values to the transform and projects
 * the viewport onto the ground plane to refresh CurrentViewportRect. ObserveScene switches to a
 * fixed overview, pausing that easing until it is switched off.
 */
using System;
using System.Diagnostics;
using Apocalypse.Data.Geometry;
using Apocalypse.Model;
using Apocalypse.Model.Spatial;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Setup.Settings;
using Apocalypse.Signals;
using Apocalypse.Utils;
using UniRx;
using UnityEngine;
using Zenject;
using Debug = UnityEngine.Debug;

namespace Apocalypse.Services
{
    /// <summary>
    /// Moves the camera in space. Handles zooming.
    /// 
    /// Camera tilt (zoom incisedness) is configured in settings.cameraSettings
    /// </summary>
    public class CameraController : IInitializable, IDisposable
    {
        /// <summary>
        /// Changed only through LockCameraDrag; the autopilots read it and ignore drag and pan
        /// input while it is true.
        /// </summary>
        public bool IsDragLocked { get; private set; }
        public Camera Camera { get { return _camera; } }
        /// <summary>
        /// Normalised zoom, where MinZoom maps to 0 and MaxZoom maps to 1; with Min 12, Max 30 and
        /// zoom 21 the result is 9 / 18 = 0.5.
        /// </summary>
        public float CameraZoomPercent { get { return (_currentZoom - _cameraSettings.MinZoom) / (_cameraSettings.MaxZoom - _cameraSettings.MinZoom); } }
        public Vector3 CurrentPosition { get { return _currentPosition; } }
        public float CameraZoom { get { return _currentZoom; } }
        public WorldRect CurrentViewportRect { get { return _currentViewportRect; } }



        private readonly Camera _camera;
        private readonly CameraSettings _cameraSettings;
        private readonly GestureSettings _gestureSettings;
        private readonly PlayerUnitManager _playerUnitManager;
        private readonly GameViewport _gameViewport;
        private readonly ZoomSignal _zoomSignal;
        private readonly Transform _cameraTransform;
        /// <summary>
        /// Target rotation derived from the zoom in OnUpdate; CalculateCameraPosition also uses it
        /// to orient the distance offset.
        /// </summary>
        private ObserveSceneSignal _observeSceneSignal;

        private readonly CompositeDisposable _disposables = new CompositeDisposable(); 
        private bool _isObservingState;

        private Quaternion _targetRotation;

        private Quaternion _currentRotation;
        private Vector3 _currentPosition;
        /// <summary>
        /// SmoothDamp velocity, carried between frames by reference.
        /// </summary>
        private Vector3 _currentSpeed = Vector3.zero;

        /// <summary>
        /// Ground point the camera should end up looking at, clamped to the game viewport unless
        /// free movement is enabled.
        /// </summary>
        private Vector3 _targetPosition;

        private float _currentZoom;
        private float _targetZoom;

        private WorldRect _currentViewportRect;
        private UnityEngine.Plane _groundPlane = new UnityEngine.Plane(Vector3.up, Vector3.zero);

        /// <summary>
        /// Midpoints of the bottom, top, left and right viewport edges, in 0..1 viewport
        /// coordinates; projected each frame to bound the visible ground.
        /// </summary>
        private readonly Vector3[] _viewportPoints = new Vector3[]
        {
            new Vector3(0.5f, 0),
            new Vector3(0.5f, 1),
            new Vector3(0, 0.5f),
            new Vector3(1, 0.5f),
        };

        private readonly WorldPosition[] _groundPoints = new WorldPosition[4];

        [Inject]
        public CameraController(Camera camera, ZoomSignal zoomSignal, ObserveSceneSignal observeSceneSignal, GameViewport gameViewport, CameraSettings cameraSettings, GestureSettings gestureSettings, PlayerUnitManager playerUnitManager, [InjectOptional] DebugSettings debugSettings)
        {
            _observeSceneSignal = observeSceneSignal;
            _camera = camera;

            _cameraTransform = _camera.transform;
            _zoomSignal = zoomSignal;
            _gameViewport = gameViewport;

            _cameraSettings = cameraSettings;
            _gestureSettings = gestureSettings;
            _playerUnitManager = playerUnitManager;

            // Starts fully zoomed out; Initialize then sets the target to MinZoom, so the camera
            // eases inward on the first frames.
            _currentZoom = cameraSettings.MaxZoom;

            IsDragLocked = false;

            // Seeds current and target from the transform so the look-at point does not jump on
            // the first frame.
            _targetPosition = _currentPosition = Camera.transform.localPosition;
            _targetRotation = _currentRotation = Camera.transform.localRotation;

            // Debug settings are optional; when simple shaders are requested, every material whose
            // RenderType tag matches is drawn with the mobile diffuse shader.
            if (debugSettings != null && debugSettings.UseSimpleShaders())
            {
                var replacement = Shader.Find("Mobile/Diffuse");
                Debug.LogWarningFormat("CameraController > replacing all shaders with {0}", replacement);
                _camera.SetReplacementShader(replacement, "RenderType");
            }
        }

        public void Dispose()
        {
            _zoomSignal.Event -= OnZoom;
            _observeSceneSignal.Event -= ObserveScene;
            _disposables.Dispose();
        }


        public void Initialize()
        {
            _zoomSignal.Event += OnZoom;

            UpdateInitialZoom();

            // LateUpdate runs after Update in the same frame, so the transform receives the values
            // OnUpdate has just eased.
            Observable.EveryLateUpdate().ProfiledSubscribe(_ =>
            {
                OnLateUpdate();
            }, "CameraController.OnLateUpdate").AddTo(_disposables);

            Observable.EveryUpdate().ProfiledSubscribe(_ =>
            {
                OnUpdate();
            }, "CameraController.OnUpdate").AddTo(_disposables);

            _observeSceneSignal.Event += ObserveScene;
        }
        private void OnLateUpdate()
        {
            _cameraTransform.localRotation = _currentRotation;
            _cameraTransform.localPosition = CalculateCameraPosition(_currentPosition, _currentZoom);

            _currentViewportRect = UpdateViewBounds();
        }
        
        private void OnUpdate()
        {
            // While observing, the overview pose set in ObserveScene stays frozen and no easing
            // runs.
            if (_isObservingState)
            {
                return;
            }
            
            if (_currentZoom != _targetZoom)
            {
                // Each frame moves a deltaTime-scaled fraction of the remaining gap toward the
                // target zoom, slowing as it nears the target.
                _currentZoom = Mathf.Lerp(_currentZoom,_targetZoom,Time.deltaTime*_gestureSettings.ZoomTransitionSpeed);
                // Pitch follows the zoom fraction; with MinAngleX 40, MaxAngleX 60 and a fraction
                // of 0.5 the X angle is 50 degrees, while Y and Z stay fixed.
                _targetRotation = Quaternion.Euler(Mathf.Lerp(_cameraSettings.MinAngleX, _cameraSettings.MaxAngleX, (_currentZoom - _cameraSettings.MinZoom) / (_cameraSettings.MaxZoom - _cameraSettings.MinZoom)), _cameraSettings.AngleY, _cameraSettings.AngleZ);
            }

            if (_currentRotation != _targetRotation)
            {
                // Eases from the transform's actual rotation, which OnLateUpdate last set to
                // _currentRotation.
                _currentRotation = Quaternion.Slerp(_cameraTransform.localRotation,_targetRotation, _gestureSettings.CameraTravelTime * Time.deltaTime);
            }

            // CameraTravelTime is the smoothing time and CameraMaxSpeed caps the speed.
            _currentPosition = Vector3.SmoothDamp(_currentPosition, _targetPosition,ref _currentSpeed, _gestureSettings.CameraTravelTime, _gestureSettings.CameraMaxSpeed);
        }

        private void UpdateInitialZoom()
        {
            // A request of 0 is clamped up to MinZoom, so the camera starts moving to the closest
            // allowed distance.
            SetZoom(0);
        }

        private Vector3 CalculateCameraPosition(Vector3 point, float zoom)
        {
            // Puts the camera zoom units behind the point along the target view direction; with an
            // identity rotation and zoom 20 the offset is (0, 0, -20).
            var offset = _targetRotation * (Vector3.back * zoom);
            return point + offset;
        }

        public void SetLookAtPoint(Vector3 point, bool immediate)
        {
            if (!_cameraSettings.DebugFreeMovement)
            {
                // Keeps the look-at point inside the game viewport rectangle.
                point = _gameViewport.WorldRect.Value.ClampPoint(WorldPosition.FromVector3(point)).ToVector3();
            }

            _targetPosition = point;

            // Immediate mode snaps both position and rotation to their targets, so nothing is
            // eased on the next frames.
            if (immediate)
            {
                _currentPosition = _targetPosition;
                _currentRotation = _targetRotation;
            }

        }

        public void ObserveScene(bool isObserveScene)
        {
            _isObservingState = isObserveScene;

            if (isObserveScene)
            {
                var mapView = _gameViewport.WorldRect.Value;
                // The overview zoom is taken from the Y component of the configured observe
                // position and is set on both current and target, so no zoom easing follows.
                _currentZoom = _cameraSettings.ObserveScenePosition.Y;
                _targetZoom = _currentZoom;

                SetLookAtPoint(mapView.Center.ToVector3(), true);
                // The transform is written here directly, because OnUpdate stays paused while
                // observing.
                _cameraTransform.localPosition = CalculateCameraPosition(_currentPosition, _currentZoom);
            }
            else
            {
                // Leaving observe mode eases to the middle of the zoom range, for example 12 + (30
                // - 12) / 2 = 21.
                _targetZoom = _cameraSettings.MinZoom + (_cameraSettings.MaxZoom - _cameraSettings.MinZoom) / 2;
            }
        }

        private void OnZoom(float deltaValue)
        {
            if (_isObservingState)
            {
                return;
            }

            // A positive delta lowers the distance and zooms in; with target 20, delta 2 and speed
            // 1.5 the new target is 17, before clamping.
            SetZoom(_targetZoom - deltaValue * _cameraSettings.PerspectiveZoomSpeed);
        }

        private void SetZoom(float zoom)
        {
            zoom = Mathf.Clamp(zoom, _cameraSettings.MinZoom, _cameraSettings.MaxZoom);
            _targetZoom = zoom;
        }

        public void LockCameraDrag(bool doLock = true)
        {
            IsDragLocked = doLock;
        }

        private WorldRect UpdateViewBounds()
        {
            // Fills the reused array in place, so the per-frame bounds calculation does not
            // allocate a new array.
            _groundPoints[0] = ViewportToGround(_viewportPoints[0]);
            _groundPoints[1] = ViewportToGround(_viewportPoints[1]);
            _groundPoints[2] = ViewportToGround(_viewportPoints[2]);
            _groundPoints[3] = ViewportToGround(_viewportPoints[3]);

            return WorldRect.BoundingPoints(_groundPoints);
        }

        private WorldPosition ViewportToGround(Vector3 viewportPoint)
        {
            var ray = _camera.ViewportPointToRay(viewportPoint);

            float enter = 0f;
            // Intersects the ray with the horizontal plane through the origin, y = 0.
            _groundPlane.Raycast(ray, out enter);

            return WorldPosition.FromVector3(ray.GetPoint(enter));
        }

        public void ZoomOut(float amount)
        {
            // The delta is negated so that the target distance grows.
            OnZoom(-amount);
        }

        public void ZoomIn(float amount)
        {
            OnZoom(amount);
        }
    }
}
