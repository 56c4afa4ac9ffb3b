/*
 * Editor gizmo for checking Bezier drawing. It marks each control point with a translucent sphere
 * and draws a red curve through GizmosUtility. By default it draws a four-point curve; with
 * Use3Points set it draws a three-point curve from P0, P1 and P3.
 */
using Apocalypse.Data.Geometry;
using Apocalypse.Model;
using Apocalypse.View.Utils;
using UnityEngine;

namespace Tests
{
    public class BezierDebug : MonoBehaviour
    {
        [SerializeField]
        protected Transform P0;
        [SerializeField]
        protected Transform P1;
        [SerializeField]
        protected Transform P2;
        [SerializeField]
        protected Transform P3;
        [SerializeField]
        protected bool Use3Points;

        protected void OnDrawGizmos()
        {
            if (Use3Points == false)
            {
                // Drawing is skipped while any of the four transforms is unassigned.
                if (P0 == null || P1 == null || P2 == null || P3 == null)
                    return;

                Gizmos.color = new Color(1, 0.75f, 0.25f, 0.25f);
                Gizmos.DrawSphere(P0.position, 0.25f);
                Gizmos.DrawSphere(P1.position, 0.25f);
                Gizmos.DrawSphere(P2.position, 0.25f);
                Gizmos.DrawSphere(P3.position, 0.25f);

                GizmosUtility.DrawLineBezier(P0.position, P1.position, P2.position, P3.position, Color.red);
            }
            else
            {
                // P2 is neither required nor drawn in three-point mode.
                if (P0 == null || P1 == null || P3 == null)
                    return;

                Gizmos.color = new Color(1, 0.75f, 0.25f, 0.25f);
                Gizmos.DrawSphere(P0.position, 0.25f);
                Gizmos.DrawSphere(P1.position, 0.25f);
                Gizmos.DrawSphere(P3.position, 0.25f);

                // The three-argument overload takes P3 as the end point.
                GizmosUtility.DrawLineBezier(P0.position, P1.position, P3.position, Color.red);
            }
        }
    }
}
