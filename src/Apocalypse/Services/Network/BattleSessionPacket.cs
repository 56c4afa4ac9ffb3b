/*
 * Root of the battle session packets under NetworkPacket; its five subtypes use tags 0x65 to 0x69
 * (101–105), and tag 100 is not used at this level.
 */
namespace Apocalypse.Services.Network
{
    using System;
    using Apocalypse.NetClient.Network;
    using ProtoBuf;

    [Serializable, ProtoContract, ProtoInclude(0x65, typeof(BattleCommandPacket)), ProtoInclude(0x66, typeof(RequestRandomSynchronizationPacket)), ProtoInclude(0x67, typeof(RandomSynchronizationResponsePacket)), ProtoInclude(0x68, typeof(VerifyClientRandomPacket)), ProtoInclude(0x69, typeof(PlayerLeftBattleSessionPacket))]
    public class BattleSessionPacket : NetworkPacket
    {
    }
}
