/*
 * Sends battle invitations over a BattleInvitationsChannel and turns incoming invitation packets
 * addressed to the local player into ReceivedInvitationSignal firings. Initialize must run before
 * SendInvitation, because _channel stays null until then. Dispose unsubscribes only when
 * Initialize has set a channel. Invitation times travel as DateTime.ToBinary longs and are rebuilt
 * with FromBinary on receipt.
 */
using System;
using Apocalypse.Services;
using Apocalypse.Services.Network;
using Apocalypse.Services.Network.Channels;
using UnityEngine;

namespace Apocalypse.GameMenu.Service
{
    public class FriendInvitationService : System.IDisposable
    {
        private readonly ReceivedInvitationSignal.Trigger _receivedInvitationTrigger;
        private readonly GameSessionData _gameSessionData;
        private BattleInvitationsChannel _channel;

        public FriendInvitationService(GameSessionData gameSessionData,
            ReceivedInvitationSignal.Trigger receivedInvitationTrigger)
        {
            _receivedInvitationTrigger = receivedInvitationTrigger;
            _gameSessionData = gameSessionData;
        }

        public void Dispose()
        {
            if (_channel != null)
            {
                _channel.UnsubscribeOnReceiveInvitation(OnReceiveInvitation);
            }
        }

        public void Initialize(BattleInvitationsChannel channel)
        {
            _channel = channel;
            _channel.OnReceiveInvitation(OnReceiveInvitation);
        }

        public void SendInvitation(Guid friendId, string gameMode, DateTime time)
        {
            // ToBinary keeps both the ticks and the DateTimeKind, so FromBinary in
            // OnReceiveInvitation gets back the same local or UTC time.
            var invitePacket = new BattleInvitationPacket
            {
                WhoInvites = _gameSessionData.PlayerId,
                InviteFriendId = friendId,
                GameMode = gameMode,
                StartInvitationTime = time.ToBinary()
            };

            _channel.SendInvitaion(invitePacket);
        }

        private void OnReceiveInvitation(BattleInvitationPacket packet)
        {
            // Only packets whose invited id equals the local player id raise the signal; packets
            // for any other player are dropped silently.
            if (packet.InviteFriendId == _gameSessionData.PlayerId)
            {
                var data = new ReceivedInvitationSignal.Data
                {
                    WhoInvites = packet.WhoInvites,
                    GameMode = packet.GameMode,
                    NotificationTime = System.DateTime.FromBinary(packet.StartInvitationTime),
                };

                _receivedInvitationTrigger.Fire(data);
            }
        }
    }
}
