using System;
using Apocalypse.NetClient.Models.Game;
using ProtoBuf;

namespace Apocalypse.Services.Network
{
    /// <summary>
    /// One client's battle state at a tick, as dumped for the desync check.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class ClientState : AGameData
    {
        [ProtoMember(1)]
        public float PlayTime;

        [ProtoMember(2)]
        public GameEntityData[] WorldEntities;

        [ProtoMember(3)]
        public Armor[] Armors;

        [ProtoMember(4)]
        public WeaponTransportData[] Weapons;

        [ProtoMember(5)]
        public SkillTransportData[] Skills;

        [ProtoMember(6)]
        public FloatTestData FloatTestData;

        [ProtoMember(7)]
        public NavigationGridData NavigationGrid;
    }
}
