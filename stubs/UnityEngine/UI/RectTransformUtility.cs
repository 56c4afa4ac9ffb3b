// Stand-in for the Unity engine: RectTransformUtility, the screen-to-rectangle maths of the UI.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }

        // A null camera means a screen-space overlay canvas, where world units are screen pixels; the stand-in
        // keeps every canvas so (a camera's canvas is not placed before its camera), so a rect on one is too.
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector3 world = screenPoint;
            if (cam != null && rect.GetComponentInParent<Canvas>() == null)
            {
                Ray ray = cam.ScreenPointToRay(screenPoint);
                Plane plane = new Plane(rect.rotation * Vector3.back, rect.position);
                if (!plane.Raycast(ray, out float enter))
                {
                    return false;
                }
                world = ray.GetPoint(enter);
            }
            return rect.rect.Contains(rect.InverseTransformPoint(world));
        }
    }
}
