/*
 * Describes a light source in the scene. It builds a world-space shape from the serialized
 * ShapeDef at the object's current position and rotation, and carries a colour and a power held to
 * 0..1 in the inspector. Editor gizmos draw the shape's points tinted by the colour, with the
 * power as alpha.
 */
using Apocalypse.Data;
using Apocalypse.Model;
using Apocalypse.Services;
using Apocalypse.View.Profiler;
using Apocalypse.View.Utils;
using UnityEngine;

namespace Apocalypse.View.Lightning
{
	public class LightCaster : ProfiledMonoBehaviour
	{
	    [SerializeField] private ShapeDef Shape;

		[SerializeField] protected Color Color = Color.white;
		[SerializeField, Range(0f, 1f)] protected float Power = 1f;

		public float LightPower => Power;
		public Color LightColor => Color;
		public IShape GetWorldShape()
		{
            // Recomputed on every call, so moving or rotating the object changes the shape at
            // once.
            return Shape.GetWorldShape(transform.position, transform.rotation);
		}

		protected void OnDrawGizmos() {
	        GizmosUtility.DrawCross(transform.position, .1f);

	        var shape = GetWorldShape();

	        if (shape is WorldRange)
	            GizmosUtility.DrawPointsInside((WorldRange) shape);

	        if (shape is WorldRect)
	            GizmosUtility.DrawPointsInside((WorldRect) shape);
	        
	        foreach (var pos in shape.EnumeratePoints(1f))
	        {
                var color = LightColor;
                color.a = LightPower;
                Gizmos.color = color;
                Gizmos.DrawSphere(pos.ToVector3(), 0.03f);
	        }
        }
	}
}
