/*
 * Request for game modes that carries nothing but its message id in field 1.
 */
namespace Apocalypse.NetClient.Api.Game
{
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using Apocalypse.NetClient.Network;
    using ProtoBuf;

    [Serializable, ProtoContract]
    public class GameModesRequest : AGameMessage, IRequestMessage
    {
        /// <summary>
        /// Hidden from the debugger because MessageId exposes the same value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private uint messageId;

        [ProtoMember(1)]
        public uint MessageId { get => messageId; set => messageId = value; }
    }
}
