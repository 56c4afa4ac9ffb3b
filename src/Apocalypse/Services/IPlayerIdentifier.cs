/*
 * Holds the player's Guid and profile, and reports whether Google Play and Apple Game Center are
 * available. It also accepts profile updates and has a separate Initialize call.
 */
using System;
using Apocalypse.NetClient.Models.Game;
using GooglePlayGames;

namespace Apocalypse.Services
{
    public interface IPlayerIdentifier
    {
        Guid PlayerId { get; }
        PlayerProfile Profile { get; }
        bool IsGooglePlayAvailable { get; }
        bool IsAppleGameCenterAvailable { get; }

        void Update(PlayerProfile profile);
        void Initialize();
    }
}
