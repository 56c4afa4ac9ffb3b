/*
 * Describes a road segment by its start and end positions, road width and pavement width, plus a
 * list of connected roads. Its properties can only be set from within the class.
 */
using System.Collections.Generic;
using Apocalypse.Services.Network;

namespace Apocalypse.Model.Spatial
{
    public class Road : IConfigurabeModelContract
    {
        public readonly List<Road> ConnectedRoads;

        public Road(WorldPosition start, WorldPosition end, float roadWidth, float pavementWidth)
        {
        }

        public WorldPosition StartPosition { get; private set; }
        public WorldPosition EndPosition { get; private set; }
        public float Width { get; private set; }
        public float PavementWidth { get; private set; }
    }
}
