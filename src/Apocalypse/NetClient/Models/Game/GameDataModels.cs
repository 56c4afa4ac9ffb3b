/*
 * Plain protobuf-net data contracts for game modes, sessions, player profiles, push tokens and the
 * player info copied from a profile. Beyond one copying constructor and one ToString, they carry
 * no logic. Each member's ProtoMember number is its identity on the wire, so the numbers must stay
 * stable for any peer reading the same messages, while the names can change. Collections start as
 * empty lists, so code can add to a new instance without a null check. Nothing here validates
 * counts, times or strings.
 */
namespace Apocalypse.NetClient.Models.Game {
    using global::System;
    using global::System.Collections.Generic;
    using ProtoBuf;
    using Apocalypse.Services.Network;
    
    [ProtoContract()]
    [global::System.Serializable()]
    public class GameMode : AGameData, IDataEntity {
        
        /// <summary>
        /// Id is an auto-property while the other members are public fields; protobuf-net
        /// serializes both kinds by tag.
        /// </summary>
        [ProtoMember(1)]
        public global::System.Guid Id { get; set; }
        
        [ProtoMember(2)]
        public string Name;
        
        [ProtoMember(3)]
        public bool Active;
        
        [ProtoMember(4)]
        public int PlayerCountInTeam;
        
        [ProtoMember(5)]
        public int UnitCount;
        
        [ProtoMember(6)]
        public int TeamCount;
        
        [ProtoMember(7)]
        public List<string> Features = new List<string>();
        
        [ProtoMember(8)]
        public int SecondsToPlay;
        
        [ProtoMember(9)]
        public int SecondsToWait;

        [ProtoMember(10)]
        public int CommandDelayTicks;

        [ProtoMember(11)]
        public int AllowedClientCommandTicksDelta;
    }
    
    [ProtoContract()]
    [global::System.Serializable()]
    public class GameSession : AGameData, IDataEntity {
        [ProtoMember(1)]
        public global::System.Guid Id { get; set; }

        [ProtoMember(2)]
        public global::System.Guid GameModeId;

        /// <summary>
        /// This starts empty, so a new session can have players added at once; an empty list writes
        /// no entries to the wire.
        /// </summary>
        [ProtoMember(3)]
        public List<BattlePlayerData> PlayerData = new List<BattlePlayerData>();

        [ProtoMember(4)]
        public int MinPlayerCount;

        [ProtoMember(5)]
        public string Result;

        [ProtoMember(6)]
        public DateTime CreatedAt;
        
        /// <summary>
        /// These are nullable, so a session can leave them unset; protobuf-net writes nothing for a
        /// null value.
        /// </summary>
        [ProtoMember(7)]
        public Nullable<DateTime> StartedAt;
        
        [ProtoMember(8)]
        public Nullable<DateTime> FinishedAt;
        
        [ProtoMember(9)]
        public List<Guid> Bots = new List<Guid>();
    }
    
    [ProtoContract()]
    [global::System.Serializable()]
    public class PlayerInfo : AGameData {
        [ProtoMember(1)]
        public global::System.Guid Id { get; set; }

        [ProtoMember(2)]
        public string Name;

        [ProtoMember(3)]
        public int Score;

        [ProtoMember(4)]
        public string AvatarUrl;

        public PlayerInfo() { }

        /// <summary>
        /// Copies only Id, Name, Score and AvatarUrl from the profile, leaving its tokens and
        /// platform data behind; a null profile throws NullReferenceException on the first read.
        /// </summary>
        public PlayerInfo(PlayerProfile profile) {
            this.Id = profile.Id;
            this.Name = profile.Name;
            this.Score = profile.Score;
            this.AvatarUrl = profile.AvatarUrl;
        }
    }
    
    [ProtoContract()]
    [global::System.Serializable()]
    public class PlayerProfile : AGameData, IDataEntity {
        [ProtoMember(1)]
        public global::System.Guid Id { get; set; }

        [ProtoMember(2)]
        public string Name;

        [ProtoMember(3)]
        public string GooglePlayToken;

        [ProtoMember(4)]
        public string AppleGameCenterToken;

        [ProtoMember(5)]
        public Guid AccessToken;

        [ProtoMember(6)]
        public bool IsBot;

        [ProtoMember(7)]
        public List<PlayerPushToken> PushTokens = new List<PlayerPushToken>();

        /// <summary>
        /// Tags jump from 7 to 10 here, so 8 and 9 are not used in this contract.
        /// </summary>
        [ProtoMember(10)]
        public string Platform;

        [ProtoMember(11)]
        public string ClientVersion;

        [ProtoMember(12)]
        public ClientNotSupportedError TempError;

        [ProtoMember(13)]
        public List<string> Features = new List<string>();

        [ProtoMember(14)]
        public int Score;

        [ProtoMember(15)]
        public string AvatarUrl;
        
        public override string ToString() {
            // Lists are interpolated with List<T>.ToString, which prints the type name rather than
            // the items; TempError does not appear in the output.
            return $"Id: {this.Id}, Name: {this.Name}, GooglePlayToken: {this.GooglePlayToken}, AppleGameCenterToken: {this.AppleGameCenterToken}, AccessToken: {this.AccessToken}, IsBot: {this.IsBot}, PushTokens: {this.PushTokens}, Platform: {this.Platform}, ClientVersion: {this.ClientVersion}, Features: {this.Features}, Score: {this.Score}, AvatarUrl: {this.AvatarUrl}";
        }
    }

    [ProtoContract()]
    [global::System.Serializable()]
    public class PlayerPushToken {
        /// <summary>
        /// This class uses auto-properties with tags 1 and 2 and has no base class, unlike the
        /// other contracts in this file.
        /// </summary>
        [ProtoMember(1)]
        public string Platform { get; set; }

        [ProtoMember(2)]
        public string Token { get; set; }
    }
}
