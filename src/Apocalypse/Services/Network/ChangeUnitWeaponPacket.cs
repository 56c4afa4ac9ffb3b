/*
 * Battle command naming one unit and the weapon to switch it to, both as strings.
 */
namespace Apocalypse.Services.Network
{
    using System;
    using ProtoBuf;

    [Serializable, ProtoContract]
    public class ChangeUnitWeaponPacket : BattleCommandPacket
    {
        [ProtoMember(1)]
        public string Unit;
        [ProtoMember(2)]
        public string Weapon;
    }
}
