namespace Apocalypse.NetClient.Api.Player
{
    using System;
    using System.Runtime.CompilerServices;
    using Apocalypse.NetClient.Network;
    using ProtoBuf;

    /// <summary>
    /// The subtype tags run from 100 to 0x66 (100 to 102). Keep them unchanged for wire
    /// compatibility.
    /// </summary>
    [Serializable, ProtoContract, ProtoInclude(100, typeof(PlayerProfileResponse)), ProtoInclude(0x65, typeof(UpdatePlayerRequest)), ProtoInclude(0x66, typeof(UpdatePushTokenRequest))]
    public class APlayerMessage : ATransportObject
    {
    }
}
