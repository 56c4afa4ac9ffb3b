/*
 * Keeps the current player profile in memory and saves it to a key-value store. Initialize must
 * run first: it builds the storage key and loads any saved profile. Until a profile is loaded or
 * set through Update, Profile is null. The key is the debug settings file override when one is
 * given, and otherwise the target server followed by "/player.profile", so each target server
 * keeps its own saved profile.
 */
using System;
using Apocalypse.Bootstrap;
using Apocalypse.NetClient.Models.Game;
using Apocalypse.Setup.Settings;
using Apocalypse.Utils;
using Zenject;

namespace Apocalypse.Services
{
    public class PlayerIdentifierStorage : IPlayerIdentifier
    {
        private readonly IKvStorage _storage;
        private readonly CommSettings _commSettings;
        private readonly DebugSettings _debugSettings;

        private string _playerProfileKey;

        public PlayerIdentifierStorage(IKvStorage storage, CommSettings commSettings, [InjectOptional] DebugSettings debugSettings)
        {
            _storage = storage;
            _commSettings = commSettings;
            _debugSettings = debugSettings;
        }

        /// <summary>
        /// Both token checks read Profile, so they need a profile to have been loaded or set first.
        /// </summary>
        public bool IsGooglePlayAvailable => !string.IsNullOrEmpty(Profile.GooglePlayToken);

        public bool IsAppleGameCenterAvailable => !string.IsNullOrEmpty(Profile.AppleGameCenterToken);

        public Guid PlayerId { get; private set; }

        public PlayerProfile Profile { get; private set; }

        /// <summary>
        /// Every update is written straight to storage under the key built in Initialize. Calling
        /// this before Initialize uses a null key.
        /// </summary>
        public void Update(PlayerProfile profile)
        {
            PlayerId = profile.Id;
            Profile = profile;
            _storage.SetValue(_playerProfileKey, profile);
        }

        public void Initialize()
        {
            // DebugSettings is optionally injected and may be null; GeneratePlayerProfileKey
            // handles that case.
            _playerProfileKey = GeneratePlayerProfileKey(_commSettings, _debugSettings);

            var playerProfile = _storage.GetValue<PlayerProfile>(_playerProfileKey);
            if (playerProfile != null)
            {
                Update(playerProfile);
            }
        }

        static private string GeneratePlayerProfileKey(CommSettings commSettings, DebugSettings debugSettings)
        { 
            // The debug file override wins whenever it is non-null. Otherwise the key comes from
            // CommSettings.TargetServer.
            if (debugSettings != null && debugSettings.PlayerIdentifierFile() != null)
                return debugSettings.PlayerIdentifierFile();
           return commSettings.TargetServer + "/player.profile";
        }
    }
}
