/*
 * Keeps the lobby's friend alliance in step with invitations. Requests to invite a friend are
 * forwarded to FriendInvitationService with the current UTC time. Each accepted invitation adds
 * that friend's player data to the shared GameSessionSetup, within the mode's limit, and then
 * fires UpdateFriendAlianceInLobbySignal with the list. Handlers are attached in the constructor
 * and detached in Dispose.
 */
using System;
using Apocalypse.NetClient.Utils;
using Apocalypse.Services.Network;
using UnityEngine;

namespace Apocalypse.GameMenu.Service
{
    public class LobbyController : IDisposable
    {
        private readonly SendInvitationFromLobbySignal _sendInvitationFromLobbySignal;

        private readonly FriendAcceptedInvitationSignal _friendAcceptedInvitationSignal;

        private readonly FriendInvitationService _friendInvitationService;

        private readonly GameSessionSetup _gameSessionSetup;

        private readonly UpdateFriendAlianceInLobbySignal.Trigger _updateFriendAlianceInLobbyTrigger;

        public LobbyController(
            SendInvitationFromLobbySignal sendInvitationFromLobbySignal,
            FriendAcceptedInvitationSignal friendAcceptedInvitationSignal,
            FriendInvitationService friendInvitationService,
            GameSessionSetup gameSessionSetup,
            UpdateFriendAlianceInLobbySignal.Trigger updateFriendAlianceInLobbyTrigger)
        {
            this._sendInvitationFromLobbySignal = sendInvitationFromLobbySignal;
            this._friendAcceptedInvitationSignal = friendAcceptedInvitationSignal;
            this._friendInvitationService = friendInvitationService;
            this._gameSessionSetup = gameSessionSetup;
            this._updateFriendAlianceInLobbyTrigger = updateFriendAlianceInLobbyTrigger;


            this._sendInvitationFromLobbySignal.Event += this.SendInvitationFromLobby;
            this._friendAcceptedInvitationSignal.Event += this.FriendAcceptedInvitation;

        }

        public void Dispose()
        {
            this._sendInvitationFromLobbySignal.Event -= this.SendInvitationFromLobby;
            this._friendAcceptedInvitationSignal.Event -= this.FriendAcceptedInvitation;

        }

        private void FriendAcceptedInvitation(FriendAcceptedInvitationSignal.Data data)
        {
            // Only the first entry of PlayersInAliance is added, so it must hold at least one.
            // With a limit of 2, the first two acceptances are added. A third is dropped, but the
            // update below still fires.
            if (_gameSessionSetup.FriendsInAliance.Count < _gameSessionSetup.LegacyGameMode.PlayerCanInviteFriends)
            {
                _gameSessionSetup.FriendsInAliance.Add(data.PlayersInAliance[0]);
            }

            // This passes the same list instance, not a copy, so listeners see later additions
            // too.
            var signalData = new UpdateFriendAlianceInLobbySignal.Data()
            {
                FriendsInAliance = _gameSessionSetup.FriendsInAliance
            };
            _updateFriendAlianceInLobbyTrigger.Fire(signalData);
            
            Debug.Log("FriendAcceptedInvitation " + data.FriendId + " squad " + Formatter.ToString(data.PlayersInAliance));
        }

        private void SendInvitationFromLobby(SendInvitationFromLobbySignal.Data data)
        {

            // Stamps the invitation with the current UTC time as it is sent.
            _friendInvitationService.SendInvitation(data.FriendId, data.GameMode, DateTime.UtcNow);

        }
   
    }
}
