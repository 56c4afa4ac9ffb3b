using System;
using Zenject;

namespace Apocalypse.Services.Network.Channels
{
    /// <summary>
    /// Sends on this player's sub-topic of the game's invitations topic, sv/games/{gameId}/invitations,
    /// and receives what the server relays on that topic.
    /// </summary>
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
        /// Replaces any earlier handler rather than adding to it.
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
            if (packet is BattleInvitationPacket battleInvitationPacket)
            {
                // The handler starts null, so an invitation arriving before OnReceiveInvitation
                // throws NullReferenceException.
                _onReceiveInvitation(battleInvitationPacket);
            }
        }

        public override void SetGameId(Guid gameId)
        {
            string channelTopicBase = Apocalypse.NetClient.Channels.ServerGameSessionChannel(gameId) + "/invitations";
            SetSendTopic(channelTopicBase);
            SetRecvTopics(channelTopicBase);
        }

        public class Factory : Factory<BattleInvitationsChannel>
        {
        }
    }
}
