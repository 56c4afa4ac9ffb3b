/*
 * Detects when a drag pointer enters or leaves a cancel zone and reports only those transitions
 * through two callbacks. Construct caches the camera, the drag signal, this object's RectTransform
 * and every child RectTransform. A point counts as over the zone when it is inside the outer rect
 * and inside at least one child rect. SubscribeOnHover must be called before drags are reported,
 * and UnsubscribeHover detaches the drag handler.
 */
using System;
using System.Linq;
using Apocalypse.Signals;
using Apocalypse.View.Profiler;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.UI
{
    public class UiSkillCancelDragArea : ProfiledMonoBehaviour
    {
        private RectTransform _boundRectangle;
        private RectTransform[] _insideAreaRectangles;
        private Camera _camera;
        private DragSignal _dragSignal;
        private bool _pointWasOverCancelArea;
        private Action _onHover;
        private Action _onPointerExit;

        [Inject]
        private void Construct(Camera camera, DragSignal dragSignal)
        {
            _camera = camera;
            _dragSignal = dragSignal;

            _boundRectangle = GetComponent<RectTransform>();
            // GetComponentsInChildren includes this object's own RectTransform, so it is filtered
            // out to leave only the inner areas.
            _insideAreaRectangles = GetComponentsInChildren<RectTransform>().Where(x => x != _boundRectangle).ToArray();
        }

        public void SubscribeOnHover(Action onHover, Action onPointerExit)
        {
            _onHover = onHover;
            _onPointerExit = onPointerExit;
            _dragSignal.Event += OnDrag;
        }

        public void UnsubscribeHover()
        {
            _dragSignal.Event -= OnDrag;
        }

        private void OnDrag(DragSignal.Param dragData)
        {
            var isOverCancel = IsPointOverCancelArea(dragData.ScreenPoint);
            // Callbacks fire only on a change, so a drag that stays inside calls onHover once.
            if (_pointWasOverCancelArea != isOverCancel)
            {
                if (isOverCancel)
                {
                    _onHover();
                }
                else
                {
                    _onPointerExit();
                }

                _pointWasOverCancelArea = isOverCancel;
            }
        }

        public void SwitchPlacementTo(bool isToPlaceLeft)
        {
            var rectTransform = GetComponent<RectTransform>();
            AnchorLeft(rectTransform, isToPlaceLeft);
            rectTransform.pivot = Vector2.zero;
            // Placing on the right mirrors the area with a 180 degree turn around Y.
            rectTransform.localRotation = isToPlaceLeft ? Quaternion.Euler(0, 0, 0) : Quaternion.Euler(0, 180, 0);
        }

        public bool IsPointOverCancelArea(Vector2 screenPoint)
        {
            var insideBoundRectangle = RectTransformUtility.RectangleContainsScreenPoint(_boundRectangle, screenPoint, _camera);
            // The outer rect is checked first; a point outside it skips the child tests.
            if (!insideBoundRectangle)
            {
                return false;
            }

            foreach (var insideAreaRect in _insideAreaRectangles)
            {
                if (RectTransformUtility.RectangleContainsScreenPoint(insideAreaRect, screenPoint, _camera))
                {
                    return true;
                }
            }

            return false;
        }

        private static void AnchorLeft(RectTransform element, bool isToPlaceLeft)
        {
            if (isToPlaceLeft)
            {
                element.anchorMin = Vector2.zero;
                element.anchorMax = Vector2.zero;
                element.pivot = Vector2.zero;
            }
            else
            {
                element.anchorMin = Vector2.right;
                element.anchorMax = Vector2.right;
                element.pivot = Vector2.right;
            }
        }
    }
}
