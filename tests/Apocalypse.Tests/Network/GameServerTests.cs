using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Apocalypse.ServerStandIn;
using Apocalypse.NetClient;
using Apocalypse.NetClient.Api.Configuration;
using Apocalypse.NetClient.Api.Game;
using Apocalypse.NetClient.Models.Registry;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.NetClient.Network;
using Apocalypse.Services.Network;
using Xunit;

namespace Apocalypse.Tests.Network
{
    public class GameServerTests : IDisposable
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        private readonly GameServer _server = new GameServer(new GameServerSettings { MqttPort = 0, HttpPort = 0 });
        private readonly CommClient _game;

        public GameServerTests()
        {
            _server.Start();
            _game = CommClientTests.Connect(_server.MqttPort);
        }

        public void Dispose()
        {
            _game.Disconnect();
            _server.Stop();
        }

        [Fact]
        public async Task ConfigurationApiGetsTheBootConfigs()
        {
            var types = typeof(AKeyValueSettings).Assembly.GetTypes()
                .Where(x => !x.IsAbstract && (x.IsSubclassOf(typeof(AKeyValueSettings)) || x.IsSubclassOf(typeof(AConfigRegistry))))
                .ToList();
            var answer = new TaskCompletionSource<ConfigurationResponse>();

            ConfigurationApi.GetMultiConfig(_game, types, answer.SetResult, e => answer.SetException(e), 10000);

            var configs = (await answer.Task.WaitAsync(Wait)).Configs;
            Assert.Equal(23, types.Count);
            Assert.All(types, x => Assert.IsType(x, configs[x.FullName]));
            Assert.Equal("Armor_Zero", ((ArmorConfigRegistry) configs[typeof(ArmorConfigRegistry).FullName]).GetById("Armor_Zero").Id);
        }

        [Fact]
        public async Task GameApiFindsAPracticeSession()
        {
            var matched = new TaskCompletionSource<SuccessfulMatchmakingPacket>();
            _game.MessageReceived += (sender, e) => matched.TrySetResult(e.Message as SuccessfulMatchmakingPacket);
            var answer = new TaskCompletionSource<GameSessionResponse>();
            var player = new BattlePlayerData { Units = new[] { new BattleUnitData { UnitId = "Unit_Rifleman" } } };

            GameApi.FindGameSession(_game, player, "practice", answer.SetResult, e => answer.SetException(e), 10000);

            var session = (await answer.Task.WaitAsync(Wait)).GameSessionState.GameSession;
            Assert.Equal(new[] { _game.PlayerId }, session.PlayerData.Select(x => x.PlayerId).Except(session.Bots));
            Assert.Equal(2, session.Bots.Count);
            _game.Subscribe(new List<CommChannel> { new CommChannel(Channels.ServerGameSessionInitChannel(session.Id), QosLevel.AtLeastOnce) });
            var packet = await matched.Task.WaitAsync(Wait);
            Assert.Equal(session.Id, packet.GameId);
            Assert.Equal(3, packet.PlayerAliances.Aliances.Length);
            Assert.Equal(3, packet.Players.Count);
            Assert.Equal(packet.MapData.Seed.ToString(), packet.MapData.SeedStr);
        }
    }
}
