using System;
using Apocalypse.NetClient.Models.Game;
using ProtoBuf;

namespace Apocalypse.Services.Network
{
    /// <summary>
    /// Nodes are flattened row by row: index x + y * SizeX.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class NavigationGridData : AGameData
    {
        [ProtoMember(1)]
        public NavigationNodeData[] Nodes;
    }

    [Serializable]
    [ProtoContract]
    public class NavigationNodeData : AGameData
    {
        [ProtoMember(1)]
        public float Weight;

        [ProtoMember(2)]
        public string Occupier;

        [ProtoMember(3)]
        public bool IsTarget;

        /// <summary>
        /// Packed as X + 1000 * Y.
        /// </summary>
        [ProtoMember(4)]
        public int Position;

        [ProtoMember(5)]
        public ObstacleTransportData Obstacle;

        [ProtoMember(6)]
        public string[] ObstacleList;
    }
}
