/*
 * Pairs a tick number with the client state recorded for it, under protobuf-net tags 1 and 2.
 */
using System;
using Apocalypse.NetClient.Models.Game;
using ProtoBuf;

namespace Apocalypse.Services.Network
{
    [Serializable]
    [ProtoContract]
    public class DumpTickData : AGameData
    {
        [ProtoMember(1)]
        public long Tick;

        [ProtoMember(2)]
        public ClientState State;
    }
}
