// Stand-in for the game's server: the registered players' profiles, kept in memory and, where a file is given, in it.
using System;
using System.Collections.Generic;
using System.IO;
using Apocalypse.NetClient.Models.Game;
using Newtonsoft.Json;

namespace Apocalypse.ServerStandIn
{
    public class PlayerStore
    {
        private readonly Dictionary<Guid, PlayerProfile> _profiles = new Dictionary<Guid, PlayerProfile>();
        private readonly string _path;

        public PlayerStore(string path)
        {
            _path = path;
            if (path != null && File.Exists(path))
            {
                _profiles = JsonConvert.DeserializeObject<Dictionary<Guid, PlayerProfile>>(File.ReadAllText(path));
            }
        }

        /// <summary>
        /// Gives the profile a new id and access token and keeps it.
        /// </summary>
        public PlayerProfile Register(PlayerProfile profile)
        {
            profile.Id = Guid.NewGuid();
            profile.AccessToken = Guid.NewGuid();
            lock (_profiles)
            {
                _profiles[profile.Id] = profile;
                Save();
            }

            return profile;
        }

        public bool Verify(Guid playerId, Guid accessToken)
        {
            lock (_profiles)
            {
                PlayerProfile profile;
                return _profiles.TryGetValue(playerId, out profile) && profile.AccessToken == accessToken;
            }
        }

        /// <summary>
        /// The player's profile; one the server never registered gets a name made from its id.
        /// </summary>
        public PlayerProfile Get(Guid playerId)
        {
            lock (_profiles)
            {
                PlayerProfile profile;
                if (!_profiles.TryGetValue(playerId, out profile))
                {
                    profile = new PlayerProfile { Id = playerId, Name = "Player_" + playerId.ToString().Substring(0, 5) };
                    _profiles[playerId] = profile;
                }

                return profile;
            }
        }

        /// <summary>
        /// Takes over the fields that the changes set.
        /// </summary>
        public PlayerProfile Update(Guid playerId, PlayerProfile changes)
        {
            var profile = Get(playerId);
            lock (_profiles)
            {
                if (changes != null)
                {
                    profile.Name = changes.Name ?? profile.Name;
                    profile.GooglePlayToken = changes.GooglePlayToken ?? profile.GooglePlayToken;
                    profile.AppleGameCenterToken = changes.AppleGameCenterToken ?? profile.AppleGameCenterToken;
                    profile.AvatarUrl = changes.AvatarUrl ?? profile.AvatarUrl;
                    Save();
                }

                return profile;
            }
        }

        private void Save()
        {
            if (_path != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_path));
                File.WriteAllText(_path, JsonConvert.SerializeObject(_profiles));
            }
        }
    }
}
