/*
 * Protobuf contract for battle map data sent over the network: a seed, held both as an integer and
 * as a string, plus containers to activate, each with a position and appear time.
 */
using System;
using ProtoBuf;

namespace Apocalypse.Services.Network {
    [Serializable, ProtoContract]
    public class BattleMapData {
        [ProtoMember(1)]
        public Int32 Seed;

        [ProtoMember(2)]
        public BattleContainerToActivate[] BattleContainersToActivate;

        [ProtoMember(3)]
        public String SeedStr;
    }

    [Serializable, ProtoContract]
    public class BattleContainerToActivate {
        [ProtoMember(1)]
        public Coordinates Position;

        [ProtoMember(2)]
        public Int32 AppearTime;
    }
}
