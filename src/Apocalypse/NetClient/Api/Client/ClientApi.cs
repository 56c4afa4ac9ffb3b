using Apocalypse.NetClient.Network;
using Apocalypse.NetClient.Messages.Game;

namespace Apocalypse.NetClient.Api.Client {
    /// <summary>
    /// Allows interaction with the player service on the server, which
    /// manages creation and retrieval of player objects.
    /// </summary>
    public class ClientApi : GeneralApi
    {
        /// <summary>
        /// Tell client to reset
        /// </summary>
        /// <param name="commClient"></param>
        public static void Reset(ICommClient commClient)
        {
            // Goes to the player's own events channel, cl/events/{playerId}. No reply is tracked.
            // With AtLeastOnce the event may arrive more than once.
            var channel = Channels.PlayerEventsChannel(commClient.PlayerId);
            commClient.Send(new CommChannel(channel, 
                QosLevel.AtLeastOnce), new ClientResetEvent());
        }
    }
}
