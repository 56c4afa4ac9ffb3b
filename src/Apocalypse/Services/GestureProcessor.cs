/*
 * Turns per-frame mouse, touch and keyboard input into game signals for taps, double taps, drags,
 * camera moves, zoom and unit selection. A subscription made in the constructor calls OnUpdate
 * every frame. In the editor it reads the scroll wheel, the number keys and Tab/BackQuote before
 * mouse handling. On a device it branches on touch count: two touches go to pinch zoom, other
 * non-zero counts go to the shared HandleTap. HandleTap keeps points, times, a click counter and a
 * drag flag across frames, so press, hold and release frames combine into a tap, double tap or
 * drag. Screen points are projected onto a horizontal floor plane to give world positions.
 */
using System;
using System.Linq;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Setup.Settings;
using Apocalypse.Signals;
using Apocalypse.View.Entity;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;
using Apocalypse.GameMenu.Service;
using Apocalypse.Services.Input;
using Apocalypse.Utils;
using Input = UnityEngine.Input;
using Component = UnityEngine.Component;
using Object = UnityEngine.Object;

namespace Apocalypse.Services
{
    /// <summary>
    /// Input keeps being processed every frame until Dispose ends the update subscription.
    /// </summary>
    public class GestureProcessor : IGestureProcessor, IDisposable
    {
        private readonly IActionTracker _actionTracker;
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private readonly Camera _camera;
        private readonly DoubleTapSignal.Trigger _doubleTapSignal;
        private readonly DoubleTapUnitSignal.Trigger _doubleTapUnitSignal;
        private readonly SelectNextUnitSignal.Trigger _selectNextUnitSignal;
        private readonly EntityRootView _entityRootView;
        private readonly UnityEngine.Plane _floorPlane;
        private readonly MoveCameraSignal.Trigger _moveCameraSignal;
        private readonly SelectObjectSignal.Trigger _selectObjectSignal;
        private readonly GestureSettings _settings;
        private readonly PlayerUnitManager _playerUnitManager;
        private readonly TapSignal.Trigger _tapSignal;
        private readonly ZoomSignal.Trigger _zoomSignal;
        private readonly DragSignal.Trigger _dragSignal;
        /// <summary>
        /// Set while two fingers are down and cleared only when the touch count reaches zero, so
        /// lifting one finger after a pinch never starts a tap.
        /// </summary>
        private bool _isZoomMode;
        /// <summary>
        /// Screen reference point for drag deltas, updated on press, on each accepted drag move and
        /// on release.
        /// </summary>
        private Vector3 _lastInputPoint;
        /// <summary>
        /// Copied from _lastInputPoint on each press, so a new press is compared with where the
        /// previous interaction ended.
        /// </summary>
        private Vector3 _doubleTapPoint;
        private Vector3 _tapPoint;
        private float _startTapTime;
        private float _releaseTapTime;
        /// <summary>
        /// True from a press that is not over UI until its release; hold frames drag only while it
        /// is set.
        /// </summary>
        private bool _isTapConsumed;
        private bool _isDoubleTapEnabled;
        /// <summary>
        /// Presses in the current double-tap sequence; the second qualifying press brings it to 2.
        /// </summary>
        private int _doubleTapClicks;
        private bool _isDragging;
        private bool _isEntityPointedOnTap;

        public GestureProcessor(GestureSettings settings,
            PlayerUnitManager playerUnitManager,
            Camera camera,
            ZoomSignal.Trigger zoomSignal,
            DragSignal.Trigger dragSignal,
            SelectObjectSignal.Trigger selectObjectSignal,
            MoveCameraSignal.Trigger moveCameraSignal,
            TapSignal.Trigger tapSignal,
            DoubleTapSignal.Trigger doubleTapSignal,
            SelectNextUnitSignal.Trigger selectNextUnitSignal, EntityRootView entityRootView,
            GameSettings gameSettings, IActionTracker actionTracker, DoubleTapUnitSignal.Trigger doubleTapUnitSignal)
        {
            _settings = settings;
            _playerUnitManager = playerUnitManager;
            _camera = camera;
            _zoomSignal = zoomSignal;
            _dragSignal = dragSignal;
            _selectObjectSignal = selectObjectSignal;
            _moveCameraSignal = moveCameraSignal;
            _tapSignal = tapSignal;
            _doubleTapSignal = doubleTapSignal;
            _selectNextUnitSignal = selectNextUnitSignal;
            _entityRootView = entityRootView;
            _actionTracker = actionTracker;
            _doubleTapUnitSignal = doubleTapUnitSignal;
            // Horizontal plane with an upward normal, offset by TileFloorPlane; GetWorldPoint
            // projects screen rays onto it.
            _floorPlane = new UnityEngine.Plane(Vector3.up, gameSettings.TileFloorPlane);
            // Added to _disposables so Dispose stops the per-frame calls.
            Observable.EveryUpdate().ProfiledSubscribe(_ => OnUpdate(), "GestureProcessor.OnUpdate").AddTo(_disposables);
            _isDoubleTapEnabled = true;
        }

        public void Dispose()
        {
            _disposables.Dispose();
        }

        /// <summary>
        /// When disabled, a failed double-tap check resets the counter to 0 instead of 1, so each
        /// press only reaches 1 and no double tap can fire.
        /// </summary>
        public void EnableDoubleTapRecording(bool isToEnable)
        {
            _isDoubleTapEnabled = isToEnable;
        }

        private void OnUpdate()
        {
            if (Application.isEditor)
            {
                ConsumeEditorInput();
            }
            else
            {
                ConsumeMobileInput();
            }
        }

        private void ConsumeEditorInput()
        {
            var zoom = UnityEngine.Input.GetAxis("Mouse ScrollWheel");
            // Fires only for a non-zero wheel value, so idle frames send no zoom.
            if(Math.Abs(zoom) > float.Epsilon) 
                _zoomSignal.Fire(zoom);
            var ctrl1KeyDown = UnityEngine.Input.GetKeyDown("1");
            var ctrl2KeyDown = UnityEngine.Input.GetKeyDown("2");
            var ctrl3KeyDown = UnityEngine.Input.GetKeyDown("3");
            var ctrl4KeyDown = UnityEngine.Input.GetKeyDown("4");
            var ctrl5KeyDown = UnityEngine.Input.GetKeyDown("5");
            if (ctrl1KeyDown || ctrl2KeyDown || ctrl3KeyDown || ctrl4KeyDown || ctrl5KeyDown)
            {
                // Active views of player-owned entities in the order the root view returns them;
                // key N selects entry N-1 if it exists.
                var views = _entityRootView.GetViewList<ISelectableView>().Where(x =>
                    x.isActiveAndEnabled && _playerUnitManager.IsPlayerEntity(x.Entity)).ToArray();

                // Checks run from key 5 down to key 1, so if several keys go down in one frame
                // each fires and the lowest key's selection comes last.
                if (ctrl5KeyDown && views.Length >= 5)
                    FireActionTrigger(_selectObjectSignal, views[4]);

                if (ctrl4KeyDown && views.Length >= 4)
                    FireActionTrigger(_selectObjectSignal, views[3]);

                if (ctrl3KeyDown && views.Length >= 3)
                    FireActionTrigger(_selectObjectSignal, views[2]);

                if (ctrl2KeyDown && views.Length >= 2)
                    FireActionTrigger(_selectObjectSignal, views[1]);

                if (ctrl1KeyDown && views.Length >= 1)
                    FireActionTrigger(_selectObjectSignal, views[0]);
            }

            if (UnityEngine.Input.GetKeyDown(KeyCode.Tab) || UnityEngine.Input.GetKeyDown(KeyCode.BackQuote))
            {
                _selectNextUnitSignal.Fire(new SelectNextUnitSignal.Data {RecenterOnUnit = false });
            }

            // Mouse clicks in the editor go through the same tap, double-tap and drag logic as
            // touches.
            HandleTap();
        }

        private void ConsumeMobileInput()
        {
            switch (UnityEngine.Input.touchCount)
            {
                case 2:
                {
                    // Registers one action on the first two-finger frame only, not on every pinch
                    // frame.
                    if(!_isZoomMode)
                        _actionTracker.RegisterAction();
                    _isZoomMode = true;
                    HandlePinch();
                    break;
                }
                case 0:
                {
                    _isZoomMode = false;
                    break;
                }
                default:
                {
                    // One touch (or three or more) reaches HandleTap, which reads the mouse API,
                    // unless a pinch is still in progress.
                    if (!_isZoomMode)
                        HandleTap();
                    break;
                }
            }
        }

        /// <summary>
        /// Press, hold and release frames are handled in separate branches, and their results
        /// depend on state left by earlier frames.
        /// </summary>
        private void HandleTap()
        {
            var inputPoint = UnityEngine.Input.mousePosition;
            if (UnityEngine.Input.GetMouseButtonDown(0))
            {
                // A press over UI leaves _isTapConsumed false, so the hold frames do not drag and
                // the release fires no tap.
                if (IsUIElementClicked())
                {
                    return;
                }

                _isTapConsumed = true;
                _doubleTapPoint = _lastInputPoint;
                _lastInputPoint = inputPoint;
                _tapPoint = inputPoint;
                _startTapTime = Time.unscaledTime;
                // Selection fires immediately on the press, before any tap or double-tap decision.
                var pointedObject = _settings.EnableEntitySelectionByClickOn3dModel ? GetPointedObject() : null;
                if (pointedObject != null)
                    FireActionTrigger(_selectObjectSignal, pointedObject.GetComponent<ISelectableView>());
                _isEntityPointedOnTap = pointedObject != null;
                _doubleTapClicks++;
                // Example: release at t=0.1 leaves the counter at 1; a second press at t=0.3 with
                // DoubleTapTime 0.3 gives 0.2 < 0.3, so if it is within precision the counter
                // becomes 2 and a double tap fires.
                if (_doubleTapClicks == 2 
                    && Time.unscaledTime - _releaseTapTime < _settings.DoubleTapTime
                    && ValidateTapPrecision(inputPoint, _doubleTapPoint))
                {
                    if (pointedObject != null)
                    {
                        var entity = pointedObject.GetComponent<ISelectableView>().Entity;
                        // GetPointedObject returns only objects whose entity is a Unit, so this
                        // cast matches what it can return.
                        FireActionTrigger(_doubleTapUnitSignal, (Model.Entity.Unit)entity);
                    }
                    else    
                        FireActionTrigger(_doubleTapSignal, GetWorldPoint(inputPoint));
                }
                else
                {
                    // A press that fails the check starts a new sequence as its first click.
                    _doubleTapClicks = _isDoubleTapEnabled ? 1 : 0;
                }
            }
            else if (UnityEngine.Input.GetMouseButton(0))
            {
                if (!_isTapConsumed)
                    return;
                // A press held beyond its first frame starts a drag even if its release later
                // qualifies as a tap.
                OnDrag(inputPoint, true);
            }
            else if (UnityEngine.Input.GetMouseButtonUp(0))
            {
                // Stored as the start of the next press's double-tap window.
                _releaseTapTime = Time.unscaledTime;
                _lastInputPoint = inputPoint;
                // A tap requires a non-UI press that is not the second of a double tap, moved
                // within the precision limit and released within TapTime.
                if (_isTapConsumed && _doubleTapClicks < 2 
                                   && ValidateTapPrecision(_tapPoint, inputPoint)
                                   && Time.unscaledTime - _startTapTime < _settings.TapTime)
                {
                    FireActionTrigger(_tapSignal, new TapSignal.Param{ IsTapedOnUnit = _isEntityPointedOnTap , Position = GetWorldPoint(inputPoint)});
                }
                // After a double tap the counter resets, so the release fires no tap and the next
                // press starts over.
                if (_doubleTapClicks == 2)
                    _doubleTapClicks = 0;
                OnDrag(inputPoint,false);
                _isTapConsumed = false;
            }
        }

        /// <summary>
        /// Handles three drag phases: the first held frame sends Start, later frames that moved
        /// send camera moves and Update, and the release sends End.
        /// </summary>
        private void OnDrag(Vector3 screenPoint, bool isMouseDown)
        {
            if (!_isDragging && isMouseDown)
            {
                _dragSignal.Fire(new DragSignal.Param
                {
                    DragPhase = DragSignal.DragPhase.Start,
                    ScreenPoint = screenPoint,
                    WorldPoint = GetWorldPoint(screenPoint)
                });
                _isDragging = true;
            }
            else if (_isDragging && isMouseDown)
            {
                // Sub-pixel movement is ignored without updating _lastInputPoint, so small moves
                // add up until they pass the threshold.
                if (Vector3.Distance(_lastInputPoint, screenPoint) < 0.01f)
                    return;
                var worldPoint = GetWorldPoint(screenPoint);
                // Previous minus current world point moves the camera opposite to the finger, so
                // the ground follows it; a finger moving from x=5 to x=3 gives a delta of +2.
                var positionDelta = GetWorldPoint(_lastInputPoint) - worldPoint;
                _moveCameraSignal.Fire(new Vector2(positionDelta.x, positionDelta.z));
                _dragSignal.Fire(new DragSignal.Param
                {
                    DragPhase = DragSignal.DragPhase.Update,
                    ScreenPoint = screenPoint,
                    WorldPoint = worldPoint,
                    WorldDelta = new Vector2(positionDelta.x, positionDelta.z),
                });
                _lastInputPoint = screenPoint;
            }
            else if (_isDragging && !isMouseDown)
            {
                _dragSignal.Fire(new DragSignal.Param
                {
                    DragPhase = DragSignal.DragPhase.End,
                    ScreenPoint = screenPoint,
                    WorldPoint = GetWorldPoint(screenPoint)
                });
                _isDragging = false;
            }
        }

        /// <summary>
        /// The offset is divided by the screen size and compared with DoubleTapPrecision as a
        /// percent: on a 1000x500 screen a 30 px horizontal move gives 0.03, which passes with a
        /// precision of 5 (0.05).
        /// </summary>
        private bool ValidateTapPrecision(Vector3 releasePoint, Vector3 tapPoint)
        {
            var delta = releasePoint - tapPoint;
            var normalizedDelta =  new Vector2(delta.x / Screen.width, delta.y / Screen.height);
            return normalizedDelta.magnitude <= _settings.DoubleTapPrecision / 100f;
        }

        private static bool IsUIElementClicked()
        {
            // In the editor -1 selects the mouse pointer; on a device the first touch's finger id
            // is used.
            var fingerId = Application.isEditor ?  -1 : UnityEngine.Input.touches[0].fingerId;
            return EventSystem.current.IsPointerOverGameObject(fingerId);
        }

        private Transform GetPointedObject()
        {
            var ray = _camera.ScreenPointToRay(UnityEngine.Input.mousePosition);
            // Only colliders on the SelectEntityView layer within 1000 units are hit.
            if (Physics.Raycast(ray, out var hit , 1000, LayerMask.GetMask("SelectEntityView")))
            {
                var selectableView = hit.transform.GetComponentInParent<ISelectableToExecutePlayerOrders>();
                if (selectableView != null && !selectableView.IsActivatedToExecutePlayerOrder)
                {
                    var entity = selectableView.Entity;
                    // Entities that are not HumanUnit count as alive; a HumanUnit needs a
                    // LifeCount above zero.
                    var isAlive = !(entity is HumanUnit) || ((HumanUnit) entity).LifeCount.Value > 0;
                    if (entity is Model.Entity.Unit && entity.IsVisibleForLocalPlayer.Value && isAlive)
                    {
                        // Returns the transform of the selectable component found in the parents,
                        // not the collider that was hit.
                        return selectableView.transform;
                    }
                }
            }

            return null;
        }

        private void HandlePinch()
        {
            var touchZero = UnityEngine.Input.GetTouch(0);
            var touchOne = UnityEngine.Input.GetTouch(1);
            // Compares the world distance between the two fingers now and one frame earlier;
            // spreading gives a positive zoom value and pinching gives a negative one.
            var currentMagnitude = (GetWorldPoint(touchZero.position) - GetWorldPoint(touchOne.position)).magnitude;
            var zeroPreviousPosition = touchZero.position - touchZero.deltaPosition;
            var onePreviousPosition = touchOne.position - touchOne.deltaPosition;
            var prevMagnitude = (GetWorldPoint(zeroPreviousPosition) - GetWorldPoint(onePreviousPosition)).magnitude;
            var difference = currentMagnitude - prevMagnitude;
            _zoomSignal.Fire(difference);
        }

        private Vector3 GetWorldPoint(Vector3 pointOnScreen)
        {
            var ray = _camera.ScreenPointToRay(pointOnScreen);
            if (_floorPlane.Raycast(ray, out var targetDistance))
            {
                // The height is set to 0 whatever the plane's offset.
                var worldPoint = ray.GetPoint(targetDistance);
                worldPoint.y = 0;
                return worldPoint;
            }

            // Used when the ray does not meet the floor plane.
            return _camera.ScreenToWorldPoint(pointOnScreen);
        }

        private void FireActionTrigger<T>(Signal<T>.TriggerBase trigger, T argument)
        {
            trigger.Fire(argument);
            // The action is registered after the signal has fired.
            _actionTracker.RegisterAction();
        }
    }
}
