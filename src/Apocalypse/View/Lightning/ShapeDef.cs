/*
 * Serializable inspector description of a circle or a box on the ground plane. It becomes a world
 * shape from an object's position and rotation, with world x and z as the shape's two axes.
 */
using Apocalypse.Data;
using Apocalypse.Model;
using UnityEngine;

namespace Apocalypse.View.Lightning
{
    [System.Serializable]
    public class ShapeDef
    {
        protected enum Shape
        {
            Circle,
            Box
        }

        [SerializeField] protected Shape ShapeType;
        [SerializeField] protected Vector2 Size;
        [SerializeField] protected Vector2 Offset;

        public IShape GetWorldShape(Vector3 position, Quaternion rotation)
        {
            return ShapeType == Shape.Circle
                ? (IShape)GetCricleShape(position, rotation)
                : (IShape)GetRectShape(position, rotation);
        }

        private WorldRect GetRectShape(Vector3 position, Quaternion rotation)
        {
            var rect = WorldRect.FromSize(Size.x, Size.y);
            var yRotation = rotation.eulerAngles.y;

            // The offset turns with the yaw: Offset (1, 0) at 90 degrees becomes (0, 0, -1), so
            // the box shifts one unit along negative z.
            var offset = Quaternion.AngleAxis(yRotation, Vector3.up) * new Vector3(Offset.x, 0f, Offset.y);

            return rect.Rotate(yRotation).Offset(position.x + offset.x, position.z + offset.z);
        }

        private WorldRange GetCricleShape(Vector3 position, Quaternion rotation)
        {
            // The circle uses the smaller size as its diameter, so Size (4, 2) gives radius 1, and
            // its offset ignores rotation.
            return new WorldRange(position.x + Offset.x, position.z + Offset.y, Mathf.Min(Size.x, Size.y)/2);
        }
    }
}
