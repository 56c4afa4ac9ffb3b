/*
 * Base contract for game messages, mapping subtype tags 100 to 0x67 (100–103) to GameModesRequest,
 * GameModesResponse, FindGameRequest and GameSessionResponse; a new subtype needs an unused tag.
 */
namespace Apocalypse.NetClient.Api.Game
{
    using System;
    using System.Runtime.CompilerServices;
    using Apocalypse.NetClient.Network;
    using ProtoBuf;

    [Serializable, ProtoContract, ProtoInclude(100, typeof(GameModesRequest)), 
     ProtoInclude(0x65, typeof(GameModesResponse)), ProtoInclude(0x66, typeof(FindGameRequest)), 
     ProtoInclude(0x67, typeof(GameSessionResponse))]
    public class AGameMessage : ATransportObject
    {
    }
}
