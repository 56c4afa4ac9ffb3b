/*
 * Base protobuf contract for client messages; ClientResetEvent is its only declared subtype and is
 * written on the wire under tag 100.
 */
namespace Apocalypse.NetClient.Api.Client
{
    using System;
    using System.Runtime.CompilerServices;
    using Apocalypse.NetClient.Network;
    using ProtoBuf;

    [Serializable, ProtoContract, ProtoInclude(100, typeof(ClientResetEvent))]
    public class AClientMessage : ATransportObject
    {
    }
}
