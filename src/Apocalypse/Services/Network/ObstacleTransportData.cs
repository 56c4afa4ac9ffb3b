/*
 * Packs one navigation obstacle for the wire under fixed protobuf-net tags: activity, cost,
 * destroyable geometry, flags, bounds and view blocking, with BuffProvider, InstanceId and
 * CasterCollider sent as strings.
 */
using System;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.NetClient.Models.Game;
using ProtoBuf;

namespace Apocalypse.Services.Network
{
    [Serializable]
    [ProtoContract]
    public class ObstacleTransportData : AGameData
    {
        /// <summary>
        /// The tag numbers are each field's identity on the wire, so renumbering a field stops
        /// older data from reading back into the same member.
        /// </summary>
        [ProtoMember(1)]
        public bool Active;

        [ProtoMember(2)]
        public string BuffProvider;

        [ProtoMember(3)]
        public string InstanceId;

        [ProtoMember(4)]
        public float Cost;

        [ProtoMember(5)]
        public DestroyableGeometryTransportData Destroyable;

        /// <summary>
        /// The obstacle's NavPointFlags as their int value.
        /// </summary>
        [ProtoMember(6)]
        public int Flags;

        [ProtoMember(7)]
        public Float3 RectMin;

        [ProtoMember(8)]
        public Float3 RectMax;

        [ProtoMember(9)]
        public float HalfDurability;

        [ProtoMember(10)]
        public string CasterCollider;

        [ProtoMember(11)]
        public bool IsViewBlocker;

        [ProtoMember(12)]
        public float[] HpClamps;
    }
}
