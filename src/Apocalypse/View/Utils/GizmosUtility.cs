/*
 * Helpers for drawing debug shapes through Unity's Gizmos API: plain and Bezier lines, rectangles
 * with optional diagonals, flat and 3D arrows, and range or rectangle outlines whose sampled
 * points are passed to DrawCross. An optional colour changes Gizmos.color only when it is given,
 * and whatever colour is set stays in effect for later Gizmos calls. Geometry types such as
 * WorldRect and WorldRange are converted with ToVector3 before drawing.
 */
using Apocalypse.Data.Geometry;
using Apocalypse.Model;
using UnityEngine;

namespace Apocalypse.View.Utils
{
    public static class GizmosUtility
    {
        public static void DrawLine(Vector3 startPoint, Vector3 endPoint, Color? color = null)
        {
            if (color.HasValue)
            {
                Gizmos.color = color.Value;
            }

            Gizmos.DrawLine(startPoint, endPoint);
        }

        public static void DrawLineBezier(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, Color? color = null, int steps = 10)
        {
            DrawCross(p0, 0.1f, Color.white);
            DrawCross(p1, 0.1f, Color.gray);
            DrawCross(p2, 0.1f, Color.gray);
            DrawCross(p3, 0.1f, Color.white);
            // The curve is drawn as straight segments spaced step apart in t, with step floored at
            // 0.01 (at most about 100 segments): steps = 10 gives 0.1 and steps = -5 gives 0.01,
            // while steps = 0 makes 1f / 0 infinite and no segment is drawn.
            var step = Mathf.Max(0.01f, 1f / steps);
            if (color.HasValue)
                Gizmos.color = color.Value;
            var lastPoint = p0;
            // Running the loop up to 1 + step and clamping with Clamp01 lets the last sample reach
            // t = 1 despite float rounding in i.
            for (var i = step; i < 1 + step; i += step)
            {
                var point = MathExtensions.GetBezierValue(p0, p1, p2, p3, Mathf.Clamp01(i));
                Gizmos.DrawLine(lastPoint, point);
                lastPoint = point;
            }
        }

        public static void DrawLineBezier(Vector3 p0, Vector3 p1, Vector3 p2, Color? color = null, int steps = 10)
        {
            DrawCross(p0, 0.1f, Color.white);
            DrawCross(p1, 0.1f, Color.gray);
            DrawCross(p2, 0.1f, Color.white);
            // Quadratic form with a single control point; sampling works as in the cubic overload.
            var step = Mathf.Max(0.01f, 1f / steps);
            if (color.HasValue)
                Gizmos.color = color.Value;
            var lastPoint = p0;
            for (var i = step; i < 1 + step; i += step)
            {
                var point = MathExtensions.GetBezierValue(p0, p1, p2, Mathf.Clamp01(i));
                Gizmos.DrawLine(lastPoint, point);
                lastPoint = point;
            }
        }

        public static void DrawWalls(Bounds bounds, float wallWidth, Color fillColor, Color? outlineColor = null)
        {
        }

        public static void DrawCubeWithOutline(Bounds bounds, Color fillColor, Color? outlineColor = null)
        {
        }

        public static void DrawCubeWithOutline(Vector3 center, Vector3 size, Color fillColor, Color? outlineColor = null)
        {
        }

        public static void DrawCross(Vector3 center, float size, Color color = default(Color))
        {
        }

        public static void DebugDrawCross(Vector3 center, float size, Color color, float duration)
        {
        }

        public static void DrawCircle(WorldRange circle, Color color)
        {
            DrawCircle(circle.Center.ToVector3(), circle.Radius, color);
        }

        public static void DrawCircle(Vector3 position, float range, Color color)
        {
        }

        public static void DrawGizmoLabel(Vector3 position, string text)
        {
        }

        public static void DrawGizmoLabel(Vector3 position, string text, Color color)
        {
        }

        public static void DrawGizmoLabel(Vector3 position, float labelOffset, string text, Color color)
        {
        }

        /// <summary>
        /// The outline is a wire cube at the rect's centre and size; the diagonals join Min to Max
        /// and (XMin, YMax) to (XMax, YMin).
        /// </summary>
        public static void DrawRect(WorldRect rect, Color color, bool withDiagonals = false)
        {
            Gizmos.color = color;
            Gizmos.DrawWireCube(rect.Center.ToVector3(), rect.Size.ToVector3());
            if (withDiagonals)
            {
                Gizmos.DrawLine(rect.Min.ToVector3(), rect.Max.ToVector3());
                Gizmos.DrawLine(new WorldPosition(rect.XMin, rect.YMax).ToVector3(), new WorldPosition(rect.XMax, rect.YMin).ToVector3());
            }
        }

        /// <summary>
        /// Draws a cyan outline, then calls DrawCross in red for each point that EnumeratePoints
        /// yields for stepSize.
        /// </summary>
        public static void DrawPointsInside(WorldRange range, float stepSize = 1f)
        {
            DrawCircle(range, Color.cyan);
            var points = range.EnumeratePoints(stepSize);
            foreach (var point in points)
            {
                DrawCross(point.ToVector3(), 0.05f, Color.red);
            }
        }

        public static void DrawPointsInside(WorldRect rect, float stepSize = 1f)
        {
            DrawRect(rect, Color.cyan, false);
            var points = rect.EnumeratePoints(stepSize);
            foreach (var point in points)
            {
                DrawCross(point.ToVector3(), 0.05f, Color.red);
            }
        }

        public static void DrawArrow(Vector3 start, Vector3 end, Color color)
        {
            Gizmos.color = color;
            Gizmos.DrawLine(start, end);

            // HeadingTo's result is used as a yaw in degrees; each barb is Vector3.forward turned
            // to heading ± 160 and scaled to 0.1, so the two splay 20 degrees either side of
            // heading + 180.
            var heading = start.HeadingTo(end);
            var v1 = Quaternion.Euler(0, heading - 160, 0);
            var v2 = Quaternion.Euler(0, heading + 160, 0);
            Gizmos.DrawLine(end, end + v1 * Vector3.forward * 0.1f);
            Gizmos.DrawLine(end, end + v2 * Vector3.forward * 0.1f);
        }

        public static void DrawArrow3D(Vector3 start, Vector3 end, Vector3 up, Color color)
        {
            Gizmos.color = color;
            Gizmos.DrawLine(start, end);

            // normal is perpendicular to the shaft and lies in the plane of up and the shaft; up
            // must not be parallel to end - start, and end must differ from start, or these
            // vectors become zero.
            var dir = (end - start).normalized;
            var right = Vector3.Cross(up, dir).normalized;
            var normal = Vector3.Cross(dir, right).normalized;

            // Turning the shaft direction by ±160 degrees about normal gives two barbs of length
            // 0.1, each 20 degrees off the reversed shaft, in the plane of the shaft and right.
            var v1 = Quaternion.AngleAxis(-160, normal) * dir;
            var v2 = Quaternion.AngleAxis(160, normal) * dir;
            Gizmos.DrawLine(end, end + v1 * 0.1f);
            Gizmos.DrawLine(end, end + v2 * 0.1f);
        }

        public static void DebugDrawArrow3D(Vector3 start, Vector3 end, Vector3 up, Color color, float duration)
        {
        }
    }
}
