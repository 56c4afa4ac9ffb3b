/*
 * Battle state dump sent as a plain NetworkPacket, holding an end tick, the player and game ids
 * and an array of ClientState entries, with a ToString for logging.
 */
namespace Apocalypse.Services.Network
{
    using System;
    using Apocalypse.NetClient.Network;
    using ProtoBuf;

    [Serializable, ProtoContract]
    public class DumpBattleStatePacket : NetworkPacket
    {
        [ProtoMember(1)]
        public int EndTick;
        [ProtoMember(2)]
        public Guid PlayerId;
        [ProtoMember(3)]
        public ClientState[] States;
        [ProtoMember(4)]
        public Guid GameId;

        /// <summary>
        /// Prefixes base.ToString(), so the output starts with whatever NetworkPacket prints.
        /// </summary>
        public override string ToString() => 
            $"{base.ToString()}, EndTick: {this.EndTick}, PlayerId: {this.PlayerId}, States: {this.States}, GameId: {this.GameId}";
    }
}
