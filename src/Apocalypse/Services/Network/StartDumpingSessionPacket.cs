/*
 * Standalone packet, outside the battle session hierarchy, that carries the player and game ids
 * for a dump session.
 */
namespace Apocalypse.Services.Network
{
    using System;
    using Apocalypse.NetClient.Network;
    using ProtoBuf;

    [Serializable, ProtoContract]
    public class StartDumpingSessionPacket : NetworkPacket
    {
        [ProtoMember(1)]
        public Guid PlayerId;
        [ProtoMember(2)]
        public Guid GameId;
    }
}
