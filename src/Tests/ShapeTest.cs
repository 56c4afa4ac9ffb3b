/*
 * Gizmo test for rectangle and point helpers. It draws Rect in red, then marks with cyan crosses,
 * numbered in enumeration order, the points that EnumeratePointsAtEdge yields for Offset and
 * StepSize. Each left-click in play mode adds the point where the mouse ray meets the y = 0 plane.
 * The clicked points are drawn as red crosses with a cyan bounding circle around them.
 */
using System.Collections.Generic;
using Apocalypse.Data.Geometry;
using Apocalypse.Model;
using Apocalypse.View.Utils;
using UnityEngine;

namespace Tests
{
    public class ShapeTest : MonoBehaviour
    {
        public float Offset = 0.5f;
        public WorldRect Rect = new WorldRect(-4f, 0f, -4f, 0f);
        public float StepSize = 0.25f;

        /// <summary>
        /// Only grows; every click adds a point and nothing removes them.
        /// </summary>
        private readonly List<WorldPosition> _points = new List<WorldPosition>();

        protected void OnDrawGizmos()
        {
            GizmosUtility.DrawRect(Rect, Color.red, false);

            int i = 0;
            foreach (WorldPosition point in Rect.EnumeratePointsAtEdge(Offset, StepSize))
            {
                GizmosUtility.DrawCross(point.ToVector3(), 0.1f, Color.cyan);
                // The label shows each point's position in the enumeration, which shows the order
                // in which the edge is walked.
                GizmosUtility.DrawGizmoLabel(point.ToVector3(), 0f, $"{i}", Color.gray);
                i++;
            }

            foreach (WorldPosition point in _points)
            {
                GizmosUtility.DrawCross(point.ToVector3(), 0.1f, Color.red);
            }

            // Recomputed on every gizmo pass from all clicked points so far.
            WorldRange bounding = WorldRange.BoundingPoints(_points);
            GizmosUtility.DrawCircle(bounding, Color.cyan);
            // The cross is as wide as the circle's diameter.
            GizmosUtility.DrawCross(bounding.Center.ToVector3(), bounding.Radius * 2, Color.blue);
        }

        protected void Update()
        {
            if (Input.GetMouseButtonUp(0))
            {
                // The mouse ray is projected onto the horizontal plane through the origin to get a
                // world point.
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                Plane plane = new Plane(Vector3.up, Vector3.zero);
                plane.Raycast(ray, out float distance);

                Vector3 mouse = ray.GetPoint(distance);
                WorldPosition worldPoint = WorldPosition.FromVector3(mouse);

                _points.Add(worldPoint);
            }
        }
    }
}
