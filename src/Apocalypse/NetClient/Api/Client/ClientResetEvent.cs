/*
 * A client message with no fields, so on the wire its subtype tag 100 under AClientMessage is all
 * that identifies it.
 */
namespace Apocalypse.NetClient.Api.Client
{
    using ProtoBuf;
    using System;

    [Serializable, ProtoContract]
    public class ClientResetEvent : AClientMessage
    {
    }
}
