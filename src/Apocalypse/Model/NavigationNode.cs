/*
 * Holds one grid cell's navigation state: its weight, occupier, target flag, obstacles and
 * coordinates, which are fixed at construction. GetTransportData flattens this state into a data
 * object.
 */
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Services.Network;
using Apocalypse.Navigation;
using Apocalypse.Data.Spatial;

namespace Apocalypse.Model
{
    public class NavigationNode
    {
        public float Weight;
        public INavOccupier Occupier;
        public bool IsTarget;
        public Position Pos;
        public INavObstacle Obstacle;
        public readonly List<INavObstacle> ObstacleList = new List<INavObstacle>(4);

        public NavigationNode(int x, int y)
        {
            Pos = new Position(x, y);
        }

        /// <summary>
        /// Resets every field except Pos.
        /// </summary>
        public void Clear()
        {
            Weight = 0f;
            Occupier = null;
            IsTarget = false;
            Obstacle = null;
            ObstacleList.Clear();
        }

        public NavigationNodeData GetTransportData()
        {
            // The occupier becomes its type name plus position text. The position is packed as X +
            // 1000·Y, e.g. (5, 3) gives 3005, which stays unique only while X is between 0 and
            // 999.
            return new NavigationNodeData
            {
                Weight = Weight,
                Occupier = Occupier == null ? null : Occupier.GetType() + " " + Occupier.Position.Value,
                IsTarget = IsTarget,
                Position = Pos.X + 1000 * Pos.Y,
                Obstacle = Obstacle == null ? null : Obstacle.GetTransportData(),
                ObstacleList = ObstacleList.Select(x => x.InstanceId).ToArray()
            };
        }

        public struct Position
        {
            public readonly int X, Y;

            public Position(int x, int y)
            {
                X = x;
                Y = y;
            }

            public override string ToString()
            {
                return string.Format("X: {0}, Y: {1}", X, Y);
            }
        }
    }
}
