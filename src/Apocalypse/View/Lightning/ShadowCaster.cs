/*
 * Describes a shadow source: a world-space shape built from the serialized ShapeDef at the
 * object's current position and rotation, with a strength held to 0..1 in the inspector. Editor
 * gizmos mark the object and the points inside its shape.
 */
using Apocalypse.Data;
using Apocalypse.Model;
using Apocalypse.Services;
using Apocalypse.View.Profiler;
using Apocalypse.View.Utils;
using UnityEngine;

namespace Apocalypse.View.Lightning
{
    public class ShadowCaster : ProfiledMonoBehaviour
    {
        [SerializeField] private ShapeDef Shape;

        [SerializeField, Range(0f, 1f)] protected float Power = 1f;

        public float ShadowPower => Power;

        public IShape GetWorldShape()
        {
            return Shape.GetWorldShape(transform.position, transform.rotation);
        }

        protected void OnDrawGizmos()
        {
            GizmosUtility.DrawCross(transform.position, .1f);

            var shape = GetWorldShape();

            if (shape is WorldRange)
                GizmosUtility.DrawPointsInside((WorldRange)shape);

            if (shape is WorldRect)
                GizmosUtility.DrawPointsInside((WorldRect)shape);
        }
    }
}
