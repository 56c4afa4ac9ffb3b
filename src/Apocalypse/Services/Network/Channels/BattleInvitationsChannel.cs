/*
 * Carries battle invitation packets. Outgoing ones go through the base channel's send path, and
 * incoming packets of the invitation type are passed to a single stored handler.
 */
using System;
using Zenject;

namespace Apocalypse.Services.Network.Channels
{
    public class BattleInvitationsChannel : NetworkChannel
    {
        public BattleInvitationsChannel(ServerMessenger serverMessenger) : base(serverMessenger)
        {
        }
        
        private Action<BattleInvitationPacket> _onReceiveInvitation;
        
        public void SendInvitaion(BattleInvitationPacket packet)
        {
            SendPacket(packet);
        }

        /// <summary>
        /// Assignment replaces any handler set earlier, so only the last one receives invitations.
        /// </summary>
        public void OnReceiveInvitation(Action<BattleInvitationPacket> onReceiveInvitation)
        {
            _onReceiveInvitation = onReceiveInvitation;
        }

        public void UnsubscribeOnReceiveInvitation(Action<BattleInvitationPacket> onReceiveInvitation)
        {
            _onReceiveInvitation -= onReceiveInvitation;
        }

        public override void OnReceivePacket(NetworkPacket packet)
        {
            // Packets of any other type are dropped without notice.
            if (packet is BattleInvitationPacket battleInvitationPacket)
            {
                _onReceiveInvitation(battleInvitationPacket);
            }
        }

        /// <summary>
        /// The game id is ignored. SetRecvTopics with no arguments leaves RecvTopics an empty
        /// array, so registration adds no receive topics for this channel.
        /// </summary>
        public override void SetGameId(Guid gameId)
        {
            SetRecvTopics();
        }

        public class Factory : Factory<BattleInvitationsChannel>
        {
        }
    }
}
