/*
 * Converts a Direction into a rotation about the Y axis: East is no rotation, South +90°, West
 * 180° and North -90°. A direction missing from the public, writable table makes the lookup throw
 * KeyNotFoundException.
 */
using UnityEngine;
using Apocalypse.Services;
using System.Collections.Generic;

namespace Apocalypse.View.Utils
{
    public static class ViewExtensions
    {
        public static Quaternion ToQuaternion(this Direction direction)
	    {
		    return DirectionToQuaterion [direction];
	    }

	    public static Dictionary<Direction, Quaternion> DirectionToQuaterion = new Dictionary<Direction, Quaternion>()
	    {
		    { Direction.North, Quaternion.Euler(0,-90,0) },
		    { Direction.South, Quaternion.Euler(0,90,0) },
		    { Direction.East, Quaternion.Euler(0,0,0) },
		    { Direction.West, Quaternion.Euler(0,180,0) },
	    };
    }
}
