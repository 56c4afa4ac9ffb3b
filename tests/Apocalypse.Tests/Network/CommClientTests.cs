/*
 * Runs two CommClients against a locally started MqttBroker. One acts as the game and calls
 * PlayerApi. The other acts as the server: it subscribes to the wildcard of the server player
 * channel and answers through GeneralApi. xUnit builds a new instance for each test, so every test
 * gets its own broker and clients, which Dispose tears down. Callback answers are bridged into
 * TaskCompletionSource tasks and awaited with a time limit, so a lost message fails the test
 * instead of hanging it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Apocalypse.ServerStandIn;
using Apocalypse.NetClient;
using Apocalypse.NetClient.Api;
using Apocalypse.NetClient.Api.Player;
using Apocalypse.NetClient.Models.Game;
using Apocalypse.NetClient.Network;
using Apocalypse.NetClient.Utils;
using Xunit;

namespace Apocalypse.Tests.Network
{
    public class CommClientTests : IDisposable
    {
        private const int WaitMs = 10000;

        /// <summary>
        /// The broker is built with 0 as its port, and the clients read its Port after Start, so
        /// they connect to the port it really listens on.
        /// </summary>
        private readonly MqttBroker _broker = new MqttBroker(0);
        private readonly CommClient _game;
        private readonly CommClient _server;

        public CommClientTests()
        {
            _broker.Start();
            _game = Connect(_broker.Port);
            _server = Connect(_broker.Port);
            // The wildcard lets the server side receive requests from any player id.
            _server.Subscribe(new List<CommChannel> { new CommChannel(Channels.ToWildcard(Channels.ServerPlayerChannel), QosLevel.AtLeastOnce) });
        }

        public void Dispose()
        {
            _game.Disconnect();
            _server.Disconnect();
            _broker.Stop();
        }

        internal static CommClient Connect(int port)
        {
            // Fresh Guids give each client a unique client id and player id, so the two clients
            // never clash on the broker.
            var client = new CommClient("127.0.0.1:" + port, "client_" + Guid.NewGuid(), Guid.NewGuid(), new DefaultSerializer(), new SilentLogger());
            // While connecting, the client subscribes to the events channel of its own PlayerId.
            client.Connect(Guid.NewGuid(), new CommChannel(Channels.PlayerEventsChannel(client.PlayerId), QosLevel.AtLeastOnce), new Apocalypse.NetClient.Api.Client.ClientResetEvent());
            return client;
        }

        [Fact]
        public async Task PlayerApiGetsTheServersAnswer()
        {
            _server.MessageReceived += (sender, e) =>
            {
                var request = (UpdatePlayerRequest) e.Message;
                // The player id is taken from the channel the request arrived on, so the response
                // is addressed to the client that sent it.
                var playerId = GeneralApi.GetPlayerId(e.Channel.Name).Value;
                GeneralApi.SendResponse(_server, playerId, request, new PlayerProfileResponse
                {
                    PlayerProfile = new PlayerProfile { Id = playerId, Name = request.Profile.Name + " the Second" }
                });
            };
            var answer = new TaskCompletionSource<PlayerProfileResponse>();

            // WaitMs serves both as the request timeout and as the limit on the await below.
            PlayerApi.UpdatePlayerProfile(_game, new PlayerProfile { Name = "Ann" }, answer.SetResult, e => answer.SetException(e), WaitMs);

            var profile = (await answer.Task.WaitAsync(TimeSpan.FromMilliseconds(WaitMs))).PlayerProfile;
            Assert.Equal("Ann the Second", profile.Name);
            // The profile's id came from the request's channel, which shows the request went out
            // on the game client's own player channel.
            Assert.Equal(_game.PlayerId, profile.Id);
        }

        [Fact]
        public async Task ErrorReplyAndTimeoutReachTheErrorHandler()
        {
            _server.MessageReceived += (sender, e) =>
            {
                // Only UpdatePlayerRequest is answered, so AddScore gets no reply and must time
                // out.
                if (e.Message is UpdatePlayerRequest)
                {
                    GeneralApi.SendException(_server, GeneralApi.GetPlayerId(e.Channel.Name).Value, (IRequestMessage) e.Message, new CommException("Name taken"));
                }
            };
            var refused = new TaskCompletionSource<CommException>();
            var unanswered = new TaskCompletionSource<CommException>();

            // The success callbacks set null; only the error callbacks carry the CommException
            // that is checked below.
            PlayerApi.UpdatePlayerProfile(_game, new PlayerProfile { Name = "Ann" }, x => refused.SetResult(null), refused.SetResult, WaitMs);
            // A 300 ms timeout, far below WaitMs, makes the unanswered request fail well inside
            // the test's wait.
            PlayerApi.AddScore(_game, 5, x => unanswered.SetResult(null), unanswered.SetResult, 300);

            Assert.Equal("CommException: Name taken", (await refused.Task.WaitAsync(TimeSpan.FromMilliseconds(WaitMs))).Message);
            // The timeout error names its limit in milliseconds.
            Assert.Contains("300 ms", (await unanswered.Task.WaitAsync(TimeSpan.FromMilliseconds(WaitMs))).Message);
        }
    }

    /// <summary>
    /// An ILogger that throws every message away, so client logging adds nothing to test output.
    /// </summary>
    internal class SilentLogger : ILogger
    {
        public void Debug(string format, params object[] args)
        {
        }

        public void Info(string format, params object[] args)
        {
        }

        public void Warning(string format, params object[] args)
        {
        }

        public void Error(string format, params object[] args)
        {
        }

        public void Exception(Exception ex)
        {
        }
    }
}
