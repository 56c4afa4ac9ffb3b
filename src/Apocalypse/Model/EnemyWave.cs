using System.Collections.Generic;
using Apocalypse.NetClient.Models.Config;

namespace Apocalypse.Model
{
    /// <summary>
    /// A wave of enemy robots for a range of player power: the robots it may draw, each with its
    /// cost and probability.
    /// </summary>
    public class EnemyWave
    {
        public string Name;
        public int MinPlayerPower;
        public int MaxPlayerPower;
        public float Probability;
        public readonly List<Entry> Entries = new List<Entry>();

        public class Entry
        {
            public RobotUnitConfig UnitConfig;
            public int PowerCost;
            public float Probability;
            public int DelayTime;
        }
    }
}
