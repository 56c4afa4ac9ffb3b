/*
 * Editor gizmo for MathExtensions.OverlapLineByCircle. It draws a cyan circle of radius Range
 * around PointC. It then draws segment A–B green when the check reports an overlap and red when it
 * does not.
 */
using Apocalypse.Data.Geometry;
using Apocalypse.Model;
using Apocalypse.View.Utils;
using UnityEngine;

namespace Tests
{
    public class LineCircleIntersectionTest : MonoBehaviour
    {
        [SerializeField]
        protected Transform PointA;
        [SerializeField]
        protected Transform PointB;
        [SerializeField]
        protected Transform PointC;
        [SerializeField]
        protected float Range;

        protected void OnDrawGizmos()
        {
            // Nothing is drawn until all three transforms are assigned.
            if (PointA == null || PointB == null || PointC == null)
                return;

            GizmosUtility.DrawCircle(PointC.position, Range, Color.cyan);

            // Unity positions are converted to WorldPosition, so the result reflects the model
            // geometry rather than Unity's.
            bool intersects = MathExtensions.OverlapLineByCircle(
                WorldPosition.FromVector3(PointA.position),
                WorldPosition.FromVector3(PointB.position),
                WorldPosition.FromVector3(PointC.position),
                Range
            );

            Gizmos.color = (intersects) ? Color.green : Color.red;
            Gizmos.DrawLine(PointA.position, PointB.position);
        }
    }
}
