/*
 * Declares a world-space shape that can be sampled as points at a step size, give a power for a
 * point up to a maximum, and test overlap with another shape.
 */
using System.Collections.Generic;
using Apocalypse.Model;

namespace Apocalypse.Data
{
	public interface IShape
	{
		IEnumerable<WorldPosition> EnumeratePoints(float stepSize);
		
		float LerpPointPower(WorldPosition point, float maxPower);

		bool OveralpsShape(IShape shape);
	}
}
