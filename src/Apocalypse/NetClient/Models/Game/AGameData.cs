using System;
using Apocalypse.NetClient.Network;
using Apocalypse.Services.Network;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Game
{
    /// <summary>
    /// Base of the game data objects. Include tag 110 is unused.
    /// </summary>
    [Serializable]
    [ProtoContract]
    [ProtoInclude(100, typeof(ClientState))]
    [ProtoInclude(101, typeof(DumpTickData))]
    [ProtoInclude(102, typeof(FloatTestData))]
    [ProtoInclude(103, typeof(NavigationGridData))]
    [ProtoInclude(104, typeof(NavigationNodeData))]
    [ProtoInclude(105, typeof(ObstacleTransportData))]
    [ProtoInclude(106, typeof(DestroyableGeometryTransportData))]
    [ProtoInclude(107, typeof(PlayerProfile))]
    [ProtoInclude(108, typeof(GameMode))]
    [ProtoInclude(109, typeof(GameSession))]
    [ProtoInclude(111, typeof(PlayerInfo))]
    public abstract class AGameData : ATransportObject
    {
    }
}
