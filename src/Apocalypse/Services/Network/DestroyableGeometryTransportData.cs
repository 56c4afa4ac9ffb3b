/*
 * Carries a destructible piece of geometry's state as protobuf members 1 to 8. These hold its
 * armor, damage reduction, durability and health, whether it is damaged, its center, and the min
 * and max corners of its world box.
 */
using System;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.NetClient.Models.Game;
using ProtoBuf;

namespace Apocalypse.Services.Network
{
    [Serializable]
    [ProtoContract]
    public class DestroyableGeometryTransportData : AGameData
    {
        [ProtoMember(1)]
        public float Armor;

        [ProtoMember(2)]
        public Float3 CenterPosition;

        [ProtoMember(3)]
        public float DamageReduction;

        [ProtoMember(4)]
        public float Durability;

        [ProtoMember(5)]
        public float Health;

        [ProtoMember(6)]
        public bool IsDamaged;

        [ProtoMember(7)]
        public Float3 WorldRectMin;

        [ProtoMember(8)]
        public Float3 WorldRectMax;
    }
}
