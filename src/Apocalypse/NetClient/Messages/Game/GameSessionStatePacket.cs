using System;
using System.Collections.Generic;
using Apocalypse.NetClient.Models.Game;
using Apocalypse.Services.Network;
using ProtoBuf;

namespace Apocalypse.NetClient.Messages.Game
{
    /// <summary>
    /// A game session's state with its players; both null tell the session the battle was aborted.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class GameSessionStatePacket : NetworkPacket
    {
        [ProtoMember(1)]
        public GameSession GameSession;

        [ProtoMember(2)]
        public List<PlayerInfo> Players;
    }
}
