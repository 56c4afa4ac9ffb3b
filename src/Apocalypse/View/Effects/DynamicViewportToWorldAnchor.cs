/*
 * On Awake, moves the object once to the world point under a viewport point of a camera. Only the
 * axes whose PositionMask component is positive are replaced; the other axes keep their old
 * values.
 */
using Apocalypse.View.Profiler;
using UnityEngine;

namespace Apocalypse.View.Effects
{
    public class DynamicViewportToWorldAnchor : ProfiledMonoBehaviour
    {
        [SerializeField]
        protected Vector3 AnchoredViewportPoint;
        
        [SerializeField]
        protected Camera RenderCamera;

        [SerializeField]
        protected Vector3 PositionMask;
        protected void Awake()
        {
            // With no camera assigned, Camera.main is used instead.
            var currentCamera = (RenderCamera == null) ? Camera.main : RenderCamera;

            var newPosition = currentCamera.ViewportToWorldPoint(AnchoredViewportPoint);
            var oldPosition = transform.position;

            // For example, a mask of (1,0,0) takes x from the viewport point and keeps the current
            // y and z.
            transform.position = new Vector3(
                PositionMask.x > 0 ? newPosition.x : oldPosition.x,
                PositionMask.y > 0 ? newPosition.y : oldPosition.y,
                PositionMask.z > 0 ? newPosition.z : oldPosition.z);

            Debug.Log(string.Format("Anchor {0}, current {1} -> {2}, real {3}", AnchoredViewportPoint, oldPosition, newPosition, transform.position));
        }
    }
}
