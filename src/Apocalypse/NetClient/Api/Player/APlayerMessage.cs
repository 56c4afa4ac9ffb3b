namespace Apocalypse.NetClient.Api.Player
{
    using System;
    using System.Runtime.CompilerServices;
    using Apocalypse.NetClient.Network;
    using ProtoBuf;

    /// <summary>
    /// The subtype tags run from 100 to 0x67 (100 to 103). Keep them unchanged for wire
    /// compatibility.
    /// </summary>
    [Serializable, ProtoContract, ProtoInclude(100, typeof(PlayerProfileResponse)), ProtoInclude(0x65, typeof(UpdatePlayerRequest)), ProtoInclude(0x66, typeof(UpdatePushTokenRequest)), ProtoInclude(0x67, typeof(AddScoreRequest))]
    public class APlayerMessage : ATransportObject
    {
    }
}
