/*
 * Carries a report that two clients' dumps disagree: the two compared ticks and their owners,
 * earlier ticks, the game, and the differing field with its two values and a message.
 */
using System;
using ProtoBuf;

namespace Apocalypse.Services.Network
{
    [Serializable]
    [ProtoContract]
    public class ErrorStatesAreOutOfSyncPacket : NetworkPacket
    {
        /// <summary>
        /// When this is null, DumpStateService logs -1 as the tick number.
        /// </summary>
        [ProtoMember(1)]
        public DumpTickData Tick;

        [ProtoMember(2)]
        public DumpTickData TickToCompare;

        [ProtoMember(3)]
        public Guid TickOwner;

        [ProtoMember(4)]
        public Guid TickOwnerToCompare;

        [ProtoMember(5)]
        public DumpTickData[] PreviousTicks;

        [ProtoMember(6)]
        public Guid GameId;

        [ProtoMember(7)]
        public string DifferentField;

        [ProtoMember(8)]
        public string Value1;

        [ProtoMember(9)]
        public string Value2;

        [ProtoMember(10)]
        public string Message;
    }
}
