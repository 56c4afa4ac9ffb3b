/*
 * Checks that leaderboard messages survive a round trip through DefaultSerializer. Each message is
 * serialized, then deserialized as the base ATransportObject and cast back to its own type, and
 * its fields are compared with what was set. Each cast throws unless the serializer restores the
 * concrete message type, not just the base.
 */
using System.Collections.Generic;
using Apocalypse.NetClient.Api.Leaderboard;
using Apocalypse.NetClient.Api.Player;
using Apocalypse.NetClient.Models.Game;
using Apocalypse.NetClient.Network;
using Xunit;

namespace Apocalypse.Tests.Battle
{
    public class LeaderboardMessageTests
    {
        private readonly DefaultSerializer _serializer = new DefaultSerializer();

        [Fact]
        public void LeaderboardRequestsAndAnswersCrossTheWireWhole()
        {
            // If the deserialized object is not a GetLeaderboardRequest, this cast throws
            // InvalidCastException, which fails the test before any assertion runs.
            var request = (GetLeaderboardRequest) RoundTrip(new GetLeaderboardRequest { MessageId = 2, Type = LeaderboardType.Relative, Size = 10 });
            var response = (LeaderboardResponse) RoundTrip(new LeaderboardResponse
            {
                RequestMessageId = 2,
                Type = LeaderboardType.Relative,
                Data = new List<PlayerInfo> { new PlayerInfo { Name = "Ann", Score = 30 }, new PlayerInfo { Name = "Bob", Score = 20 } }
            });
            // The negative increment checks that sign survives serialization, not just magnitude.
            var addScore = (AddScoreRequest) RoundTrip(new AddScoreRequest { MessageId = 3, ScoreInc = -5 });

            // The expected values are boxed as 2u and 10, and boxed values are equal only when
            // their types match. So this passes only if MessageId comes back as a uint 2 and Size
            // as an int 10; a boxed int 2 would not equal a boxed uint 2.
            Assert.Equal(new object[] { 2u, LeaderboardType.Relative, 10 }, new object[] { request.MessageId, request.Type, request.Size });
            Assert.Equal(2u, response.RequestMessageId);
            Assert.Equal(LeaderboardType.Relative, response.Type);
            Assert.Equal(new[] { "Ann", "Bob" }, response.Data.ConvertAll(x => x.Name));
            Assert.Equal(20, response.Data[1].Score);
            Assert.Equal(3u, addScore.MessageId);
            Assert.Equal(-5, addScore.ScoreInc);
        }

        private ATransportObject RoundTrip(ATransportObject message)
        {
            // Deserialization asks only for the base type, so the concrete message type has to be
            // carried in the serialized data.
            return _serializer.Deserialize<ATransportObject>(_serializer.Serialize(message));
        }
    }
}
