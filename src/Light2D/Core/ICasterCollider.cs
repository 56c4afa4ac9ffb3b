namespace Light2D.Core
{
    using UnityEngine;

    /// <summary>
    /// Kind of outline a caster has.
    /// </summary>
    public enum CasterType
    {
        Box,
        Circle,
        Polygon
    }

    /// <summary>
    /// A shape that blocks light: its outline points in local space, placed in the light plane by
    /// TransformPoint.
    /// </summary>
    public interface ICasterCollider
    {
        Vector2 Position { get; }
        Quaternion Rotation { get; }
        Vector2[] Points { get; }
        int Layer { get; }
        CasterType Type { get; }
        DynamicLight.AxisType Axis { get; }

        Vector2 TransformPoint(Vector2 position);
    }

    /// <summary>
    /// Hands a light the casters around it and the point where a ray from it is stopped.
    /// </summary>
    public interface IColliderProvider
    {
        bool Enabled { get; }

        ICasterCollider[] GetColliders(Vector2 position, DynamicLight.AxisType axis, float radius, LayerMask layer);

        Vector2 GetRaycastPoint(Vector2 positionFrom, Vector2 positionTo, DynamicLight.AxisType axis, float distance, LayerMask layer);

        void AddCollider(ICasterCollider casterCollider);

        bool RemoveCollider(ICasterCollider casterCollider);

        void SetNavigationArea(Apocalypse.Model.WorldRect navRect);
    }
}
