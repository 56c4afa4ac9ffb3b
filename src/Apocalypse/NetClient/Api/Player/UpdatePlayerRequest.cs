/*
 * Request that sends a whole PlayerProfile in field 2, with its message id in field 1.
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
    public class UpdatePlayerRequest : APlayerMessage, IRequestMessage
    {
        /// <summary>
        /// Backing fields are hidden in the debugger because the properties below expose the same
        /// values.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private uint messageId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Apocalypse.NetClient.Models.Game.PlayerProfile profile;

        [ProtoMember(1)]
        public uint MessageId { get => messageId; set => messageId = value; }
        /// <summary>
        /// Field 2 matches the number PlayerProfileResponse uses, but each contract numbers its
        /// fields independently.
        /// </summary>
        [ProtoMember(2)]
        public Apocalypse.NetClient.Models.Game.PlayerProfile Profile { get => profile; set => profile = value; }
    }
}
