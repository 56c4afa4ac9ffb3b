/*
 * Runs Unity 3D and 2D physics queries with timing around each one. SimpleProfiler.Start is taken
 * just before the query, and SimpleProfiler.Track is called with the caller's name just after it,
 * so the recorded span covers only the physics call. Every overload hands back Unity's result
 * unchanged, including any out hit data.
 */
using Apocalypse.NetClient.Metrics;
using Apocalypse.Services.Metrics;
using UnityEngine;

namespace Services.Utils
{
    /// <summary>
    /// Unity's ray casts and overlap queries, each timed by SimpleProfiler under the caller's name.
    /// </summary>
    public static class ProfiledPhysics
    {
        public static bool Raycast3D(string name, Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            MetricsContext context = SimpleProfiler.Start();
            // Physics.Raycast fills hitInfo itself. The wrapper only adds timing, so the hit and
            // the bool are what a direct Unity call would give.
            var result = Physics.Raycast(origin, direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
            SimpleProfiler.Track(context, name);
            return result;
        }

        public static bool Raycast3D(string name, Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            MetricsContext context = SimpleProfiler.Start();
            var result = Physics.Raycast(ray, out hitInfo, maxDistance, layerMask);
            SimpleProfiler.Track(context, name);
            return result;
        }

        public static RaycastHit[] RaycastAll3D(string name, Ray ray, float maxDistance, int layerMask)
        {
            MetricsContext context = SimpleProfiler.Start();
            var result = Physics.RaycastAll(ray, maxDistance, layerMask);
            SimpleProfiler.Track(context, name);
            return result;
        }

        public static RaycastHit2D Raycast2D(string name, Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
        {
            MetricsContext context = SimpleProfiler.Start();
            // A miss does not give null. Physics2D.Raycast returns a RaycastHit2D whose collider
            // is null, and minDepth and maxDepth keep only colliders whose Z lies within that
            // range.
            var result = Physics2D.Raycast(origin, direction, distance, layerMask, minDepth, maxDepth);
            SimpleProfiler.Track(context, name);
            return result;
        }

        public static Collider2D[] OverlapCircleAll(string name, Vector2 point, float radius, int layerMask, float minDepth, float maxDepth)
        {
            MetricsContext context = SimpleProfiler.Start();
            var result = Physics2D.OverlapCircleAll(point, radius, layerMask, minDepth, maxDepth);
            SimpleProfiler.Track(context, name);
            return result;
        }
    }
}
