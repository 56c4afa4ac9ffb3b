/*
 * Helpers for player names: a default name, a short id built from a Guid, and a check for the
 * default name.
 */
using System;
using Apocalypse.NetClient.Models.Game;

namespace Apocalypse.TempCode
{
    public static class TempPlayerUtils
    {
        public const string DefaultPlayerName = "Player1";
        
        public static string FormatId(Guid playerId)
        {
            // Guid.ToString() starts with eight hex digits, so this keeps five of them, for
            // example Player_ab12c.
            return "Player_" + playerId.ToString().Substring(0, 5);
        }

        public static bool IsRenameRequired(PlayerProfile profile)
        {
            // Compares exactly, so names that differ only in letter case do not count.
            return DefaultPlayerName == profile.Name;
        }
    }
}
