/*
 * Reply carrying a player's profile: field 1 holds the request id and field 2 the PlayerProfile
 * object.
 */
namespace Apocalypse.NetClient.Api.Player
{
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using Apocalypse.NetClient.Models.Game;
    using Apocalypse.NetClient.Network;
    using ProtoBuf;

    [Serializable, ProtoContract]
    public class PlayerProfileResponse : APlayerMessage, IResponseMessage
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private uint requestMessageId;
        /// <summary>
        /// There is no initializer, so PlayerProfile stays null when the reply omits field 2.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PlayerProfile playerProfile;

        [ProtoMember(1)]
        public uint RequestMessageId { get => requestMessageId; set => requestMessageId = value; }
        [ProtoMember(2)]
        public PlayerProfile PlayerProfile { get => playerProfile; set => playerProfile = value; }
    }
}
