/*
 * Moves a UI anchor from a start point along a scaled direction, shaped by an animation curve.
 * Timing uses unscaled time, so the motion keeps running when the time scale changes. The owner
 * must call UpdateAnchor each frame, and each call passes the new position to the callback.
 */
using UnityEngine;

namespace Apocalypse.View.UI
{
    public class UIAnchorAnimator
    {
        public enum Type
        {
            Float,
            DirectionalFallout
        }

        private readonly Vector3 _start;
        private readonly Vector3 _dir;
        private readonly float _duration;
        private readonly System.Action<Vector3> _updateAnchor;
        private readonly AnimationCurve _curve;
        private readonly float _startTime;

        public UIAnchorAnimator(Vector3 start, Vector3 dir, float distance, float duration, System.Action<Vector3> updateAnchor, AnimationCurve curve)
        {
            _start = start;
            _dir = dir * distance;
            _duration = duration;
            _updateAnchor = updateAnchor;
            _curve = curve;

            _startTime = Time.unscaledTime;
        }

        public static UIAnchorAnimator Create(Type animationType, float distance, float duration, Vector3 start, Vector3 direction, System.Action<Vector3> updateAnchor,
            AnimationCurve curveOverride = null)
        {
            switch (animationType)
            {
                case Type.Float:
                    return new UIAnchorAnimator(start, Vector3.up, distance, duration, updateAnchor, curveOverride ?? AnimationCurve.Linear(0, 0, 1, 1));
                case Type.DirectionalFallout:
                    // The default curve runs from 1 to 0, so the anchor begins a full distance
                    // along the direction and settles back at start.
                    return new UIAnchorAnimator(start, direction, distance, duration, updateAnchor, curveOverride ?? AnimationCurve.Linear(0, 1, 1, 0));
            }

            return null;
        }

        public void UpdateAnchor()
        {
            float dt = Time.unscaledTime - _startTime;
            // Clamping the progress holds the curve's final value once the duration has passed.
            float t = _curve.Evaluate(Mathf.Clamp01(dt / _duration));

            _updateAnchor(_start + _dir * t);
        }
    }
}
