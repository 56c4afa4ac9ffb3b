/*
 * Wraps an array of world positions as the corner points of a polygon.
 */
using Apocalypse.Model;
using UnityEngine;

namespace Apocalypse.Navigation
{
    public class WorldPolygon
    {
        public readonly WorldPosition[] Points;

        public WorldPolygon(WorldPosition[] points)
        {
            Points = points;
        }
    }
}
